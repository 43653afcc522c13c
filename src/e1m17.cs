/*
 * Runs a five-kill chase mission over four stages: three waves of three index-10 vehicles, two
 * waves of five from indices 4–7, two waves of five from 0–7 with allowBothSides turned off, then
 * a final mixed wave of four. ManageEnemies spawns a whole wave when nothing is counted and
 * distReached is set; otherwise it adds one top-up of the current enemyType per call until phase
 * reaches phaseFinal. Between stages, CheckDist waits for the player's x to fall by deltaDist,
 * then reopens the gate and calls ManageEnemies.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine.UI;

public class e1m17: LEVELCNTRL {

	// Level 1 - Mission 17: Car Convoy Chase
	// ==================================
	// 5 targets

	float startPos;
	/// <summary>
	/// Kept so the running CheckDist can stop itself by reference.
	/// </summary>
	IEnumerator distcheck;
	/// <summary>
	/// True at first for the call from Start; it is cleared by stage changes and top-ups, and set
	/// again only in CheckDist.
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

		moneyProb = 9;
		moneyAmount = 150;

		// Replaces the 99 above; stage reaches 4 after the stage 3 wave.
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
		// Set after the first ManageEnemies call, so this 35–59 value overrides the 40 from stage
		// 0 and is used by every distance check.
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
					phaseFinal = 4;
					finalStage = 4;
					speedMin = 2.7f;
					speedMax = 3.5f;
					panicSpeedMin = 0;
					panicSpeedMax = 0;
					// waveFinal 2 runs waves 0, 1 and 2, nine enemies in all, before the stage
					// advances.
					waveFinal = 2;	
					enemyType = 0;
					startTime = 4;
					deltaDist = 40;
				}

				StartCoroutine(GetSuitableLocs(startTime));

				startTime = 1; // give time for spawn pos to resolve
				// Enemy i (counting from 0) is delayed by 1 + (i + 1)·incr; Range(1,3) gives 1 or
				// 2.
				for(int i=0; i<maxEnemies; i++){
					startTime += incr;
					StartCoroutine(CreateEnemy(10, startTime, totEnemiesNumb, UnityEngine.Random.Range(1,3), 0, 0, 0));
					totEnemiesNumb += 1;
				} 
				enemiesNumb += maxEnemies;
				// Top-ups below reuse this delay.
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
					maxEnemies = 5;
					speedMin = 3f;
					speedMax = 3.5f;
					phaseFinal = 3;
					maxEnemyTypes = 6;
					waveFinal = 1;
					enemyType = 1;
					startTime = 0;
				}
				
				StartCoroutine(GetSuitableLocs(startTime));
							
				for(int i=0; i<maxEnemies; i++){
					startTime += incr;
					// Both branches pick index 4–7; they differ only in the fourth argument, which
					// is 2 or 3 in one and a fixed 1 in the other.
					if (UnityEngine.Random.Range(0,2)==0){ // prob cars or jags
						StartCoroutine(CreateEnemy(UnityEngine.Random.Range(4,8), startTime, totEnemiesNumb, UnityEngine.Random.Range(2,4), 0, 0, 0));

					} else {
						StartCoroutine(CreateEnemy(UnityEngine.Random.Range(4,8), startTime, totEnemiesNumb, 1, 0, 0, 0));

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
					// No later stage here restores this static setting; Start sets it to true.
					SuitableSpawnTester.allowBothSides = false;
					maxEnemies = 5;
					speedMin = 3f;
					speedMax = 4f;
					phaseFinal = 5;
					maxEnemyTypes = 6;
					waveFinal = 1;
					enemyType = 2;
					startTime = 0;
				}
				
				StartCoroutine(GetSuitableLocs(startTime));
							
				for(int i=0; i<maxEnemies; i++){
					startTime += incr;
					// Range(0,8) covers indices 0 to 7.
					StartCoroutine(CreateEnemy(UnityEngine.Random.Range(0,8), startTime, totEnemiesNumb, UnityEngine.Random.Range(2,4), 0, 0, 0));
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
					maxEnemies = 4;
					speedMin = 3.6f;
					speedMax = 3.7f;
					phaseFinal = 7;
					maxEnemyTypes = 6;
					waveFinal = 0;
					enemyType = 3;
					startTime = 0;
				}
				
				StartCoroutine(GetSuitableLocs(startTime));

				for(int i=0; i<maxEnemies; i++){
					startTime += incr;
					// Half the enemies take index 4–7 and half take 0–3, all with a fourth
					// argument of 2 or 3.
					if (UnityEngine.Random.Range(0,2)==0){ // prob cars or jags
						StartCoroutine(CreateEnemy(UnityEngine.Random.Range(4,8), startTime, totEnemiesNumb, UnityEngine.Random.Range(2,4), 0, 0, 0));

					} else {
						StartCoroutine(CreateEnemy(UnityEngine.Random.Range(0,4), startTime, totEnemiesNumb, UnityEngine.Random.Range(2,4), 0, 0, 0));

					}
					totEnemiesNumb += 1;
				}
				enemiesNumb += maxEnemies;
				
				phase = 0;
				// distReached is not cleared here, so stage 4 is reached without a distance check.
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
				// enemyType matches the stage number (0 to 3), so each top-up repeats the mix of
				// its stage's wave.
				switch (enemyType){	
					case 0:
					// 10
						StartCoroutine(CreateEnemy(10, startTime, totEnemiesNumb, UnityEngine.Random.Range(1,3), 0, 0, 0));
						totEnemiesNumb+=1;
					break;
					case 1:
					// 4-7
						if (UnityEngine.Random.Range(0,2)==0){ // prob cars or jags
							StartCoroutine(CreateEnemy(UnityEngine.Random.Range(4,8), startTime, totEnemiesNumb, UnityEngine.Random.Range(2,4), 0, 0, 0));
						} else {
							StartCoroutine(CreateEnemy(UnityEngine.Random.Range(4,8), startTime, totEnemiesNumb, 1, 0, 0, 0));

						}
						totEnemiesNumb+=1;
					break;
					case 2:
					// 0-7
						StartCoroutine(CreateEnemy(UnityEngine.Random.Range(0,8), startTime, totEnemiesNumb, UnityEngine.Random.Range(2,4), 0, 0, 0));
						totEnemiesNumb+=1;
					break;
					case 3:
					// 0-7
						if (UnityEngine.Random.Range(0,2)==0){ // prob cars or jags
							StartCoroutine(CreateEnemy(UnityEngine.Random.Range(4,8), startTime, totEnemiesNumb, UnityEngine.Random.Range(2,4), 0, 0, 0));
						} else {
							StartCoroutine(CreateEnemy(UnityEngine.Random.Range(0,4), startTime, totEnemiesNumb, UnityEngine.Random.Range(2,4), 0, 0, 0));

						}
						totEnemiesNumb+=1;
					break;
				}
				// Each wave allows phaseFinal top-ups (4, 3, 5 and 7 by stage), and every top-up
				// closes the distance gate.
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
	/// Checks every 2 seconds whether x is below the start minus deltaDist; a start of 200 with
	/// deltaDist 45 needs x under 155.
	/// </summary>
	IEnumerator CheckDist(){
		startPos = player.position.x;
		arrow.SetActive(true);

		while(true){
			yield return new WaitForSeconds(2f);
			if (player.position.x < startPos - deltaDist){ 
				distReached = true;
				// With the gate open and no enemies counted, this call spawns the next stage's
				// first wave.
				ManageEnemies();
				Invoke("DesetArrow", 2f); 
				// Stops via the stored enumerator, ending the polling loop after the call above.
				StopCoroutine(distcheck);
			}
		}
	}

	void DesetArrow(){
		arrow.SetActive(false);
	}

}
