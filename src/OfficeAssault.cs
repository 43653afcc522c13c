/*
 * Runs three single-wave stages, each spawned when no enemies remain: two zombies with sticks,
 * then two with a stick or knife, then one type-3 enemy. When that enemy dies, stage 3 marks the
 * level complete. Start sets the difficulty fields after base.Start and spawns stage 0 at once. A
 * call while enemies are alive adds one enemy of the latest enemyType until phase reaches
 * phaseFinal.
 */
using UnityEngine;

public class OfficeAssault : LEVELCNTRL{
	public override void Start() {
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
		maxEscapes = 0;

		healthMultiplier = 1;

		minSpawnDistanceSqr = 400;
		maxSpawnDistanceSqr = 99999;

		minGroupSpawnDistSqr = 3600;
		maxGroupSpawnDistSqr = 10000;

		speedMin = 1f;
		speedMax = 1f;

		panicSpeedMin = 1f;
		panicSpeedMax = 1f;

		minIdle = 1;
		maxIdle = 0;

		sightRangeMin = 1200;
		sightRangeMax = 1200;

		escapeProb = 999999;
		fightProb = 1;
		huntProb = 1;

		retaliationRad = 900;

		// ShowLevel, invoked from base.Start, replaces this with the Level text about 0.1 seconds
		// later.
		waveTxt.text = "Day " + PlayerPrefs.GetInt("curLevel");
		waveObj.SetActive(true);

		moneyGivers = new int[] {0, 0, 10, 0, 10};

		// Stage 0 spawns at once as long as enemiesNumb starts at zero or below.
		ManageEnemies();
	}

    protected override void ManageEnemies(){
        if (enemiesNumb <= 0){
            switch (stage){

                case 0://  Zombie!
                    // Every call arrives with wave 0, since waveFinal is 0, so this start is
                    // replaced by 0 and the 0.5 second steps give delays of 0.5 and 1.0 seconds.
                    startTime = 1;
					
					if (wave == 0){
		                maxEnemies = 2;
						maxEnemyTypes = 2;
						phaseFinal = 0;
						speedMin = 1.0f;
						speedMax = 1.4f;
						panicSpeedMin = 0.0f;
						panicSpeedMax = 0.0f;
						waveFinal = 0;
						enemyType = 0;
						startTime = 0;
		            }


					StartCoroutine(GetSuitableLocs(startTime));
    					

                    for (int i = 0; i < maxEnemies; i++){
						startTime += incr;
	                    // Integer Random.Range excludes its upper bound, so the type is 0 or 1;
	                    // melee code 1 is a stick.
	                    StartCoroutine(CreateEnemy(Random.Range(0, 2), startTime, totEnemiesNumb,1,0,0,0));
						totEnemiesNumb++;
					}
                    // Counted now, even though the enemies only appear after their delays.
                    enemiesNumb += maxEnemies;
                    phase = 0;

                    // With waveFinal 0 the stage advances right after spawning, so the next time
                    // the count empties the next stage starts.
                    if (wave == waveFinal){
                        wave = 0;
                        stage++;
                    }
                    else
                        wave++;

                    break;
                case 1://Feral Zombies
                    startTime = 0.5f;
					
					if (wave == 0){
                        maxEnemies = 2;
	                    speedMin = 1.0f;
	                    speedMax = 1.4f;

						phaseFinal = 0;
	                    maxEnemyTypes = 6;
	                    waveFinal = 0;
						enemyType = 1;
						startTime = 0;
                    }

                    StartCoroutine(GetSuitableLocs(startTime));

                    for (int i = 0; i < maxEnemies; i++){
						startTime += incr;

	                    // Melee code 1 or 2, that is, a stick or a knife.
	                    StartCoroutine(CreateEnemy(Random.Range(0, 2), startTime, totEnemiesNumb, Random.Range(1,3),0,0,0));
						
						totEnemiesNumb++;
					}

                    enemiesNumb += maxEnemies;
                    phase = 0;

                    if (wave == waveFinal){
                        wave = 0;
                        stage++;
                    }
                    else
                        wave++;
                    break;

                case 2: //fighters
                    startTime = 2;
					if (wave == 0){
                        maxEnemies = 1;
	                    speedMin = 1.5f;
	                    speedMax = 2f;
						// phaseFinal 1 allows one top-up enemy if ManageEnemies is called while
						// this enemy lives.
						phaseFinal = 1;
	                    maxEnemyTypes = 6;
	                    waveFinal = 0;
						enemyType = 2;
						startTime = 0;
                    }

                    StartCoroutine(GetSuitableLocs(startTime));

                    for (int i = 0; i < maxEnemies; i++){
						startTime += incr;
                        
	                    StartCoroutine(CreateEnemy(3, startTime, totEnemiesNumb, 1,0,0,0));
						totEnemiesNumb++;
					}

                    enemiesNumb += maxEnemies;
                    phase = 0;

                    if (wave == waveFinal){
                        wave = 0;
                        stage++;
                    }
                    else
                        wave++;
                    break;


                case 3:
					// Reached when the stage 2 enemy dies.
					waveTxt.text = "Level Completed";
					waveObj.SetActive(true);
					SetLevelCompleted();
                    break;
            }
        }
        else if (phase != phaseFinal && stage < finalStage){
            
            GetSuitableLocs();
            // Stages 0 and 1 set phaseFinal 0, so this top-up adds nothing after them; after stage
            // 2 it can add one type-3 enemy.
            switch (enemyType){
                case 0: StartCoroutine(CreateEnemy(Random.Range(0, 2), 0, totEnemiesNumb, 1,0,0,0)); totEnemiesNumb++;break;
                case 1: StartCoroutine(CreateEnemy(Random.Range(0, 2), 0, totEnemiesNumb, Random.Range(1,3),0,0,0)); totEnemiesNumb++;break;
                case 2: StartCoroutine(CreateEnemy(3, 0, totEnemiesNumb, 1,0,0,0)); totEnemiesNumb++;break;
            }
            enemiesNumb++;
            phase++;
        }
    }



}
