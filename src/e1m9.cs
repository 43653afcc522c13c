/*
 * Runs a level of five enemy stages and then a completion stage on top of LEVELCNTRL. Spawn points
 * are one-sided and the minimum spawn distance is 450. Start configures the fields and calls
 * ManageEnemies. That method opens waves when the field is empty and distReached holds, and adds
 * single extra enemies while phase is below phaseFinal. When neither applies and no enemies
 * remain, it starts CheckDist, which requires a walk toward lower x and then calls back into
 * ManageEnemies.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System;
public class e1m9 : LEVELCNTRL {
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
		
		
		moneyProb = 8;
		moneyAmount=50;
		
		finalStage = 4;
		stage = 0;
		ManageEnemies();
		
		rm.GetComponent<RoadManager>().enabled=true;
		
		SpawnCar.minSpawnTime = 2f;
		SpawnCar.maxSpawnTime = 12f;

		
		SuitableSpawnTester.maxDist = 3600;
		SuitableSpawnTester.minDist =  450;
		SuitableSpawnTester.allowBothSides = false;
		SuitableSpawnTester.backDist =  1;



		// This is a whole number from 25 to 39. It replaces the 40 set during the ManageEnemies
		// call above, so the walk distance is random.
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
					phaseFinal = 2;
					// This replaces the finalStage of 4 set in Start. Case 5 is where the level
					// ends.
					finalStage = 5;
					speedMin = 3f;
					speedMax = 3.5f;
					panicSpeedMin = 0;
					panicSpeedMax = 0;
					
					// Three waves of four enemies, each allowing up to two extra enemies before
					// the next wave.
					waveFinal = 2;
					enemyType = 0;
					startTime = 4f;
					
					deltaDist = 40;
				}
				StartCoroutine(GetSuitableLocs(startTime));
				// GetSuitableLocs was started with 4, but the enemies' times count from 1. With
				// incr 1, they get 2, 3, 4 and 5.
				startTime = 1f;
				
				for(int i=0; i<maxEnemies;i ++)
				{
					
					startTime+=incr;
					StartCoroutine(CreateEnemy(UnityEngine.Random.Range(0,3),startTime, totEnemiesNumb,2,0,0,0));
					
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
				startTime = 0.5f;
				if (wave == 0)
				{
					
					maxEnemies = 4;
					speedMin = 2.7f;
					speedMax = 3.5f;
					phaseFinal = 0;
					maxEnemyTypes = 6;
					
					waveFinal = 1;
					enemyType = 1;
					startTime = 0f;
				}
				StartCoroutine(GetSuitableLocs(startTime));
				
				for(int i=0; i<maxEnemies;i ++)
				{
					startTime+=incr;
					// A coin flip picks the first argument from 0–3 or from 8–9. The fourth
					// argument also differs: 2 for the first range and 1 for the second.
					if(UnityEngine.Random.Range(0,2)==0)	StartCoroutine(CreateEnemy(UnityEngine.Random.Range(0,4),startTime, totEnemiesNumb,2,0,0,0));
					else StartCoroutine(CreateEnemy(UnityEngine.Random.Range(8,10),startTime, totEnemiesNumb,1,0,0,0));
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
					
					maxEnemies = 4;
					speedMin = 2.5f;
					speedMax = 3.5f;
					phaseFinal = 0;
					maxEnemyTypes = 6;
					
					waveFinal = 1;
					enemyType = 1;
					startTime = 0f;
				}
				StartCoroutine(GetSuitableLocs(startTime));
				
				for(int i=0; i<maxEnemies;i ++)
				{
					startTime+=incr;
					if(UnityEngine.Random.Range(0,2)==0)	StartCoroutine(CreateEnemy(UnityEngine.Random.Range(0,4),startTime, totEnemiesNumb,2,0,0,0));
					else StartCoroutine(CreateEnemy(UnityEngine.Random.Range(8,10),startTime, totEnemiesNumb,1,0,0,0));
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
					
					SuitableSpawnTester.allowBothSides = false;
					maxEnemies = 3;
					speedMin = 2.5f;
					speedMax = 3f;
					// Stage 3 is one wave of three enemies followed by up to four extras.
					phaseFinal = 4;
					maxEnemyTypes = 6;
					
					waveFinal = 0;
					enemyType = 1;
					startTime = 0f;
				}
				StartCoroutine(GetSuitableLocs(startTime));
				
				for(int i=0; i<maxEnemies;i ++)
				{
					startTime+=incr;
					if(UnityEngine.Random.Range(0,2)==0)	StartCoroutine(CreateEnemy(UnityEngine.Random.Range(0,4),startTime, totEnemiesNumb,2,0,0,0));
					else StartCoroutine(CreateEnemy(UnityEngine.Random.Range(8,10),startTime, totEnemiesNumb,2,0,0,0));
					totEnemiesNumb++;
				}
				enemiesNumb+=maxEnemies;
				phase = 0;
				// Stages 3 and 4 advance without clearing distReached. No walk is forced here,
				// although any extra enemy spawned since will have cleared the flag already.
				if (wave==waveFinal) 
				{
					wave = 0; 
					stage++;
				} 
				else wave++;
				
				
				break;
				
			case 4:
				startTime = 2f;
				if (wave == 0)
				{
					
					SuitableSpawnTester.allowBothSides = false;
					maxEnemies = 4;
					speedMin = 2.5f;
					speedMax = 3.5f;
					// The last fighting stage allows up to ten extras after its single wave.
					phaseFinal = 10;
					maxEnemyTypes = 6;
					
					waveFinal = 0;
					enemyType = 1;
					startTime = 0f;
				}
				StartCoroutine(GetSuitableLocs(startTime));
				
				for(int i=0; i<maxEnemies;i ++)
				{
					startTime+=incr;
					if(UnityEngine.Random.Range(0,2)==0)	StartCoroutine(CreateEnemy(UnityEngine.Random.Range(0,4),startTime, totEnemiesNumb,2,0,0,0));
					else StartCoroutine(CreateEnemy(UnityEngine.Random.Range(8,10),startTime, totEnemiesNumb,2,0,0,0));
					totEnemiesNumb++;
				}
				enemiesNumb+=maxEnemies;
				phase = 0;
				if (wave==waveFinal) 
				{
					wave = 0; 
					stage++;
					} 
				else wave++;
				break;

			// Reached from the new-wave branch, with distReached true; the finalStage branch below
			// covers the case where it is false.
			case 5:
				

				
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
				// Passes 0 as the start time rather than startTime.
				StartCoroutine(CreateEnemy(UnityEngine.Random.Range(0,4),0, totEnemiesNumb,1, 0, 0, 0));
				totEnemiesNumb++;
				break;
			case 1:
				if(UnityEngine.Random.Range(0,2)==0)	StartCoroutine(CreateEnemy(UnityEngine.Random.Range(0,4),startTime, totEnemiesNumb,1,0,0,0));
				else StartCoroutine(CreateEnemy(UnityEngine.Random.Range(8,10),startTime, totEnemiesNumb,1,0,0,0));
				totEnemiesNumb++;
				break;
			}
			
			// Each extra enemy clears the flag, so the next wave waits for a walk.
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
			// The enumerator is stored so that CheckDist can stop itself by this reference.
			StartCoroutine(distcheck);
		}
	}
	
	/// <summary>
	/// Samples the player's x every 2 seconds against startPos - deltaDist. With 50 and 30, it
	/// waits for x below 20. It then sets distReached, calls ManageEnemies and schedules DesetArrow
	/// 2 seconds later.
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
