/*
 * Drives a level through four enemy stages and then a completion stage, using LEVELCNTRL's spawn
 * helpers. Start tunes the fields and calls ManageEnemies. That call opens waves, adds extra
 * enemies one call at a time while phase is below phaseFinal, and hands off to CheckDist.
 * CheckDist waits for the player to move toward lower x before setting distReached. Stage 3
 * switches spawning to one side only.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System;
public class e1m8 : LEVELCNTRL {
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
		
		
		moneyProb = 9;
		moneyAmount=50;
		
		finalStage = 4;
		stage = 0;
		ManageEnemies();
		
		rm.GetComponent<RoadManager>().enabled=true;
		
		SpawnCar.minSpawnTime = 2f;
		SpawnCar.maxSpawnTime = 12f;

		
		SuitableSpawnTester.maxDist = 3600;
		SuitableSpawnTester.minDist =  600;
		SuitableSpawnTester.allowBothSides = true;
		SuitableSpawnTester.backDist =  1;



		// This gives 25–39. It replaces the 40 that stage 0 set during the ManageEnemies call
		// above.
		deltaDist = UnityEngine.Random.Range(25,40);
		
	}
	
	override protected void ActivateRM()
	{
		base.ActivateRM ();
		rm.GetComponent<RoadManager>().enabled=true;
		
	}
	override protected void ManageEnemies()
	{
		if (enemiesNumb<=0 && distReached)
		{
			switch(stage)
			{
				
			case 0:
				
				startTime = 6f;
				if (wave == 0)
				{
					
					maxEnemies = 3;
					maxEnemyTypes = 2;
					// Up to five extra enemies follow the single stage 0 wave. They use the
					// startTime of 1 that is set after the loop.
					phaseFinal = 5;
					finalStage = 4;
					speedMin = 2f;
					speedMax = 2.9f;
					panicSpeedMin = 0;
					panicSpeedMax = 0;
					
					waveFinal = 0;
					enemyType = 0;
					startTime = 4f;
					
					deltaDist = 40;
				}
				StartCoroutine(GetSuitableLocs(startTime));
				
				for(int i=0; i<maxEnemies;i ++)
				{
					
					startTime+=incr;
					StartCoroutine(CreateEnemy(UnityEngine.Random.Range(8,10),startTime, totEnemiesNumb,1,0,0,0));
					
					totEnemiesNumb++;
				}
				enemiesNumb+=maxEnemies;
				// This delay is used by the extra-enemy branch until the next wave resets
				// startTime.
				startTime = 1f;
				
				phase = 0;
				if (wave==waveFinal) {wave = 0; stage++;} 
				else wave++;
				
				
				
				
				
				break;
				
			case 1:
				startTime = 0.5f;
				if (wave == 0)
				{
				
					maxEnemies = 3;
					speedMin = 2.5f;
					speedMax = 3f;
					phaseFinal = 0;
					maxEnemyTypes = 6;
				
					// Three waves of three enemies, with no extras between them.
					waveFinal = 2;
					enemyType = 0;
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
				
			case 2:
				startTime = 2f;
				if (wave == 0)
				{
					
					maxEnemies = 3;
					speedMin = 3f;
					speedMax = 3.2f;
					// Stage 2 is one wave followed by up to six extras.
					phaseFinal = 6;
					maxEnemyTypes = 6;
					
					waveFinal = 0;
					enemyType = 0;
					startTime = 0f;
				}
				StartCoroutine(GetSuitableLocs(startTime));
				
				for(int i=0; i<maxEnemies;i ++)
				{
					startTime+=incr;
					StartCoroutine(CreateEnemy(UnityEngine.Random.Range(8,10),startTime, totEnemiesNumb, 2,0,0,0));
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
				
			case 3:
				startTime = 2f;
				if (wave == 0)
				{
					
					// From stage 3 on, spawn points are no longer allowed on both sides.
					SuitableSpawnTester.allowBothSides = false;
					maxEnemies = 4;
					speedMin = 2.5f;
					speedMax = 3f;
					phaseFinal = 4;
					maxEnemyTypes = 6;
					
					waveFinal = 2;
					enemyType = 1;
					startTime = 0f;
				}
				StartCoroutine(GetSuitableLocs(startTime));
				
				for(int i=0; i<maxEnemies;i ++)
				{
					startTime+=incr;
					// The first CreateEnemy argument can be any of 0–9.
					StartCoroutine(CreateEnemy(UnityEngine.Random.Range(0,10),startTime, totEnemiesNumb,2,0,0,0));
					totEnemiesNumb++;
				}
				enemiesNumb+=maxEnemies;
				phase = 0;
				// Unlike stages 1 and 2, moving to stage 4 does not clear distReached. Stage 4
				// then ends the level through case 4 or through the finalStage branch, whichever
				// applies.
				if (wave==waveFinal)
				{
					wave = 0; 
					stage++;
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
			
			// Only enemyType 0 and 1 appear in this level; any other value adds no enemy but still
			// counts one.
			switch(enemyType)
			{
			case 0:
				StartCoroutine(CreateEnemy(UnityEngine.Random.Range(8,10),startTime, totEnemiesNumb,1, 0, 0, 0));
				totEnemiesNumb++;
				break;
			case 1:
				StartCoroutine(CreateEnemy(UnityEngine.Random.Range(0,10),startTime, totEnemiesNumb,2, 0, 0, 0));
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
	/// Polls every 2 seconds until the player's x is below the recorded start minus deltaDist. With
	/// 120 and 35, that means x below 85. It then re-enters ManageEnemies and stops itself.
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
