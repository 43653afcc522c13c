/*
 * Drives a four-stage level that alternates enemy waves with walks. Start sets the shared spawn
 * and behaviour values and makes the first ManageEnemies call. ManageEnemies uses stage and wave
 * to open waves, phase to cap the single extra spawns per wave, and enemiesNumb with distReached
 * to decide when to wait. When a wave is spent, CheckDist watches the player's x position and
 * calls ManageEnemies once the player has moved deltaDist toward lower x.
 */
using UnityEngine;
using System.Collections;

public class e1m29 : LEVELCNTRL {
	float startPos;
	IEnumerator distcheck;
	/// <summary>
	/// Stays true until the first single spawn, so Start can open stage 0 directly.
	/// </summary>
	bool distReached = true;
	float deltaDist = 50;

	public override void Start(){
		killsTarget = 5;
		base.Start ();

		ammoProb = 10;

		stage = 0;
		wave = 0;
		phaseFinal = 5;
		finalStage = 99;

		maxEnemies = 1;

		waveFinal = 2;		

		speedAdj = true;

		maxEscapes = 0;

		healthMultiplier = 1;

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

		// This 4, not the 99 above, is what the completion check compares against.
		finalStage = 4;
		base.stage = 0;

		ManageEnemies ();

		rm.GetComponent<RoadManager> ().enabled = true;
		SpawnCar.minSpawnTime = 2;
		SpawnCar.maxSpawnTime = 12;
		SuitableSpawnTester.maxDist = 3600;
		SuitableSpawnTester.minDist = 600;
		SuitableSpawnTester.allowBothSides = true;
		SuitableSpawnTester.backDist = 1;

		// The int overload gives 35 to 59, overriding the 40 assigned in stage 0 during the
		// ManageEnemies call above.
		deltaDist = Random.Range(35,60);
	}

	protected override void ActivateRM () {
		base.ActivateRM();
		rm.GetComponent<RoadManager> ().enabled = true;
	}

	protected override void ManageEnemies () {
		// Both conditions must hold; any other call falls to the single-spawn branch.
		if (enemiesNumb <= 0 && distReached) {
			switch (stage) {
			case 0: 
				startTime = 5;
				if (wave == 0){					
					maxEnemies = 4;
					maxEnemyTypes = 2;
					phaseFinal = 5;
					finalStage = 4;	

					speedMin = 2.6f;
					speedMax = 3.4f;
					
					panicSpeedMin = 0;
					panicSpeedMax = 0;

					// Replaces Start's 2 on the first call, so stage 0 has two waves (0 and 1) of
					// four.
					waveFinal = 1;

					enemyType = 0;

					startTime = 4;
					deltaDist = 40;
				}
				StartCoroutine(GetSuitableLocs(startTime));
				// Delays for this wave start at 1 and add incr per enemy, for example 1+incr up to
				// 1+4·incr for four enemies.
				startTime=1;
				for (int i = 0; i < maxEnemies; i++) {
					startTime+=incr;

					// Random.Range(0,7) > 0 holds 6 times in 7, so most wave enemies get a first
					// argument from 0 to 3 and the rest get 12.
					if (Random.Range (0,7) > 0) {
						StartCoroutine (CreateEnemy (Random.Range(0,4), startTime, totEnemiesNumb, Random.Range (1, 4), 0, 0, 0)); 
					} else {
						StartCoroutine (CreateEnemy (12, startTime, totEnemiesNumb, 2, 0, 0, 0)); 
					}

					totEnemiesNumb++;						
				}
				enemiesNumb += maxEnemies;
				startTime=1;
				phase = 0;
				if (wave == waveFinal) {
					wave = 0;
					stage++;
					distReached = false;
				}
				else {
					wave++;
				}				

				break;
				
				
			case 1: 
				startTime = 0.5f;
				if (wave == 0){	
					maxEnemies = 4;

					speedMin = 3;
					speedMax = 3.7f;
					
					phaseFinal = 10;
					
					maxEnemyTypes = 6;

					waveFinal = 1;

					enemyType = 1;

					startTime=0;
				}		
				StartCoroutine(GetSuitableLocs(startTime));
				for (int i = 0; i < maxEnemies; i++) {
					startTime+=incr;

					// The first argument is any whole number from 0 to 12.
					StartCoroutine (CreateEnemy (Random.Range(0,13), startTime, totEnemiesNumb, Random.Range (1, 4), 0, 0, 0)); 


					totEnemiesNumb++;		
				}
				enemiesNumb += maxEnemies;
				
				phase = 0;
				
				if (wave == waveFinal) {
					wave = 0;
					stage++;
					distReached = false;
				}
				else {
					wave++;
				}				
				break;

			case 2:
				startTime = 0.5f;
				if (wave == 0){	
					maxEnemies = 3;
					
					speedMin = 2.7f;
					speedMax = 3.8f;
					
					phaseFinal = 5;
					
					maxEnemyTypes = 6;
					
					waveFinal = 1;
					
					enemyType = 2;
					
					startTime=0;
				}		
				StartCoroutine(GetSuitableLocs(startTime));
				for (int i = 0; i < maxEnemies; i++) {
					startTime+=incr;
					
					StartCoroutine (CreateEnemy (Random.Range(0,13), startTime, totEnemiesNumb, Random.Range (1, 4), 0, 0, 0)); 
					
					totEnemiesNumb++;		
				}
				enemiesNumb += maxEnemies;
				
				phase = 0;
				
				if (wave == waveFinal) {
					wave = 0;
					stage++;
					distReached = false;
				}
				else {
					wave++;
				}			
				break;
				

			case 3:
				startTime = 0.5f;
				if (wave == 0){	
					maxEnemies = 3;
					
					speedMin = 2.8f;
					speedMax = 3.5f;
					
					phaseFinal = 7;
					
					maxEnemyTypes = 6;
					
					// waveFinal 2 gives stage 3 three waves of three enemies.
					waveFinal = 2;

					enemyType = 3;
					
					startTime=0;
				}		
				StartCoroutine(GetSuitableLocs(startTime));
				for (int i = 0; i < maxEnemies; i++) {
					startTime+=incr;

					// 3 in 4 get 10 with a random value from 1 to 3; the rest get 11 with a fixed
					// 2.
					if (Random.Range (0,4) > 0) {
						StartCoroutine (CreateEnemy (10, startTime, totEnemiesNumb, Random.Range (1, 4), 0, 0, 0)); 
					} else {
						StartCoroutine (CreateEnemy (11, startTime, totEnemiesNumb, 2, 0, 0, 0)); 
					}
					
					totEnemiesNumb++;
				}
				enemiesNumb += maxEnemies;
				
				phase = 0;
				
				if (wave == waveFinal) {
					wave = 0;
					// distReached is not cleared here; stage becomes 4, which matches finalStage
					// in both completion paths.
					stage++;
				}
				else {
					wave++;
				}				

				break;
				
			case 4: //completina livello
				waveTxt.text = "Level Completed";
				waveObj.SetActive(true);
				SetLevelCompleted();
				break;
			}

					
		} else {
			

			// phase was reset to 0 when the wave opened, so up to phaseFinal single enemies follow
			// it, for example seven in stage 3.
			if (phase != phaseFinal) {
				GetSuitableLocs ();

				switch (enemyType) {
				case 0: 
					// Single spawns use Random.Range(0,6), so 12 comes up 1 time in 6 rather than
					// 1 in 7 as in the wave above.
					if (Random.Range (0,6) > 0) {
						StartCoroutine (CreateEnemy (Random.Range(0,4), startTime, totEnemiesNumb, Random.Range (1, 4), 0, 0, 0)); 
					} else {
						StartCoroutine (CreateEnemy (12, startTime, totEnemiesNumb, 2, 0, 0, 0)); 
					}

					totEnemiesNumb++;						
					break;
					
				case 1: 
					StartCoroutine (CreateEnemy (Random.Range(0,13), startTime, totEnemiesNumb, Random.Range (1, 4), 0, 0, 0)); 
					totEnemiesNumb++;	
					break;

				case 2:
					StartCoroutine (CreateEnemy (Random.Range(0,13), startTime, totEnemiesNumb, Random.Range (1, 4), 0, 0, 0)); 
					totEnemiesNumb++;
					break;
				

				case 3:
					if (Random.Range (0,4) > 0) {
						StartCoroutine (CreateEnemy (10, startTime, totEnemiesNumb, Random.Range (1, 4), 0, 0, 0)); 
					} else {
						StartCoroutine (CreateEnemy (11, startTime, totEnemiesNumb, 2, 0, 0, 0)); 
					}
					
					totEnemiesNumb++;	
					break;
					
				}

				// Clearing this after each single spawn makes every following wave wait for
				// CheckDist.
				distReached = false;
				enemiesNumb++;
				phase++;
			} else {
				// Reached only after the single spawns are used up; with zero enemies left, the
				// level either ends or the walk check begins.
				if (enemiesNumb <= 0 && stage == finalStage) {
					waveTxt.text = "Level Completed";
					waveObj.SetActive (true);
					SetLevelCompleted ();
				} else if (enemiesNumb <= 0){
					distcheck = CheckDist ();
					StartCoroutine(distcheck);
				}
			}

		}
	}

	/// <summary>
	/// The x at entry is the reference point. Every 2 seconds the player's position is compared
	/// with it, and on success spawning resumes, the arrow hides 2 seconds later, and the routine
	/// stops through distcheck.
	/// </summary>
	IEnumerator CheckDist () {
		startPos = player.position.x;
		
		arrow.SetActive(true);
		
		while (true) {
			yield return new WaitForSeconds (2);
			
			if (player.position.x < startPos-deltaDist) {
				distReached = true;
				ManageEnemies();
				Invoke("DesetArrow",2);
				StopCoroutine(distcheck);
			}
			
		}
	}
	
	/// <summary>
	/// Called by name through Invoke from CheckDist.
	/// </summary>
	void DesetArrow () {
		arrow.SetActive (false);
	}
}
