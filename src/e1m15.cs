/*
 * Runs a five-kill chase mission in which vehicles spawn in waves, and between stages the player
 * must drive a set distance before the next stage starts. ManageEnemies spawns a whole wave when
 * nothing is left and distReached is set; otherwise it adds one top-up enemy per call until phase
 * reaches phaseFinal. Once the field is clear, CheckDist polls the player's x position, sets
 * distReached and calls ManageEnemies again. After stage 3 the level completes.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine.UI;

public class e1m15 : LEVELCNTRL {

	// Level 1 - Mission 15: Car Convoy Chase
	// ==================================
	// 5 targets

	float startPos;
	IEnumerator distcheck;
	/// <summary>
	/// Gate for full waves. It starts true so the call from Start spawns stage 0, is cleared by
	/// stage changes and top-ups, and is set again only by CheckDist.
	/// </summary>
	bool distReached = true;
	float deltaDist = 50f;

	public override void Start () {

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
		maxEscapes = 0; //reduce escape Prob

		healthMultiplier = 1f;

		minSpawnDistanceSqr = 400;
		maxSpawnDistanceSqr = 3600;
		minGroupSpawnDistSqr = 3600;
		maxGroupSpawnDistSqr = 10000;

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
		retaliationRad = 900;

		moneyProb = 11;
		moneyAmount = 150;

		// Replaces the 99 above; stage reaches 4 after the stage 3 wave, which ends the level.
		finalStage = 4;

		stage = 0;
		ManageEnemies();
		
		rm.GetComponent<RoadManager>().enabled = true;

		SpawnCar.minSpawnTime = 2f;
		SpawnCar.maxSpawnTime = 12f;

		SuitableSpawnTester.maxDist = 60f * 60f;
		SuitableSpawnTester.minDist = 600f;	
		SuitableSpawnTester.allowBothSides = true;
		SuitableSpawnTester.backDist = 1f;
		// This runs after the first ManageEnemies call, so this integer from 35 to 59 (the int
		// upper bound is exclusive) overrides the 40 set by stage 0 and is the distance used all
		// level.
		deltaDist = UnityEngine.Random.Range(35,60);

	}
	
	protected override void ActivateRM(){
		base.ActivateRM();
		rm.GetComponent<RoadManager>().enabled = true; // do again for Chase mission!
	}

	protected override void ManageEnemies(){

		// Every call that fails this test goes to the top-up branch below.
		if (enemiesNumb<=0 && distReached){

			switch (stage){

			case 0:
				startTime = 4;
				if (wave==0){ //set enemy parameters for wave	
					maxEnemies = 4;
					maxEnemyTypes = 2;
					phaseFinal = 6;
					finalStage = 4;
					speedMin = 2.7f;
					speedMax = 3.8f;
					panicSpeedMin = 0;
					panicSpeedMax = 0;
					waveFinal = 1;	
					enemyType = 0;
					startTime = 4;
					deltaDist = 40;
				}

				StartCoroutine(GetSuitableLocs(startTime));

				startTime = 1; // give time for spawn pos to resolve
				for(int i=0; i<maxEnemies; i++){
					// Enemy i (counting from 0) gets a delay of 1 + (i + 1)·incr; Range(0,11)
					// gives 0 to 10 and Range(1,3) gives 1 or 2.
					startTime += incr;
					StartCoroutine(CreateEnemy(UnityEngine.Random.Range(0,11), startTime, totEnemiesNumb, UnityEngine.Random.Range(1,3), 0, 0, 0));
					totEnemiesNumb += 1;
				} 
				// The whole wave is counted at once, before its delayed creations run.
				enemiesNumb += maxEnemies;
				// Top-up spawns below reuse this delay.
				startTime = 1;
				
				phase = 0;
				// waveFinal 1 gives this stage two waves of four; ending a stage clears
				// distReached so the next one waits for CheckDist.
				if (wave==waveFinal){	
					wave = 0;
					stage += 1;
					distReached = false;
				} else {
					wave += 1;
				}

			break;

			case 1:
				startTime = 0.5f;
				if (wave==0){ //set enemy parameters for wave	
					maxEnemies = 4;
					speedMin = 2.7f;
					speedMax = 3.5f;
					phaseFinal = 5;
					maxEnemyTypes = 6;
					waveFinal = 1;
					enemyType = 0;
					startTime = 0;
				}
				
				StartCoroutine(GetSuitableLocs(startTime));
							
				for(int i=0; i<maxEnemies; i++){
					startTime += incr;
					StartCoroutine(CreateEnemy(UnityEngine.Random.Range(0,11), startTime, totEnemiesNumb, UnityEngine.Random.Range(1,3), 0, 0, 0));
					totEnemiesNumb += 1;
				}
				enemiesNumb += maxEnemies;
				
				phase = 0;
				if (wave==waveFinal){	
					wave = 0;
					stage += 1;
					distReached = false;
				} else {
					wave += 1;
				}
			break;
			 
			case 2:
				startTime = 0.5f;
				if (wave==0){ //set enemy parameters for wave	
					maxEnemies = 4;
					speedMin = 3f;
					speedMax = 3.5f;
					phaseFinal = 5;
					maxEnemyTypes = 6;
					waveFinal = 1;
					enemyType = 0;
					startTime = 0;
				}
				
				StartCoroutine(GetSuitableLocs(startTime));
							
				for(int i=0; i<maxEnemies; i++){
					startTime += incr;
					StartCoroutine(CreateEnemy(UnityEngine.Random.Range(0,11), startTime, totEnemiesNumb, UnityEngine.Random.Range(1,3), 0, 0, 0));
					totEnemiesNumb += 1;
				}
				enemiesNumb += maxEnemies;
				
				phase = 0;
				if (wave==waveFinal){	
					wave = 0;
					stage += 1;
					distReached = false;
				} else {
					wave += 1;
				}

			break;
			
			case 3: //finishing wave
				startTime = 0.5f;
				if (wave==0){ //set enemy parameters for wave	
					maxEnemies = 1;
					speedMin = 3f;
					speedMax = 3.7f;
					phaseFinal = 2;
					maxEnemyTypes = 6;
					waveFinal = 0;
					enemyType = 1;
					startTime = 0;
				}
				
				StartCoroutine(GetSuitableLocs(startTime));

				for(int i=0; i<maxEnemies; i++){
					startTime += incr;
					StartCoroutine(CreateEnemy(11, startTime, totEnemiesNumb, 1, 0, 0, 0));
					totEnemiesNumb += 1;
				}
				enemiesNumb += maxEnemies;
				
				phase = 0;
				// distReached is left as is here, so stage 4 follows without a distance check.
				if (wave==waveFinal){	
					wave = 0;
					stage += 1;
				} else {
					wave += 1;
				}
				
			break;

			case 4:
				waveTxt.text = "Level Completed";
				waveObj.SetActive(true);
				SetLevelCompleted();
			break;

			}// end stage switch
			
		} else {
		
			// basic destroyer enemy
			if (phase != phaseFinal){
				GetSuitableLocs(); 				
				switch (enemyType){	
					case 0:
						StartCoroutine(CreateEnemy(UnityEngine.Random.Range(0,11), startTime, totEnemiesNumb, UnityEngine.Random.Range(1,3), 0, 0, 0));
						totEnemiesNumb+=1;
					break;
					case 1:
						StartCoroutine(CreateEnemy(11, startTime, totEnemiesNumb, 1, 0, 0, 0));
						totEnemiesNumb+=1;
					break;
					case 2:
						StartCoroutine(CreateEnemy(UnityEngine.Random.Range(0,4), startTime, totEnemiesNumb, UnityEngine.Random.Range(1,3), 0, 0, 0));
						totEnemiesNumb+=1;
					break;
					case 3:
						StartCoroutine(CreateEnemy(UnityEngine.Random.Range(0,4), startTime, totEnemiesNumb, UnityEngine.Random.Range(1,3), 0, 0, 0));
						totEnemiesNumb+=1;
					break;
				}
				// Each wave allows phaseFinal top-ups (6 in stage 0, 2 in stage 3), and any top-up
				// closes the distance gate again.
				distReached = false;
				enemiesNumb+=1;
				phase += 1;
			} else if (enemiesNumb<=0 && stage==finalStage) {
				waveTxt.text = "Level Completed";
				waveObj.SetActive(true);
				SetLevelCompleted();	

			} else if (enemiesNumb<=0) {
				distcheck = CheckDist();
				StartCoroutine(distcheck);
			}
		
		}// end if else
	
	
	}// END MANAGE ENEMIES
	
	/// <summary>
	/// Polls every 2 seconds; with a start x of 100 and deltaDist of 40, the player must be below
	/// 60.
	/// </summary>
	IEnumerator CheckDist(){
		startPos = player.position.x;
		arrow.SetActive(true);

		while(true){
			yield return new WaitForSeconds(2f);
			if (player.position.x < startPos - deltaDist){ 
				distReached = true;
				ManageEnemies();
				// Invoke looks DesetArrow up by name, so renaming that method breaks the delayed
				// hide.
				Invoke("DesetArrow", 2f); 
				StopCoroutine(distcheck);
			}
		}
	}

	void DesetArrow(){
		arrow.SetActive(false);
	}


}
