/*
 * Runs one level as staged enemy waves, sharing its control flow with the other level classes
 * here. Start tunes the inherited fields, calls ManageEnemies once and enables the road manager.
 * ManageEnemies opens a wave of maxEnemies staggered spawns when enemiesNumb is zero or below and
 * distReached is set. Otherwise it adds one enemy per call until phase reaches phaseFinal, and
 * then either ends the level at finalStage or starts CheckDist. CheckDist waits until the player
 * has moved deltaDist toward negative x, then sets distReached and calls ManageEnemies to open the
 * next wave.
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

public class e1m30 : LEVELCNTRL
{
	private float startPos;

	private IEnumerator distcheck;

	private bool distReached = true;

	/// <summary>
	/// Walk distance that CheckDist requires. Start replaces this value after the first wave is
	/// configured.
	/// </summary>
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
		maxSpawnDistanceSqr = 3600;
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
		moneyProb = 9;
		moneyAmount = 150;
		finalStage = 4;
		stage = 0;
		ManageEnemies();
		rm.GetComponent<RoadManager>().enabled = true;
		SpawnCar.minSpawnTime = 2f;
		SpawnCar.maxSpawnTime = 12f;
		SuitableSpawnTester.maxDist = 3600f;
		SuitableSpawnTester.minDist = 600f;
		SuitableSpawnTester.allowBothSides = true;
		SuitableSpawnTester.backDist = 1f;
		// Integer draw from 35 to 59, because the int Range excludes 60. It overwrites the 40 that
		// stage 0's first wave set.
		deltaDist = UnityEngine.Random.Range(35, 60);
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
				startTime = 5f;
				if (wave == 0)
				{
					maxEnemies = 4;
					maxEnemyTypes = 2;
					phaseFinal = 5;
					finalStage = 4;
					speedMin = 2.6f;
					speedMax = 3.4f;
					panicSpeedMin = 0f;
					panicSpeedMax = 0f;
					waveFinal = 1;
					enemyType = 0;
					startTime = 4f;
					deltaDist = 40f;
				}
				StartCoroutine(GetSuitableLocs(startTime));
				// The 4 above is used only as the delay passed to GetSuitableLocs. Spawn delays
				// restart from 1, giving 1+incr up to 1+4·incr for the four enemies.
				startTime = 1f;
				for (int j = 0; j < maxEnemies; j++)
				{
					startTime += incr;
					// Range(0, 13) gives 0 to 12 and Range(1, 4) gives 1 to 3, each drawn
					// separately per spawn.
					StartCoroutine(CreateEnemy(UnityEngine.Random.Range(0, 13), startTime, totEnemiesNumb,
						UnityEngine.Random.Range(1, 4), 0f, 0f));
					totEnemiesNumb++;
				}
				enemiesNumb += maxEnemies;
				// Trickled spawns in this stage reuse startTime, so resetting it here gives them a
				// fixed delay of 1 instead of the last loop value.
				startTime = 1f;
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
					maxEnemies = 4;
					speedMin = 3f;
					speedMax = 3.7f;
					phaseFinal = 10;
					maxEnemyTypes = 6;
					waveFinal = 1;
					enemyType = 1;
					startTime = 0f;
				}
                StartCoroutine(GetSuitableLocs(startTime));
                for (int i = 0; i < maxEnemies; i++)
				{
					startTime += incr;
					// From stage 1 on, startTime is not reset after the loop. With startTime 0 at
					// wave 0, trickled enemies then get a delay of 4·incr.
					StartCoroutine(CreateEnemy(UnityEngine.Random.Range(0, 13), startTime, totEnemiesNumb,
						UnityEngine.Random.Range(1, 4), 0f, 0f));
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
                startTime = 0.5f;
				if (wave == 0)
				{
					maxEnemies = 3;
					speedMin = 2.7f;
					speedMax = 3.8f;
					phaseFinal = 5;
					maxEnemyTypes = 6;
					waveFinal = 1;
					enemyType = 2;
					startTime = 0f;
				}
				StartCoroutine(GetSuitableLocs(startTime));
                for (int l = 0; l < maxEnemies; l++)
				{
					startTime += incr;
				    StartCoroutine(CreateEnemy(UnityEngine.Random.Range(0, 13), startTime, totEnemiesNumb,
					    UnityEngine.Random.Range(1, 4), 0f, 0f));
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
				startTime = 0.5f;
				if (wave == 0)
				{
					maxEnemies = 3;
					speedMin = 2.8f;
					speedMax = 3.5f;
					// phaseFinal 7 with waveFinal 2 means three waves of 3 enemies, each followed
					// by up to 7 single spawns, before stage becomes 4.
					phaseFinal = 7;
					maxEnemyTypes = 6;
					waveFinal = 2;
					enemyType = 3;
					startTime = 0f;
				}
                StartCoroutine(GetSuitableLocs(startTime));
                for (int m = 0; m < maxEnemies; m++)
				{
					startTime += incr;
					// Range(0, 4) is 0 to 3, so the first argument is 10 in three draws out of
					// four and 11 with a fixed fourth argument of 2 otherwise.
					if (UnityEngine.Random.Range(0, 4) > 0)
					{
						StartCoroutine(CreateEnemy(10, startTime, totEnemiesNumb,
							UnityEngine.Random.Range(1, 4), 0f, 0f));
					}
					else
					{
						StartCoroutine(CreateEnemy(11, startTime, totEnemiesNumb,
							2, 0f, 0f));
					}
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
			// All four enemy types make the same call, so enemyType here changes nothing about the
			// trickled spawn.
			switch (enemyType)
			{
			case 0:
				StartCoroutine(CreateEnemy(UnityEngine.Random.Range(0, 13), startTime, totEnemiesNumb,
					UnityEngine.Random.Range(1, 4), 0f, 0f));
				totEnemiesNumb++;
				break;
			case 1:
				StartCoroutine(CreateEnemy(UnityEngine.Random.Range(0, 13), startTime, totEnemiesNumb,
					UnityEngine.Random.Range(1, 4), 0f, 0f));
				totEnemiesNumb++;
				break;
			case 2:
				StartCoroutine(CreateEnemy(UnityEngine.Random.Range(0, 13), startTime, totEnemiesNumb,
					UnityEngine.Random.Range(1, 4), 0f, 0f));
				totEnemiesNumb++;
				break;
			case 3:
				StartCoroutine(CreateEnemy(UnityEngine.Random.Range(0, 13), startTime, totEnemiesNumb,
					UnityEngine.Random.Range(1, 4), 0f, 0f));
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
	/// Polls the player's x every 2 seconds. When x falls below startPos − deltaDist, it sets
	/// distReached, opens the next wave, hides the arrow 2 seconds later and stops itself.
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
