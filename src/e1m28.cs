/*
 * Runs a four-stage level in which each ManageEnemies call does one of four things: open a stage's
 * next wave, trickle one extra enemy into the running wave, end the level, or start CheckDist.
 * Start configures the shared settings and opens stage 0. CheckDist reopens spawning once the
 * player has walked toward lower x. Stage settings are applied on a stage's wave 0 and reused by
 * its later waves.
 */
using UnityEngine;
using System.Collections;

public class e1m28 : LEVELCNTRL {
	float startPos;
	IEnumerator distcheck;
	/// <summary>
	/// True at first so Start's ManageEnemies call can open stage 0; afterwards only CheckDist sets
	/// it back to true.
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
		// Later set to 4, the stage whose case ends the level.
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

		// The first wave is scheduled with the values above; the road and car values below are set
		// only after it.
		ManageEnemies ();

		rm.GetComponent<RoadManager> ().enabled = true;
		SpawnCar.minSpawnTime = 2;
		SpawnCar.maxSpawnTime = 12;
		SuitableSpawnTester.maxDist = 3600;
		SuitableSpawnTester.minDist = 600;
		SuitableSpawnTester.allowBothSides = true;
		SuitableSpawnTester.backDist = 1;

		// A whole number from 35 to 59 from the int overload, replacing the 40 set by stage 0.
		deltaDist = Random.Range(35,60);
	}

	protected override void ActivateRM () {
		base.ActivateRM();
		rm.GetComponent<RoadManager> ().enabled = true;
	}

	protected override void ManageEnemies () {
		if (enemiesNumb <= 0 && distReached) {
			switch (stage) {
			case 0: 
				startTime = 5;
				if (wave == 0){					
					maxEnemies = 5;
					maxEnemyTypes = 2;
					phaseFinal = 5;
					finalStage = 4;	

					speedMin = 2.6f;
					speedMax = 3.4f;
					
					panicSpeedMin = 0;
					panicSpeedMax = 0;

					// Waves count from 0 to waveFinal, so stage 0 runs two waves of five.
					waveFinal = 1;

					enemyType = 0;

					startTime = 4;
					deltaDist = 40;
				}
				StartCoroutine(GetSuitableLocs(startTime));
				// Spawn delays restart at 1 and then grow by incr per enemy; the single spawns
				// later also use 1.
				startTime=1;
				for (int i = 0; i < maxEnemies; i++) {
					startTime+=incr;

					// 3 in 4 enemies get a first argument from 0 to 3, the rest 10.
					if (Random.Range (0,4) > 0) {
						StartCoroutine (CreateEnemy (Random.Range(0,4), startTime, totEnemiesNumb, Random.Range (1, 4), 0, 0, 0)); 
					} else {
						StartCoroutine (CreateEnemy (10, startTime, totEnemiesNumb, 2, 0, 0, 0)); 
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
				// On wave 0 this is replaced by 0 below. After the loop startTime holds 3·incr,
				// which the single spawns also use.
				startTime = 0.5f;
				if (wave == 0){	
					maxEnemies = 3;

					speedMin = 3;
					speedMax = 3.7f;
					
					// Allows ten single spawns after each wave here, against five in stages 0 and
					// 2.
					phaseFinal = 10;
					
					maxEnemyTypes = 6;

					waveFinal = 0;

					enemyType = 1;

					startTime=0;
				}		
				StartCoroutine(GetSuitableLocs(startTime));
				for (int i = 0; i < maxEnemies; i++) {
					startTime+=incr;

					StartCoroutine (CreateEnemy (11, startTime, totEnemiesNumb, Random.Range (1, 4), 0, 0, 0)); 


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
					
					waveFinal = 0;
					
					enemyType = 2;
					
					startTime=0;
				}		
				StartCoroutine(GetSuitableLocs(startTime));
				for (int i = 0; i < maxEnemies; i++) {
					startTime+=incr;
					
					StartCoroutine (CreateEnemy (11, startTime, totEnemiesNumb, Random.Range (1, 4), 0, 0, 0)); 
					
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
					
					// Up to fifteen single spawns may follow each stage 3 wave.
					phaseFinal = 15;
					
					maxEnemyTypes = 6;
					
					waveFinal = 1;

					enemyType = 3;
					
					startTime=0;
				}		
				StartCoroutine(GetSuitableLocs(startTime));
				for (int i = 0; i < maxEnemies; i++) {
					startTime+=incr;

					StartCoroutine (CreateEnemy (Random.Range(4,8), startTime, totEnemiesNumb, Random.Range (1, 4), 0, 0, 0)); 

					totEnemiesNumb++;		
				}
				enemiesNumb += maxEnemies;
				
				phase = 0;
				
				// Advancing from stage 3 leaves distReached unchanged; stage becomes 4, the
				// finalStage checked below.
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
			

			// Also reached with zero enemies while distReached is false, as after a stage change.
			// Spawning continues until phase equals phaseFinal.
			if (phase != phaseFinal) {
				GetSuitableLocs ();

				switch (enemyType) {
				case 0:	
					if (Random.Range (0,4) > 0) {
						StartCoroutine (CreateEnemy (Random.Range(0,4), startTime, totEnemiesNumb, Random.Range (1, 4), 0, 0, 0)); 
					} else {
						StartCoroutine (CreateEnemy (10, startTime, totEnemiesNumb, 2, 0, 0, 0)); 
					}

					totEnemiesNumb++;						
					break;
					
				case 1: 
					StartCoroutine (CreateEnemy (11, startTime, totEnemiesNumb, Random.Range (1, 4), 0, 0, 0)); 
					totEnemiesNumb++;	
					break;

				case 2:
					StartCoroutine (CreateEnemy (11, startTime, totEnemiesNumb, Random.Range (1, 4), 0, 0, 0)); 

					totEnemiesNumb++;
					break;
				

				case 3:
					StartCoroutine (CreateEnemy (Random.Range(4,8), startTime, totEnemiesNumb, Random.Range (1, 4), 0, 0, 0)); 
					totEnemiesNumb++;	
					break;
					
				}

				// Set on each single spawn, so the next wave always waits for the walk check.
				distReached = false;
				enemiesNumb++;
				phase++;
			} else {
				// With no enemies and no single spawns left, the level finishes on stage 4;
				// otherwise the walk check starts.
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
	/// distcheck holds this enumerator so the routine can stop itself after reopening spawning via
	/// ManageEnemies.
	/// </summary>
	IEnumerator CheckDist () {
		startPos = player.position.x;
		
		arrow.SetActive(true);
		
		while (true) {
			yield return new WaitForSeconds (2);
			
			// Only movement toward lower x counts: with startPos 100 and deltaDist 40, the player
			// must pass below 60.
			if (player.position.x < startPos-deltaDist) {
				distReached = true;
				ManageEnemies();
				Invoke("DesetArrow",2);
				StopCoroutine(distcheck);
			}
			
		}
	}
	
	/// <summary>
	/// Invoked by name 2 seconds after the walk check succeeds.
	/// </summary>
	void DesetArrow () {
		arrow.SetActive (false);
	}
}
