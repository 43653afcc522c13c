/*
 * Runs one level on top of LEVELCNTRL as a series of stages, each made of one or more waves of
 * enemies. Start sets the level's tuning fields and then calls ManageEnemies. On each call,
 * ManageEnemies either opens the next wave, adds one extra enemy, ends the level, or starts
 * CheckDist. CheckDist waits for the player to walk a set distance toward lower x, then sets the
 * shared flag distReached and calls ManageEnemies again. stage, wave and phase are the counters
 * that keep this order.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System;
public class e1m6 : LEVELCNTRL {
    private float startPos;
    IEnumerator distcheck;
    private bool distReached = true;
    private float deltaDist = 50f;
    public override void Start ()
    {
	killsTarget = 5;
	base.Start ();
	ammoProb = 10;
	stage = 0; wave = 0;
	
	phaseFinal = 5;
	finalStage = 99;
	
	maxEnemies = 1;
	waveFinal = 2;
	speedAdj=true;
	maxEscapes = 0;
	healthMultiplier = 1f;
	
	minSpawnDistanceSqr = 20*20;
	maxSpawnDistanceSqr = 50*50;
	
	minGroupSpawnDistSqr = 60 * 60;
	maxGroupSpawnDistSqr = 100 * 100;
	
	speedMin = 1;
	speedMax = 1;
	panicSpeedMin = 1;
	panicSpeedMax = 1;
	minIdle = 1;
	maxIdle = 0;
	
	sightRangeMin = 99999;
	sightRangeMax = 999999;
	
	escapeProb = 999999;
	fightProb = 1;
	huntProb = 1;
	retaliationRad = 30*30;
		
		
	moneyProb = 10;
	moneyAmount=50;
	
	finalStage = 3;
	stage = 0;
	ManageEnemies();
	
	rm.GetComponent<RoadManager>().enabled=true;
	
	SpawnCar.minSpawnTime = 2f;
	SpawnCar.maxSpawnTime = 12f;
	
	SuitableSpawnTester.maxDist = 3600;
	SuitableSpawnTester.minDist =  600;
	SuitableSpawnTester.allowBothSides = false;
	SuitableSpawnTester.backDist =  1;
		
	// Integer Random.Range excludes its upper bound, so this gives a whole number from 25 to 39.
	// It runs after the ManageEnemies call above, so it replaces the 40 that stage 0 set there.
	deltaDist = UnityEngine.Random.Range(25,40);

	}
	
	override protected void ActivateRM()
	{
		base.ActivateRM ();
		rm.GetComponent<RoadManager>().enabled=true;
		
	}
	override protected void ManageEnemies()
	{
		// A new wave opens only when no enemies are left and the walk requirement holds. Otherwise
		// the later branches add an extra enemy, end the level, or start the walk check.
		if (enemiesNumb<=0 && distReached)
		{
			switch(stage)
			{
				
			case 0:
				
				startTime = 4f;
				if (wave == 0)
				{
					
					maxEnemies = 4;
					maxEnemyTypes = 2;
					phaseFinal = 10;
					finalStage = 4;
					speedMin = 3f;
					speedMax = 3.5f;
					panicSpeedMin = 0;
					panicSpeedMax = 0;
					
					waveFinal = 0;
					enemyType = 0;
					startTime = 4f;
					
					deltaDist = 40;
				}
				StartCoroutine(GetSuitableLocs(startTime));
				
				// Each enemy's start time is incr later than the one before. With startTime 4 and
				// incr 1, the four enemies get 5, 6, 7 and 8. totEnemiesNumb is passed and then
				// incremented, so each call gets a different value.
				for(int i=0; i<maxEnemies;i ++)
				{
					startTime+=incr;
					StartCoroutine(CreateEnemy(UnityEngine.Random.Range(0,4),startTime, totEnemiesNumb,1,0,0,0));
					
					totEnemiesNumb++;
				}
				enemiesNumb+=maxEnemies;
				startTime = 0.5f;
				
				phase = 0;
				// Waves count from zero, so a stage runs waveFinal + 1 waves. With waveFinal 1,
				// wave goes from 0 to 1, then returns to 0 and the stage advances.
				if (wave==waveFinal) {wave = 0; stage++;} 
				else wave++;
				
				
				
				
				
				break;
				
			case 1:
				startTime = 0.5f;
				if (wave == 0)
				{
					
					maxEnemies = 2;
					speedMin = 3f;
					speedMax = 3f;
					phaseFinal = 10;
					maxEnemyTypes = 6;
					
					waveFinal = 1;
					enemyType = 1;
					startTime = 0f;
				}
				StartCoroutine(GetSuitableLocs(startTime));
				
				for(int i=0; i<maxEnemies;i ++)
				{
					startTime+=incr;
					StartCoroutine(CreateEnemy(UnityEngine.Random.Range(4,8),startTime, totEnemiesNumb,2,0,0,0));
					totEnemiesNumb++;
				}
				enemiesNumb+=maxEnemies;
				phase = 0;
				if (wave==waveFinal) {wave = 0; stage++;} 
				else wave++;
				
				
				break;
			
			case 2:
				startTime = 2f;
				if (wave == 0)
				{
					
					maxEnemies = 3;
					speedMin = 3f;
					speedMax = 3f;
					phaseFinal = 10;
					maxEnemyTypes = 6;
					
					waveFinal = 0;
					enemyType = 2;
					startTime = 0f;
				}
				StartCoroutine(GetSuitableLocs(startTime));
				
				for(int i=0; i<maxEnemies;i ++)
				{
					startTime+=incr;
					StartCoroutine(CreateEnemy(UnityEngine.Random.Range(8,10),startTime, totEnemiesNumb,1,0,0,0));
					totEnemiesNumb++;
				}
				enemiesNumb+=maxEnemies;
				phase = 0;
				if (wave==waveFinal) 
				{
					wave = 0; 
					stage++;
					// Clearing the flag makes the next stage wait until CheckDist sees the walk.
					distReached = false;
				} 
				else wave++;
				
				
				break;
				
			case 3:
				startTime = 2f;
				if (wave == 0)
				{
					
					SuitableSpawnTester.maxDist = 2500;
					SuitableSpawnTester.minDist =  400;
					
					maxEnemies = 3;
					speedMin = 3f;
					speedMax = 3f;
					phaseFinal = 0;
					maxEnemyTypes = 6;
					
					waveFinal = 0;
					enemyType = 2;
					startTime = 0f;
				}
				StartCoroutine(GetSuitableLocs(startTime));
				
				for(int i=0; i<maxEnemies;i ++)
				{
					startTime+=incr;
					StartCoroutine(CreateEnemy(UnityEngine.Random.Range(8,10),startTime, totEnemiesNumb,1,0,0,0));
					totEnemiesNumb++;
				}
				enemiesNumb+=maxEnemies;
				phase = 0;
				if (wave==waveFinal) 
				{
					wave = 0; 
					stage++;
					distReached = false;
				} 
				else wave++;
				
				
			break;
				
			case 4:
				

				
				waveTxt.text = "Level Completed";
				waveObj.SetActive(true);
				SetLevelCompleted();
				
				break;
			}
			
		}
		else if (phase!=phaseFinal)
		{
			
			GetSuitableLocs();
			
			switch(enemyType)
			{
			case 0:
				StartCoroutine(CreateEnemy(UnityEngine.Random.Range(0,4),startTime, totEnemiesNumb,1,0, 0, 0));
				totEnemiesNumb++;
			break;
			case 1:
				StartCoroutine(CreateEnemy(UnityEngine.Random.Range(4,8),startTime, totEnemiesNumb,2,0, 0, 0));
				totEnemiesNumb++;
			break;
			case 2:
				StartCoroutine(CreateEnemy(UnityEngine.Random.Range(8,10),startTime, totEnemiesNumb,1,0, 0, 0));
				totEnemiesNumb++;
				break;
			}

			distReached = false;
			enemiesNumb++;
			phase++;
			
		}
		else if (enemiesNumb<=0 && stage==finalStage)
		{
			waveTxt.text = "Level Completed";
			waveObj.SetActive(true);
			SetLevelCompleted();
		}
		else if (enemiesNumb<=0)
		{
			
			distcheck = CheckDist();
			StartCoroutine(distcheck);
		}
	}
	
	/// <summary>
	/// With startPos 100 and deltaDist 30, the player must be below x 70 at one of the checks,
	/// which run every 2 seconds. On success it calls ManageEnemies, hides the arrow 2 seconds
	/// later and stops through the stored distcheck enumerator.
	/// </summary>
	IEnumerator CheckDist()
	{
		startPos = player.position.x;
		arrow.SetActive(true);
		while(true)
		{
		yield return new WaitForSeconds(2f);
			if (player.position.x<startPos-deltaDist)
			{
				distReached = true;
				ManageEnemies();
				Invoke("DesetArrow",2);
				StopCoroutine(distcheck);
			}
		}
		
	}
	void DesetArrow()
	{
		arrow.SetActive(false);
	}
	
	
}
