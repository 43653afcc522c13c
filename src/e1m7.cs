/*
 * Runs a walking level on top of LEVELCNTRL with the same wave, extra-enemy and walk-check cycle
 * as its sibling levels. Here RoadManager is enabled on rm_walk at start, car spawn intervals are
 * very large, and spawn points may lie on both sides. ManageEnemies steps through three enemy
 * stages before the completion stage; CheckDist and distReached gate each stage change on the
 * player walking toward lower x.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System;
public class e1m7 : LEVELCNTRL {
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
		
		// The first wave of stage 0, run in the ManageEnemies call just below, replaces this with
		// 3. Case 3 is the completion stage.
		finalStage = 4;
		stage = 0;
		ManageEnemies();
		
		rm_walk.GetComponent<RoadManager>().enabled=true;
		
		// Both bounds are far above the 2–12 seconds the other levels use.
		SpawnCar.minSpawnTime = 9999999f;
		SpawnCar.maxSpawnTime = 100000000f;

		
		SuitableSpawnTester.maxDist = 3600;
		SuitableSpawnTester.minDist =  600;
		SuitableSpawnTester.allowBothSides = true;
		SuitableSpawnTester.backDist =  1;



		// This is a whole number from 25 to 39. It overrides the 40 set by stage 0 during the
		// ManageEnemies call above.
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
				
				startTime = 4f;
				if (wave == 0)
				{
					
					maxEnemies = 4;
					maxEnemyTypes = 2;
					// phase is reset to 0 after every wave, so a phaseFinal of 0 gives no extra
					// enemies. The next wave opens once enemiesNumb is at 0 while distReached
					// still holds. waveFinal 5 gives six waves of four enemies.
					phaseFinal = 0;
					finalStage = 3;
					speedMin = 3f;
					speedMax = 4f;
					panicSpeedMin = 0;
					panicSpeedMax = 0;
					
					waveFinal = 5;
					enemyType = 0;
					startTime = 4f;
					
					deltaDist = 40;
				}
				StartCoroutine(GetSuitableLocs(startTime));
				
				for(int i=0; i<maxEnemies;i ++)
				{
					startTime+=incr;
					StartCoroutine(CreateEnemy(UnityEngine.Random.Range(0,3),startTime, totEnemiesNumb,1,0,0,0));
					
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
				
			case 1:
				startTime = 2f;
				if (wave == 0)
				{
				
					maxEnemies = 4;
					speedMin = 2.7f;
					speedMax = 3.3f;
					phaseFinal = 0;
					maxEnemyTypes = 6;
				
					waveFinal = 3;
					enemyType = 1;
					startTime = 0f;
				}
				StartCoroutine(GetSuitableLocs(startTime));
			
				for(int i=0; i<maxEnemies;i ++)
				{
					startTime+=incr;
				// A coin flip, Random.Range(0,2) == 0, takes the first CreateEnemy argument from
				// 0–3; otherwise it comes from 8–9.
				if(UnityEngine.Random.Range(0,2)==0)	StartCoroutine(CreateEnemy(UnityEngine.Random.Range(0,4),startTime, totEnemiesNumb,1,0,0,0));
				else StartCoroutine(CreateEnemy(UnityEngine.Random.Range(8,10),startTime, totEnemiesNumb,1,0,0,0));
					totEnemiesNumb++;
				}
				enemiesNumb+=maxEnemies;
				phase = 0;
				if (wave==waveFinal) 
				{
					wave = 0; 
					stage++;
					// Only at the stage change does this branch clear the flag. So a walk is
					// needed between stages, while waves inside a stage follow each other.
					distReached = false;
				} 
				else wave++;
				
				
				break;
				
			case 2:
				startTime = 2f;
				if (wave == 0)
				{
				
					maxEnemies = 4;
					speedMin = 2.7f;
					speedMax = 3.5f;
					phaseFinal = 0;
					maxEnemyTypes = 6;
				
					waveFinal = 3;
					enemyType = 2;
					startTime = 0f;
				}
				StartCoroutine(GetSuitableLocs(startTime));
			
				for(int i=0; i<maxEnemies;i ++)
				{
					startTime+=incr;
					if(UnityEngine.Random.Range(0,2)==0)	StartCoroutine(CreateEnemy(UnityEngine.Random.Range(3,8),startTime, totEnemiesNumb,2,0,0,0));
					else StartCoroutine(CreateEnemy(UnityEngine.Random.Range(8,10),startTime, totEnemiesNumb,2,0,0,0));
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
				// This case passes 0 as the start time; the other cases pass startTime.
				StartCoroutine(CreateEnemy(UnityEngine.Random.Range(0,4),0, totEnemiesNumb,1, 0, 0, 0));
				totEnemiesNumb++;
				break;
			case 1:
				if(UnityEngine.Random.Range(0,2)==0)	StartCoroutine(CreateEnemy(UnityEngine.Random.Range(0,4),startTime, totEnemiesNumb,1,0,0,0));
				else StartCoroutine(CreateEnemy(UnityEngine.Random.Range(8,10),startTime, totEnemiesNumb,1,0,0,0));
				totEnemiesNumb++;
				break;
			case 2:
				if(UnityEngine.Random.Range(0,2)==0)	StartCoroutine(CreateEnemy(UnityEngine.Random.Range(3,8),startTime, totEnemiesNumb,2, 0, 0, 0));
				else StartCoroutine(CreateEnemy(UnityEngine.Random.Range(8,10),startTime, totEnemiesNumb,1,0, 0, 0));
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
	/// Stores the player's x and shows the arrow. Every 2 seconds it checks for a drop below
	/// startPos - deltaDist. On success it sets distReached, calls ManageEnemies, hides the arrow
	/// after 2 seconds and stops itself through distcheck.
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
