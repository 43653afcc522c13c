/*
 * Runs one level as a sequence of enemy waves. Start sets the inherited tuning fields, makes the
 * first ManageEnemies call and enables the road manager. Each later ManageEnemies call does one of
 * four things: it opens a new wave for the current stage, adds one enemy to the wave already
 * running, ends the level, or starts CheckDist once enemiesNumb falls to zero or below. CheckDist
 * waits for the player to move deltaDist units toward negative x. It then sets distReached and
 * calls ManageEnemies again, so every wave after the first needs the player to advance. Stages run
 * from 0 to 3, and stage 4 ends the level.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Amazon;
using Amazon.CognitoIdentity;
using Amazon.Lambda;
using Amazon.Lambda.Model;
using UnityEngine;
using UnityEngine.UI;

public class e1m3 : LEVELCNTRL
{
	private float startPos;

	/// <summary>
	/// Holds the running CheckDist enumerator, because StopCoroutine must receive that same
	/// instance for the coroutine to stop itself.
	/// </summary>
	private IEnumerator distcheck;

	/// <summary>
	/// Gates the opening of a new wave. It starts true so the first call from Start needs no walk,
	/// and every trickled spawn clears it.
	/// </summary>
	private bool distReached = true;

	private float deltaDist = 50f;

	public override void Start()
	{
        // Every other setting below is assigned after base.Start, so those values replace whatever
        // base.Start puts in the same fields.
        killsTarget = 5;
		base.Start();
		ammoProb = 10;
		stage = 0;
		wave = 0;
		phaseFinal = 5;
		finalStage = 99;
		maxEnemies = 1;
		waveFinal = 2;
		speedAdj = true;
		maxEscapes = 0;
		healthMultiplier = 1f;
		minSpawnDistanceSqr = 400;
		maxSpawnDistanceSqr = 2500;
		minGroupSpawnDistSqr = 3600;
		maxGroupSpawnDistSqr = 10000;
		speedMin = 1f;
		speedMax = 1f;
		panicSpeedMin = 1f;
		panicSpeedMax = 1f;
		minIdle = 1f;
		maxIdle = 0f;
		sightRangeMin = 99999f;
		sightRangeMax = 999999f;
		escapeProb = 999999;
		fightProb = 1;
		huntProb = 1;
		retaliationRad = 900f;
		moneyProb = 6;
		moneyAmount = 10;
		finalStage = 4;
		stage = 0;
		// Opens stage 0 wave 0 right away. It runs before the road manager, car timing and
		// spawn-tester values below are assigned.
		ManageEnemies();
		rm.GetComponent<RoadManager>().enabled = true;
		SpawnCar.minSpawnTime = 2f;
		SpawnCar.maxSpawnTime = 12f;
		SuitableSpawnTester.maxDist = 2500f;
		SuitableSpawnTester.minDist = 600f;
		SuitableSpawnTester.allowBothSides = false;
		SuitableSpawnTester.backDist = 1f;
		// This overwrites the 40 that stage 0's first wave has just set. The int overload excludes
		// its upper bound, so the distance used is a whole number from 25 to 39.
		deltaDist = UnityEngine.Random.Range(25, 40);
	}

	protected override void ActivateRM()
	{
		base.ActivateRM();
		rm.GetComponent<RoadManager>().enabled = true;
	}

	/// <summary>
	/// Example for stage 0: wave 0 sets 3 enemies and waveFinal 2, so waves 0, 1 and 2 each spawn 3
	/// enemies at once before stage becomes 1. During each wave, up to phaseFinal (2) single
	/// enemies are added, one per call.
	/// </summary>
	protected override void ManageEnemies()
	{
		if (enemiesNumb <= 0 && distReached)
		{
			switch (stage)
			{
			case 0:
				startTime = 4f;
				if (wave == 0)
				{
					maxEnemies = 3;
					maxEnemyTypes = 2;
					phaseFinal = 2;
					finalStage = 4;
					speedMin = 2f;
					speedMax = 2.5f;
					panicSpeedMin = 0f;
					panicSpeedMax = 0f;
					waveFinal = 2;
					enemyType = 0;
					startTime = 4f;
					deltaDist = 40f;
				}
				StartCoroutine(GetSuitableLocs(startTime));
				for (int j = 0; j < maxEnemies; j++)
				{
					// startTime grows by incr before each spawn, so with startTime 4 the three
					// delays are 4+incr, 4+2·incr and 4+3·incr. totEnemiesNumb is passed and then
					// incremented, so each spawn gets a different running number.
					startTime += incr;
					StartCoroutine(CreateEnemy(UnityEngine.Random.Range(4, 8), startTime, totEnemiesNumb, 1, 0f, 0f, 0));
					totEnemiesNumb++;
				}
				enemiesNumb += maxEnemies;
				phase = 0;
				if (wave == waveFinal)
				{
					wave = 0;
					stage++;
					distReached = false;
				}
				else
				{
					wave++;
				}
				break;
			case 1:
				startTime = 0.5f;
				if (wave == 0)
				{
					SuitableSpawnTester.allowBothSides = true;
					maxEnemies = 4;
					speedMin = 3f;
					speedMax = 3f;
					phaseFinal = 4;
					maxEnemyTypes = 6;
					waveFinal = 2;
					enemyType = 1;
					startTime = 0f;
				}
				StartCoroutine(GetSuitableLocs(startTime));
				for (int i = 0; i < maxEnemies; i++)
				{
					startTime += incr;
					StartCoroutine(CreateEnemy(UnityEngine.Random.Range(0, 4), startTime, totEnemiesNumb, 1, 0f, 0f, 0));
					totEnemiesNumb++;
				}
				enemiesNumb += maxEnemies;
				phase = 0;
				if (wave == waveFinal)
				{
					wave = 0;
					stage++;
					distReached = false;
				}
				else
				{
					wave++;
				}
				break;
			case 2:
                startTime = 2f;
				if (wave == 0)
				{
					maxEnemies = 4;
					speedMin = 3.5f;
					speedMax = 3.5f;
					phaseFinal = 1;
					maxEnemyTypes = 6;
					waveFinal = 0;
					enemyType = 0;
					startTime = 0f;
				}
				StartCoroutine(GetSuitableLocs(startTime));
                for (int k = 0; k < maxEnemies; k++)
				{
					startTime += incr;
                    StartCoroutine(CreateEnemy(UnityEngine.Random.Range(0, 4), startTime, totEnemiesNumb, 1, 0f, 0f, 0));
					totEnemiesNumb++;
				}
				enemiesNumb += maxEnemies;
				phase = 0;
				if (wave == waveFinal)
				{
					wave = 0;
					stage++;
					distReached = false;
				}
				else
				{
					wave++;
				}
				break;
            case 3:
                startTime = 2f;
				if (wave == 0)
				{
					SuitableSpawnTester.allowBothSides = false;
					maxEnemies = 2;
					speedMin = 3f;
					speedMax = 3.2f;
					phaseFinal = 3;
					maxEnemyTypes = 6;
					waveFinal = 0;
					enemyType = 2;
					startTime = 0f;
				}
				StartCoroutine(GetSuitableLocs(startTime));
                for (int k = 0; k < maxEnemies; k++)
				{
					startTime += incr;
					StartCoroutine(CreateEnemy(UnityEngine.Random.Range(8, 10), startTime, totEnemiesNumb, 1, 0f, 0f, 0));
					totEnemiesNumb++;
				}
				enemiesNumb += maxEnemies;
				phase = 0;
				if (wave == waveFinal)
				{
					wave = 0;
					stage++;
				}
				else
				{
					wave++;
				}
				break;
			// This case and the finalStage branch below both end the level. This one runs only if
			// distReached is still set when the count reaches zero at stage 4.
			case 4:
				waveTxt.text = "Level Completed";
				waveObj.SetActive(true);
				SetLevelCompleted();
				break;
			}
		}
		else if (phase != phaseFinal)
		{
			GetSuitableLocs();
			switch (enemyType)
			{
			case 0:
				// Stage 0's type spawns with no delay, while types 1 and 2 reuse the startTime
				// left over from the last wave's loop.
				StartCoroutine(CreateEnemy(UnityEngine.Random.Range(4, 8), 0f, totEnemiesNumb, 1, 0f, 0f, 0));
				totEnemiesNumb++;
				break;
			case 1:
				StartCoroutine(CreateEnemy(UnityEngine.Random.Range(0, 4), startTime, totEnemiesNumb, 1, 0f, 0f, 0));
				totEnemiesNumb++;
				break;
			case 2:
				StartCoroutine(CreateEnemy(UnityEngine.Random.Range(8, 10), startTime, totEnemiesNumb, 1, 0f, 0f, 0));
				totEnemiesNumb++;
				break;
			}
			distReached = false;
			enemiesNumb++;
			phase++;
		}
		else if (enemiesNumb <= 0 && stage == finalStage)
		{
			waveTxt.text = "Level Completed";
			waveObj.SetActive(true);
			SetLevelCompleted();
		}
		else if (enemiesNumb <= 0)
		{
			distcheck = CheckDist();
			StartCoroutine(distcheck);
		}
	}

	/// <summary>
	/// Polls every 2 seconds. With startPos 100 and deltaDist 30, it fires once x drops below 70:
	/// it opens the next wave, hides the arrow 3 seconds later and stops itself.
	/// </summary>
	private IEnumerator CheckDist()
	{
		startPos = player.position.x;
		arrow.SetActive(true);
		while (true)
		{
			yield return new WaitForSeconds(2f);
			if (player.position.x < startPos - deltaDist)
			{
				distReached = true;
				ManageEnemies();
				Invoke("DesetArrow", 3f);
				StopCoroutine(distcheck);
			}
		}
	}

	private void DesetArrow()
	{
		arrow.SetActive(false);
	}
}
