/*
 * Runs a short level of enemy waves in three stages. Start sets the inherited tuning fields, calls
 * ManageEnemies once and enables the road manager. ManageEnemies opens a wave when enemiesNumb is
 * zero or below and distReached is set. Between waves it adds one enemy per call until phase
 * reaches phaseFinal, and then either ends the level or starts CheckDist. CheckDist waits for the
 * player to move deltaDist toward negative x, then sets distReached and calls ManageEnemies again.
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

public class e1m4 : LEVELCNTRL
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
		moneyProb = 5;
		moneyAmount = 10;
		// Stage 0's first wave replaces this with 3, and that is the stage the level ends on.
		finalStage = 2;
		stage = 0;
		ManageEnemies();
		rm.GetComponent<RoadManager>().enabled = true;
		SpawnCar.minSpawnTime = 2f;
		SpawnCar.maxSpawnTime = 12f;
		SuitableSpawnTester.maxDist = 3600f;
		SuitableSpawnTester.minDist = 400f;
		SuitableSpawnTester.allowBothSides = false;
		SuitableSpawnTester.backDist = 1f;
		// Overwrites the 40 set by stage 0's first wave, giving a whole number from 25 to 39.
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
					maxEnemies = 2;
					maxEnemyTypes = 2;
					phaseFinal = 7;
					finalStage = 3;
					speedMin = 2f;
					speedMax = 2.7f;
					panicSpeedMin = 0f;
					panicSpeedMax = 0f;
					waveFinal = 0;
					enemyType = 0;
					startTime = 4f;
					deltaDist = 40f;
				}
				for (int j = 0; j < maxEnemies; j++)
				{
					startTime += incr;
					// Range(8, 10) gives only 8 or 9. Trickled enemyType 0 spawns draw from the
					// same range.
					StartCoroutine(CreateEnemy(UnityEngine.Random.Range(8, 10), startTime, totEnemiesNumb, 1, 0f, 0f));
					totEnemiesNumb++;
				}
				// Trickled spawns reuse startTime, so this sets their delay to 0.5 for stage 0.
				startTime = 0.5f;
				enemiesNumb += maxEnemies;
				phase = 0;
				if (wave == waveFinal)
				{
					wave = 0;
					// Stage 0 advances without clearing distReached here, but its first trickled
					// spawn clears it, so stage 1 still waits for CheckDist.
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
					speedMax = 3.7f;
					phaseFinal = 10;
					maxEnemyTypes = 6;
					waveFinal = 1;
					enemyType = 1;
					startTime = 0f;
				}
				for (int i = 0; i < maxEnemies; i++)
				{
					// Example: at wave 0 startTime is 0, so the three spawns get incr, 2·incr and
					// 3·incr. Later trickled spawns keep the leftover 3·incr as their delay.
					startTime += incr;
					StartCoroutine(CreateEnemy(UnityEngine.Random.Range(0, 4), startTime, totEnemiesNumb, 1, 0f, 0f));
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
					maxEnemies = 4;
					speedMin = 3.5f;
					speedMax = 4f;
					phaseFinal = 12;
					maxEnemyTypes = 6;
					waveFinal = 0;
					enemyType = 1;
					startTime = 0f;
				}
				for (int k = 0; k < maxEnemies; k++)
				{
					startTime += incr;
                    StartCoroutine(CreateEnemy(UnityEngine.Random.Range(0, 4), startTime, totEnemiesNumb, 1, 0f, 0f));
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
				waveTxt.text = "Level Completed";
				waveObj.SetActive(true);
				SetLevelCompleted();
				break;
			}
		}
		else if (phase != phaseFinal)
		{
			// Only types 0 and 1 are handled, and every stage here sets one of the two.
			switch (enemyType)
			{
			case 0:
				StartCoroutine(CreateEnemy(UnityEngine.Random.Range(8, 10), startTime, totEnemiesNumb, 1, 0f, 0f));
				totEnemiesNumb++;
				break;
			case 1:
				StartCoroutine(CreateEnemy(UnityEngine.Random.Range(0, 4), startTime, totEnemiesNumb, 1, 0f, 0f));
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
	/// Every 2 seconds it compares the player's x with startPos − deltaDist. When x passes that
	/// point, it opens the next wave, hides the arrow after 2 seconds and stops itself.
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
