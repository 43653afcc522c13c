/*
 * Drives a level through four stages of enemy batches, each followed by single spawns, and a walk
 * between stages. ManageEnemies spawns a stage's batch when enemiesNumb is zero or less and
 * distReached is true. Otherwise each call adds one enemy until phase reaches phaseFinal, then
 * ends the level or starts CheckDist. CheckDist polls the player's x every two seconds and, after
 * a move of deltaDist toward lower x, sets distReached and calls ManageEnemies for the next batch.
 * Start sets the inherited tuning fields, then calls ManageEnemies once. Stage 0 spawns only
 * indices 8 and 9, and later stages mix index ranges with fixed indices 10 and 11.
 */
using UnityEngine;
using System;
using System.Collections;

public class e1m19 : LEVELCNTRL{

    private float startPos;
    /// <summary>
    /// Starts true so the first call from Start can spawn; single spawns and stage changes clear
    /// it, and only CheckDist sets it again.
    /// </summary>
    bool distReached = true;
    float deltaDist = 50f;
    /// <summary>
    /// Stored so CheckDist can stop its own coroutine through StopCoroutine.
    /// </summary>
    IEnumerator distcheck;

    public override void Start(){
        
        // Set before base.Start(), unlike the other fields, so base.Start sees it; the rest
        // override whatever base.Start assigns.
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

        healthMultiplier = 1f;

        minSpawnDistanceSqr = 20*20;
        maxSpawnDistanceSqr = 60*60;

        minGroupSpawnDistSqr = 60*60;
        maxGroupSpawnDistSqr = 100*100;

        speedMin = 1f;
        speedMax = 1f;
        panicSpeedMin = 1f;
        panicSpeedMax = 1f;

        minIdle = 1f;
        maxIdle = 0f;

        sightRangeMin = 99999;
        sightRangeMax = 999999;

        escapeProb = 999999;
        fightProb = 1;
        huntProb = 1;
        retaliationRad = 30 * 30;

        LEVELCNTRL.moneyProb = 9;
        LEVELCNTRL.moneyAmount = 150;
        
        // Replaces the 99 above. It must equal the switch case that shows "Level Completed",
        // because the else branch of ManageEnemies compares stage against it.
        finalStage = 4;
        stage = 0;
        // distReached starts true, so with no enemies counted this queues stage 0, wave 0, before
        // the road and spawn-tester settings below are applied.
        ManageEnemies();

        rm.GetComponent<RoadManager>().enabled = true;

        SpawnCar.minSpawnTime = 2f;
        SpawnCar.maxSpawnTime = 12f;

        SuitableSpawnTester.maxDist = 3600f;
        SuitableSpawnTester.minDist = 600f;
        SuitableSpawnTester.allowBothSides = true;
        SuitableSpawnTester.backDist = 1f;

        // Runs after ManageEnemies set deltaDist to 40, so the walk distance is this whole number
        // from 35 to 59, the int Range excluding 60.
        deltaDist = UnityEngine.Random.Range (35, 60);
    }

    protected override void ActivateRM(){
        base.ActivateRM();
        rm.GetComponent<RoadManager>().enabled = true;
    }

    protected override void ManageEnemies(){

        // Without both conditions the else branch runs: one extra enemy, level completion, or a
        // CheckDist start.
        if (enemiesNumb <= 0 && distReached == true) {

            switch (stage) {

            case 0:
                startTime = 4f;
                //level 1.7 starts here
                if (wave == 0) {
                    maxEnemies = 5;

                    maxEnemyTypes = 2; //bull police

                    phaseFinal = 5;
                    finalStage = 4;

                    speedMin = 2.7f;
                    speedMax = 3.5f;
                    panicSpeedMin = 0f;
                    panicSpeedMax = 0f;

                    // waveFinal 3 gives four waves in this stage: wave goes 0, 1, 2, 3, each wave
                    // after the first waiting for a CheckDist walk, and wave 3 moves on to stage
                    // 1.
                    waveFinal = 3;

                    enemyType = 0;
                    startTime = 4f;
                    deltaDist = 40f;
                }

                StartCoroutine (GetSuitableLocs (startTime));

                // GetSuitableLocs was handed 4; the batch itself restarts from 1, so its delays
                // are 1+incr, 1+2*incr and so on.
                startTime = 1f;

                for (int i = 0; i < maxEnemies; i++) {

                    startTime += incr;
                        // Range(8, 10) yields 8 or 9 and Range(2, 5) yields 2 to 4.
                        StartCoroutine (CreateEnemy (UnityEngine.Random.Range (8, 10), startTime, totEnemiesNumb, UnityEngine.Random.Range (2, 5), 0f, 0f, 0)); //8, 9: police bull 
                    totEnemiesNumb++;

                }

                enemiesNumb += maxEnemies;
                // Reset so the single spawns of stage 0 in the else branch use a delay of 1.
                startTime = 1f;
                phase = 0;

                if (wave == waveFinal) {
                    wave = 0;
                    stage++;
                    distReached = false;
                } else {
                    wave++;
                }

                break;

            case 1:
                startTime = 0.5f;
                //level 3.5 starts here
                if (wave == 0) {
                    maxEnemies = 5;
                    speedMin = 3f;
                    speedMax = 3.5f;

                    phaseFinal = 3;

                    maxEnemyTypes = 6; //cow white

                    waveFinal = 1;
                    enemyType = 1;

                    startTime = 0f;
                }

                StartCoroutine (GetSuitableLocs (startTime));

                for (int i = 0; i < maxEnemies; i++) {

                    startTime += incr;

                    // Range(0, 4) is 1, 2 or 3 three times in four, giving index 0-3 with a value
                    // of 2 or 3; the remaining quarter gives index 11 with 2.
                    if (UnityEngine.Random.Range(0, 4) > 0){
                        StartCoroutine (CreateEnemy (UnityEngine.Random.Range (0, 4), startTime, totEnemiesNumb, UnityEngine.Random.Range (2, 4), 0f, 0f, 0)); //cow
                    }else{
                        StartCoroutine (CreateEnemy (11, startTime, totEnemiesNumb, 2, 0f, 0f, 0)); //cow white
                    }
                    totEnemiesNumb++;

                }

                // The whole batch is counted at once, though CreateEnemy runs later after its
                // delay.
                enemiesNumb += maxEnemies;

                phase = 0;

                if (wave == waveFinal) {
                    wave = 0;
                    stage++;
                    distReached = false;
                } else {
                    wave++;
                }

                break;

            case 2:
                startTime = 0.5f;
                //level 3.6 starts here
                if (wave == 0) {
                    maxEnemies = 5;
                    speedMin = 3f;
                    speedMax = 3.6f;

                    phaseFinal = 12;

                    maxEnemyTypes = 6; //pig

                    waveFinal = 0;
                    enemyType = 2;

                    startTime = 0f;
                }

                StartCoroutine (GetSuitableLocs (startTime));

                for (int i = 0; i < maxEnemies; i++) {

                    startTime += incr;

                    if (UnityEngine.Random.Range(0, 4) > 0){
                        StartCoroutine (CreateEnemy (UnityEngine.Random.Range (0, 4), startTime, totEnemiesNumb, UnityEngine.Random.Range (2, 4), 0f, 0f, 0)); //cow
                    }else{
                        // The same 3-in-4 split applies here, with index 10 in place of 11.
                        StartCoroutine (CreateEnemy (10, startTime, totEnemiesNumb, 2, 0f, 0f, 0)); //pig orange
                    }
                    totEnemiesNumb++;

                }

                enemiesNumb += maxEnemies;
                phase = 0;

                if (wave == waveFinal) {
                    wave = 0;
                    stage++;
                    distReached = false;
                } else {
                    wave++;
                }

                break;

            case 3:
                startTime = 0.5f;
                //level 3.7 starts here
                if (wave == 0) {
                    maxEnemies = 4;
                    speedMin = 3.6f;
                    speedMax = 3.7f;

                    phaseFinal = 7;

                    maxEnemyTypes = 6; //chicken

                    waveFinal = 0;
                    enemyType = 3;

                    startTime = 0f;
                }

                StartCoroutine (GetSuitableLocs (startTime));

                for (int i = 0; i < maxEnemies; i++) {

                    startTime += incr;

                    if (UnityEngine.Random.Range(0, 4) > 0){
                        StartCoroutine (CreateEnemy (UnityEngine.Random.Range (0, 4), startTime, totEnemiesNumb, UnityEngine.Random.Range (2, 4), 0f, 0f, 0)); //cow
                    }else{
                        StartCoroutine (CreateEnemy (10, startTime, totEnemiesNumb, 2, 0f, 0f, 0)); //pig orange
                    }
                    
                    totEnemiesNumb++;
                }

                enemiesNumb += maxEnemies;
                phase = 0;

                // distReached is left as is: stage becomes 4, equal to finalStage, so after the 7
                // single spawns and once no enemies remain, the else branch ends the level with no
                // walk.
                if (wave == waveFinal) {
                    wave = 0;
                    stage++;
                } else {
                    wave++;
                }

                break;

            case 4:
                this.waveTxt.text = "Level Completed";
                waveObj.SetActive(true);
                this.SetLevelCompleted();

                break;

            }

        } else {

            // phase is 0 after each batch, so this branch adds phaseFinal enemies one per call,
            // for example 12 in stage 2. Each spawn clears distReached so the next stage must wait
            // for CheckDist.
            if(phase != phaseFinal){

                GetSuitableLocs();



                // enemyType was set by the current stage's first wave and picks which mix each
                // single spawn uses.
                switch(enemyType){

                    case 0:
                        StartCoroutine(CreateEnemy(UnityEngine.Random.Range(8, 10), startTime, totEnemiesNumb, UnityEngine.Random.Range(2, 5), 0f, 0f, 0)); //8, 9: police bull 
                        totEnemiesNumb++;
                        break;

                    case 1:
                        //cow
                        if (UnityEngine.Random.Range(0, 4) > 0){
                            StartCoroutine (CreateEnemy (UnityEngine.Random.Range (0, 4), startTime, totEnemiesNumb, UnityEngine.Random.Range (2, 4), 0f, 0f, 0)); //cow
                        }else{
                            StartCoroutine (CreateEnemy (11, startTime, totEnemiesNumb, 2, 0f, 0f, 0)); //cow white
                        }
                        totEnemiesNumb++;
                        break;

                    case 2:
                        //pig
                        if (UnityEngine.Random.Range(0, 4) > 0){
                            StartCoroutine (CreateEnemy (UnityEngine.Random.Range (0, 4), startTime, totEnemiesNumb, UnityEngine.Random.Range (2, 4), 0f, 0f, 0)); //cow
                        }else{
                            StartCoroutine (CreateEnemy (10, startTime, totEnemiesNumb, 2, 0f, 0f, 0)); //pig orange
                        }
                        totEnemiesNumb++;
                        break;

                    case 3:
                        //chicken
                        if (UnityEngine.Random.Range(0, 4) > 0){
                            StartCoroutine (CreateEnemy (UnityEngine.Random.Range (0, 4), startTime, totEnemiesNumb, UnityEngine.Random.Range (2, 4), 0f, 0f, 0)); //cow
                        }else{
                            StartCoroutine (CreateEnemy (10, startTime, totEnemiesNumb, 2, 0f, 0f, 0)); //pig orange
                        }
                        totEnemiesNumb++;
                        break;

                }

                distReached = false;
                enemiesNumb++;
                phase ++;

            }else if(enemiesNumb <= 0 && stage == finalStage){

                this.waveTxt.text = "Level Completed";
                waveObj.SetActive(true);
                this.SetLevelCompleted();

            }else if(enemiesNumb <= 0){
     
                // No enemies remain and stage is below finalStage, so the player must walk before
                // the next batch.
                distcheck = CheckDist();
                StartCoroutine(distcheck);
            }
        }
    }

    IEnumerator CheckDist(){

        startPos = player.position.x;

        arrow.SetActive(true);



        while(true){

            yield return new WaitForSeconds(2f);

            // Example: from x 200 with deltaDist 50 the player must get below 150. The check runs
            // only once every 2 seconds, so the stage can start up to 2 seconds after the mark is
            // crossed.
            if(player.position.x < startPos - deltaDist){
                distReached = true;
                this.ManageEnemies();
                Invoke("DesetArrow", 2f);
                StopCoroutine(distcheck);
            }

        }
    }

    /// <summary>
    /// Invoked by name from CheckDist two seconds after a stage is released.
    /// </summary>
    void DesetArrow(){
        arrow.SetActive(false);
    }
}
