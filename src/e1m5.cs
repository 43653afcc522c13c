/*
 * Runs a four-stage enemy-wave level. Start sets the inherited tuning fields, calls ManageEnemies
 * once and enables the walking road manager. Each stage here has a single wave, because waveFinal
 * is 0 in every stage. ManageEnemies opens that wave when enemiesNumb is zero or below and
 * distReached is set, then adds one enemy per call until phase reaches phaseFinal. After that it
 * ends the level at finalStage or starts CheckDist. CheckDist waits until the player moves
 * deltaDist toward negative x and then triggers the next wave.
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

public class e1m5 : LEVELCNTRL
{
	private float startPos;

	private IEnumerator distcheck;

	private bool distReached = true;

	private float deltaDist = 50f;

	public override void Start()
	{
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
		moneyProb = 10;
		moneyAmount = 50;
		finalStage = 4;
		stage = 0;
		ManageEnemies();
		// Start enables the RoadManager on rm_walk, while ActivateRM below enables the one on rm.
		rm_walk.GetComponent<RoadManager>().enabled = true;
		// Both car spawn times are in the tens of millions, far above the 2 to 12 range set in the
		// other level classes here.
		SpawnCar.minSpawnTime = 9.999999E+06f;
		SpawnCar.maxSpawnTime = 100000000f;
		SuitableSpawnTester.maxDist = 3600f;
		SuitableSpawnTester.minDist = 600f;
		SuitableSpawnTester.allowBothSides = true;
		SuitableSpawnTester.backDist = 1f;
		// Overwrites stage 0's 40 with a whole number from 25 to 39.
		deltaDist = UnityEngine.Random.Range(25, 40);
	}

	protected override void ActivateRM()
	{
		base.ActivateRM();
		rm.GetComponent<RoadManager>().enabled = true;
	}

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
					phaseFinal = 8;
					finalStage = 4;
					speedMin = 2f;
					speedMax = 2.9f;
					panicSpeedMin = 0f;
					panicSpeedMax = 0f;
					waveFinal = 0;
					enemyType = 0;
					startTime = 4f;
					deltaDist = 40f;
				}
				StartCoroutine(GetSuitableLocs(startTime));
				for (int j = 0; j < maxEnemies; j++)
				{
					startTime += incr;
					// Range(0, 8) gives 0 to 7 for every spawn in all four stages.
					StartCoroutine(CreateEnemy(UnityEngine.Random.Range(0, 8), startTime, totEnemiesNumb, 1, 0f, 0f));
					totEnemiesNumb++;
				}
				// Trickled spawns reuse startTime, so stage 0's get a delay of 0.5.
				startTime = 0.5f;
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
			case 1:
				startTime = 0.5f;
				if (wave == 0)
				{
					maxEnemies = 3;
					speedMin = 3f;
					speedMax = 3f;
					phaseFinal = 8;
					maxEnemyTypes = 6;
					waveFinal = 0;
					enemyType = 0;
					startTime = 0f;
				}
				StartCoroutine(GetSuitableLocs(startTime));
				for (int i = 0; i < maxEnemies; i++)
				{
					startTime += incr;
					StartCoroutine(CreateEnemy(UnityEngine.Random.Range(0, 8), startTime, totEnemiesNumb, 1, 0f, 0f));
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
			case 2:
                startTime = 1f;
				if (wave == 0)
				{
					maxEnemies = 3;
					speedMin = 3f;
					speedMax = 3.6f;
					phaseFinal = 8;
					maxEnemyTypes = 6;
					waveFinal = 0;
					enemyType = 0;
					startTime = 0f;
				}
				StartCoroutine(GetSuitableLocs(startTime));
				for (int k = 0; k < maxEnemies; k++)
				{
					startTime += incr;
                    StartCoroutine(CreateEnemy(UnityEngine.Random.Range(0, 8), startTime, totEnemiesNumb, 1, 0f, 0f));
					totEnemiesNumb++;
				}
				enemiesNumb += maxEnemies;
				phase = 0;
				if (wave == waveFinal)
				{
					wave = 0;
					stage++;
					// Clearing distReached here makes stage 3 wait for CheckDist even before the
					// first trickled spawn clears it.
					distReached = false;
				}
				else
				{
					wave++;
				}
				break;
			case 3:
                startTime = 1f;
				if (wave == 0)
				{
					// Stage 3 narrows the spawn tester to 400 to 2500 and one side only, and these
					// values stay set for the rest of the level.
					SuitableSpawnTester.maxDist = 2500f;
					SuitableSpawnTester.minDist = 400f;
					SuitableSpawnTester.allowBothSides = false;
					maxEnemies = 4;
					speedMin = 2.8f;
					speedMax = 3.5f;
					// Stage 3 allows up to 14 single spawns after its wave of 4, compared with 8
					// in the earlier stages.
					phaseFinal = 14;
					maxEnemyTypes = 6;
					waveFinal = 0;
					enemyType = 1;
					startTime = 0f;
				}
				StartCoroutine(GetSuitableLocs(startTime));
				for (int l = 0; l < maxEnemies; l++)
				{
					startTime += incr;
					// Unlike the earlier stages, the wave's fourth argument is 2, and trickled
					// type 1 spawns below draw it from Range(1, 3), giving 1 or 2.
					StartCoroutine(CreateEnemy(UnityEngine.Random.Range(0, 8), startTime, totEnemiesNumb, 2, 0f, 0f));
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
				StartCoroutine(CreateEnemy(UnityEngine.Random.Range(0, 8), startTime, totEnemiesNumb, 1, 0f, 0f));
				totEnemiesNumb++;
				break;
			case 1:
				StartCoroutine(CreateEnemy(UnityEngine.Random.Range(0, 8), startTime, totEnemiesNumb, UnityEngine.Random.Range(1, 3), 0f, 0f));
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
	/// Polls the player's x every 2 seconds. Once x is below startPos − deltaDist, it sets
	/// distReached, opens the next stage's wave, hides the arrow after 2 seconds and stops itself.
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
				Invoke("DesetArrow", 2f);
				StopCoroutine(distcheck);
			}
		}
	}

	private void DesetArrow()
	{
		arrow.SetActive(false);
	}
}
