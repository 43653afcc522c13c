/*
 * Scripts a four-stage level on top of the base level controller. Start tunes the spawn and
 * behaviour settings and makes the first ManageEnemies call. Each later call opens the next wave,
 * adds one enemy to the running wave, finishes the level, or starts CheckDist. CheckDist waits for
 * the player to move toward lower x and then calls ManageEnemies again, so waves alternate with
 * walking. The methods share stage, wave, phase, enemiesNumb and distReached.
 */
using UnityEngine;
using System.Collections;

public class e1m27 : LEVELCNTRL {
	float startPos;
	IEnumerator distcheck;
	/// <summary>
	/// Starts true so the first ManageEnemies call from Start can open stage 0 at once.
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
		// Replaced by 4 further down, before ManageEnemies first runs.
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

		// Int overload, so this is a whole number from 35 to 59. It replaces the 40 that stage 0
		// set during the ManageEnemies call above.
		deltaDist = Random.Range(35,60);
	}

	protected override void ActivateRM () {
		base.ActivateRM();
		rm.GetComponent<RoadManager> ().enabled = true;
	}

	protected override void ManageEnemies () {
		// A new wave opens only when no enemies are counted and the walk check has passed.
		if (enemiesNumb <= 0 && distReached) {
			switch (stage) {
			case 0: 
				startTime = 5;
				// Stage settings apply only on wave 0, and later waves reuse them. waveFinal
				// becomes 0 here, replacing Start's 2 before the check below, so stage 0 has one
				// wave.
				if (wave == 0){					
					maxEnemies = 2;
					maxEnemyTypes = 2;
					phaseFinal = 5;
					finalStage = 4;	

					speedMin = 2.6f;
					speedMax = 3.4f;
					
					panicSpeedMin = 0;
					panicSpeedMax = 0;

					waveFinal = 0;

					enemyType = 0;

					startTime = 4;
					deltaDist = 40;
				}
				StartCoroutine(GetSuitableLocs(startTime));
				startTime=1;
				// Delays grow by incr per enemy: with maxEnemies 2 they are 1+incr and 1+2·incr.
				for (int i = 0; i < maxEnemies; i++) {
					startTime+=incr;
					StartCoroutine(CreateEnemy(12, startTime, totEnemiesNumb, Random.Range(1,4), 0,0,0));
					totEnemiesNumb++;						
				}
				enemiesNumb += maxEnemies;
				startTime=1;
				phase = 0;
				// Waves run from 0 to waveFinal, so waveFinal 1 gives two waves. Clearing
				// distReached makes the next stage wait for a walk.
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

					// Random.Range(0,4) yields 0 to 3, so 3 in 4 enemies get a first argument from
					// 4 to 7 and the rest get 11.
					if (Random.Range (0,4) > 0) {
						StartCoroutine (CreateEnemy (Random.Range(4,8), startTime, totEnemiesNumb, Random.Range (1, 4), 0, 0, 0)); 
					} else {
						StartCoroutine (CreateEnemy (11, startTime, totEnemiesNumb, 2, 0, 0, 0)); 
					}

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
					maxEnemies = 4;
					
					speedMin = 2.7f;
					speedMax = 3.8f;
					
					phaseFinal = 5;
					
					maxEnemyTypes = 6;
					
					waveFinal = 0;
					
					enemyType = 2;
					
					startTime=0;
				}		
				StartCoroutine(GetSuitableLocs(startTime));
				for (int i = 0; i < maxEnemies; i++) {
					startTime+=incr;
					
					if (Random.Range (0,4) > 0) {
						StartCoroutine (CreateEnemy (Random.Range(4,8), startTime, totEnemiesNumb, Random.Range (1, 4), 0, 0, 0)); 
					} else {
						StartCoroutine (CreateEnemy (11, startTime, totEnemiesNumb, 2, 0, 0, 0)); 
					}
					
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
					maxEnemies = 5;
					
					speedMin = 3;
					speedMax = 3.5f;
					
					phaseFinal = 5;
					
					maxEnemyTypes = 6;
					
					waveFinal = 1;

					enemyType = 3;
					
					startTime=0;
				}		
				StartCoroutine(GetSuitableLocs(startTime));
				for (int i = 0; i < maxEnemies; i++) {
					startTime+=incr;

					StartCoroutine (CreateEnemy (Random.Range(8,12), startTime, totEnemiesNumb, Random.Range (1, 4), 0, 0, 0)); 

					totEnemiesNumb++;		
				}
				enemiesNumb += maxEnemies;
				
				phase = 0;
				
				// distReached is left as is here. stage now equals finalStage, which the case 4
				// branch and the completion check below act on.
				if (wave == waveFinal) {
					wave = 0;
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
			

			// Runs while enemies remain or the walk check is pending. Until phase reaches
			// phaseFinal, each call adds one enemy of the current enemyType.
			if (phase != phaseFinal) {
				GetSuitableLocs ();

				switch (enemyType) {
				case 0:	
					StartCoroutine (CreateEnemy (12, startTime, totEnemiesNumb, Random.Range (1, 4), 0, 0, 0)); 
					totEnemiesNumb++;						
					break;
					
				case 1: 
					if (Random.Range (0,4) > 0) {
						StartCoroutine (CreateEnemy (Random.Range(4,8), startTime, totEnemiesNumb, Random.Range (1, 4), 0, 0, 0)); 
					} else {
						StartCoroutine (CreateEnemy (11, startTime, totEnemiesNumb, 2, 0, 0, 0)); 
					}
					
					totEnemiesNumb++;	
					break;

				case 2:
					if (Random.Range (0,4) > 0) {
						StartCoroutine (CreateEnemy (Random.Range(4,8), startTime, totEnemiesNumb, Random.Range (1, 4), 0, 0, 0)); 
					} else {
						StartCoroutine (CreateEnemy (11, startTime, totEnemiesNumb, 2, 0, 0, 0)); 
					}
					
					totEnemiesNumb++;
					break;
				

				case 3:
					StartCoroutine (CreateEnemy (Random.Range(8,12), startTime, totEnemiesNumb, Random.Range (1, 4), 0, 0, 0)); 
					totEnemiesNumb++;	
					break;
					
				}

				// Cleared after every single spawn, so even the next wave of the same stage waits
				// for CheckDist. With phaseFinal 5, five such spawns fit into one wave.
				distReached = false;
				enemiesNumb++;
				phase++;
			} else {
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
	/// Polls every 2 seconds against the x stored at entry: with startPos 100 and deltaDist 40, x
	/// must drop below 60. It then reopens spawning, hides the arrow 2 seconds later and stops
	/// itself through distcheck.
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

	void DesetArrow () {
		arrow.SetActive (false);
	}
}
