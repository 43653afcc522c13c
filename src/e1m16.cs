/*
 * Runs a five-kill chase mission whose stages mix vehicle indices: stages 0 and 1 split between a
 * random index 0–3 and a fixed 11, stage 2 uses 4–7 and stage 3 uses 10 or 11. ManageEnemies
 * spawns a whole wave when no enemy is counted and distReached is set; otherwise it adds one
 * top-up per call until phase reaches phaseFinal. When the field is clear, CheckDist waits for the
 * player to move far enough toward negative x, then reopens the gate and calls ManageEnemies for
 * the next stage.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine.UI;

public class e1m16: LEVELCNTRL {

	// Level 1 - Mission 16: Car Convoy Chase
	// ==================================
	// 5 targets

	float startPos;
	IEnumerator distcheck;
	/// <summary>
	/// Starts true so the call from Start spawns stage 0; only CheckDist sets it back to true.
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

		moneyProb = 8;
		moneyAmount = 150;

		// Replaces the 99 above; stage becomes 4 after the stage 3 wave.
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
		// Set after the first ManageEnemies call, so this value from 35 to 59 overrides the 40
		// that stage 0 assigns.
		deltaDist = UnityEngine.Random.Range(35,60);

	}
	
	protected override void ActivateRM(){
		base.ActivateRM();
		rm.GetComponent<RoadManager>().enabled = true; // do again for Chase mission!
	}
	
	protected override void ManageEnemies(){

		if (enemiesNumb<=0 && distReached){

			switch (stage){

			case 0:
				startTime = 4;
				if (wave==0){ //set enemy parameters for wave	
					maxEnemies = 3;
					maxEnemyTypes = 2;
					phaseFinal = 10;
					finalStage = 4;
					speedMin = 2.7f;
					speedMax = 3.8f;
					panicSpeedMin = 0;
					panicSpeedMax = 0;
					// With waveFinal 0, every stage except stage 2 spawns a single wave.
					waveFinal = 0;	
					enemyType = 0;
					startTime = 4;
					deltaDist = 40;
				}

				StartCoroutine(GetSuitableLocs(startTime));

				startTime = 1; // give time for spawn pos to resolve
				for(int i=0; i<maxEnemies; i++){
					startTime += incr;
					// Range(0,3) returns 0, 1 or 2, so two in three enemies get an index 0–3 with
					// a fourth argument of 2 or 3, and one in three gets index 11 with 1.
					if (UnityEngine.Random.Range(0,3)>0){ //prob of pickup or jeep
						StartCoroutine(CreateEnemy(UnityEngine.Random.Range(0,4), startTime, totEnemiesNumb, UnityEngine.Random.Range(2,4), 0, 0, 0));

					} else {
						StartCoroutine(CreateEnemy(11, startTime, totEnemiesNumb, 1, 0, 0, 0));

					}
					totEnemiesNumb += 1;
				} 
				enemiesNumb += maxEnemies;
				// Top-ups below reuse this delay of 1.
				startTime = 1;
				
				phase = 0;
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
					maxEnemies = 3;
					speedMin = 3f;
					speedMax = 4f;
					phaseFinal = 10;
					maxEnemyTypes = 6;
					waveFinal = 0;
					enemyType = 0;
					startTime = 0;
				}
				
				StartCoroutine(GetSuitableLocs(startTime));
							
				for(int i=0; i<maxEnemies; i++){
					startTime += incr;
					// Range(0,2) returns 0 or 1, giving an even split between the same two kinds.
					if (UnityEngine.Random.Range(0,2)==0){ // prob jeep or pickup
						StartCoroutine(CreateEnemy(UnityEngine.Random.Range(0,4), startTime, totEnemiesNumb, UnityEngine.Random.Range(2,4), 0, 0, 0));

					} else {
						StartCoroutine(CreateEnemy(11, startTime, totEnemiesNumb, 1, 0, 0, 0));

					}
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
					maxEnemies = 5;
					speedMin = 3f;
					speedMax = 3.5f;
					phaseFinal = 5;
					maxEnemyTypes = 6;
					// Two waves of five; this is the only stage here with more than one wave.
					waveFinal = 1;
					enemyType = 1;
					startTime = 0;
				}
				
				StartCoroutine(GetSuitableLocs(startTime));
							
				for(int i=0; i<maxEnemies; i++){
					startTime += incr;
					StartCoroutine(CreateEnemy(UnityEngine.Random.Range(4,8), startTime, totEnemiesNumb, UnityEngine.Random.Range(2,4), 0, 0, 0));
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
			
			case 3: //mixed wave
				startTime = 0.5f;
				if (wave==0){ //set enemy parameters for wave	
					maxEnemies = 4;
					speedMin = 2.3f;
					speedMax = 3.2f;
					phaseFinal = 7;
					maxEnemyTypes = 6;
					waveFinal = 0;
					enemyType = 2;
					startTime = 0;
				}
				
				StartCoroutine(GetSuitableLocs(startTime));

				for(int i=0; i<maxEnemies; i++){
					startTime += incr;
					// Range(10,12) gives index 10 or 11.
					StartCoroutine(CreateEnemy(UnityEngine.Random.Range(10,12), startTime, totEnemiesNumb, UnityEngine.Random.Range(1,3), 0, 0, 0));
					totEnemiesNumb += 1;
				}
				enemiesNumb += maxEnemies;
				
				phase = 0;
				// No distReached reset here, so the level can finish without another distance
				// check.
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
						// enemyType 0 serves stages 0 and 1 with this even split, so stage 0's
						// top-ups use a different mix from its wave's two-in-three.
						if (UnityEngine.Random.Range(0,2)==0){ // prob jeep or pickup
							StartCoroutine(CreateEnemy(UnityEngine.Random.Range(0,4), startTime, totEnemiesNumb, UnityEngine.Random.Range(2,4), 0, 0, 0));

						} else {
							StartCoroutine(CreateEnemy(11, startTime, totEnemiesNumb, 1, 0, 0, 0));

						}
						totEnemiesNumb+=1;
					break;
					case 1:
					// 4,5,6,7
						StartCoroutine(CreateEnemy(UnityEngine.Random.Range(4,8), startTime, totEnemiesNumb, UnityEngine.Random.Range(2,4), 0, 0, 0));
						totEnemiesNumb+=1;
					break;
					case 2:
					// 10,11
						StartCoroutine(CreateEnemy(UnityEngine.Random.Range(10,12), startTime, totEnemiesNumb, UnityEngine.Random.Range(1,3), 0, 0, 0));
						totEnemiesNumb+=1;
					break;
					case 3:
					// 0,1,2,3
						StartCoroutine(CreateEnemy(UnityEngine.Random.Range(0,4), startTime, totEnemiesNumb, UnityEngine.Random.Range(1,3), 0, 0, 0));
						totEnemiesNumb+=1;
					break;
				}
				// phaseFinal allows up to 10 top-ups per wave in stages 0 and 1, 5 in stage 2 and
				// 7 in stage 3; each top-up closes the distance gate.
				distReached = false;
				enemiesNumb+=1;
				phase += 1;
			} else if (enemiesNumb<=0 && stage==finalStage) {
				waveTxt.text = "Level Completed";
				waveObj.SetActive(true);
				SetLevelCompleted();	

			} else if (enemiesNumb<=0) {
				// The enumerator is kept so CheckDist can stop itself.
				distcheck = CheckDist();
				StartCoroutine(distcheck);
			}
		
		}// end if else
	
	
	}// END MANAGE ENEMIES
	
	/// <summary>
	/// Records the start x, shows the arrow and checks every 2 seconds; a start of 100 with
	/// deltaDist 50 needs x below 50.
	/// </summary>
	IEnumerator CheckDist(){
		startPos = player.position.x;
		arrow.SetActive(true);

		while(true){
			yield return new WaitForSeconds(2f);
			if (player.position.x < startPos - deltaDist){ 
				distReached = true;
				ManageEnemies();
				// DesetArrow is found by name, so renaming it stops the arrow being hidden.
				Invoke("DesetArrow", 2f); 
				StopCoroutine(distcheck);
			}
		}
	}

	void DesetArrow(){
		arrow.SetActive(false);
	}

}
