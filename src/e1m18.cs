/*
 * Runs a level as a chain of stages. ManageEnemies spawns each stage's batch, then adds one enemy
 * per later call until phase reaches phaseFinal. Once enemiesNumb drops to zero or below, it
 * either ends the level, when stage equals finalStage, or starts CheckDist. CheckDist waits until
 * the player has moved deltaDist toward lower x, sets distReached and calls ManageEnemies again to
 * release the next batch. Start fills the inherited spawn and behaviour fields and makes the first
 * ManageEnemies call. Stages 0 to 3 use enemyType 0 to 3, and case 4 shows "Level Completed".
 */
using UnityEngine;
using System;
using System.Collections;

public class e1m18 : LEVELCNTRL{

    private float startPos;
    /// <summary>
    /// Gate for the batch branch of ManageEnemies. It starts true so the call from Start can spawn
    /// at once. It is cleared when stages 0 to 2 advance and by every single spawn, and only
    /// CheckDist sets it again.
    /// </summary>
    bool distReached = true;
    float deltaDist = 50f;
    /// <summary>
    /// Handle of the running CheckDist, kept in a field so the coroutine can pass it to
    /// StopCoroutine and end itself.
    /// </summary>
    IEnumerator distcheck;

    public override void Start(){
        
        // Assigned before base.Start() so base.Start sees 5; every field below is assigned
        // afterwards and overrides whatever base.Start leaves in it.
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
        
        finalStage = 4;
        stage = 0;
        // distReached is still true, so if enemiesNumb is zero or less this call takes the batch
        // branch and queues stage 0. It runs before the RoadManager and spawn-tester settings
        // below are assigned.
        ManageEnemies();

        rm.GetComponent<RoadManager>().enabled = true;

        SpawnCar.minSpawnTime = 2f;
        SpawnCar.maxSpawnTime = 12f;

        SuitableSpawnTester.maxDist = 3600f;
        SuitableSpawnTester.minDist = 450f;
        SuitableSpawnTester.allowBothSides = false;
        SuitableSpawnTester.backDist = 1f;

        // ManageEnemies has just set deltaDist to 40 for stage 0, but this line runs afterwards,
        // so the distance actually used is this integer Range result, 35 to 59, since the int
        // overload excludes its max.
        deltaDist = UnityEngine.Random.Range (35, 60);

    }

    protected override void ActivateRM(){
        base.ActivateRM();
        rm.GetComponent<RoadManager>().enabled = true;
    }

    /// <summary>
    /// The batch branch needs enemiesNumb at or below zero and distReached true. Every other call
    /// goes to the else branch, which adds one enemy, ends the level, or starts CheckDist.
    /// </summary>
    protected override void ManageEnemies(){

        if (enemiesNumb <= 0 && distReached == true) {

            switch (stage) {

            case 0:
                startTime = 4f;
                //level 3.6 starts here
                if (wave == 0) {
                    maxEnemies = 5;

                    maxEnemyTypes = 2; //bull

                    phaseFinal = 20;
                    finalStage = 4;

                    speedMin = 2.7f;
                    speedMax = 3.5f;
                    panicSpeedMin = 0f;
                    panicSpeedMax = 0f;

                    waveFinal = 0;

                    enemyType = 0;
                    startTime = 4f;
                    deltaDist = 40f;
                }

                // GetSuitableLocs gets the 4-second value, then startTime restarts at 1 for the
                // batch. With an incr of 0.5, the five enemies would get delays 1.5, 2, 2.5, 3 and
                // 3.5.
                StartCoroutine (GetSuitableLocs (startTime));

                startTime = 1f;
                                
                for (int i = 0; i < maxEnemies; i++) {

                    startTime += incr;
                    // Range(0, 2) returns 0 or 1, so each enemy is a 50/50 pick: index 0-4 with a
                    // Range(2, 5) value of 2-4, or index 8 or 9 with a fixed 3.
                    if (UnityEngine.Random.Range(0, 2) == 0) {
                        StartCoroutine (CreateEnemy (UnityEngine.Random.Range (0, 5), startTime, totEnemiesNumb, UnityEngine.Random.Range (2, 5), 0f, 0f, 0)); //0 - 4 bulls
                    } else {
                        StartCoroutine (CreateEnemy (UnityEngine.Random.Range (8, 10), startTime, totEnemiesNumb, 3, 0f, 0f, 0)); //8, 9: police bull 
                    }
                    totEnemiesNumb++;
 
                }

                enemiesNumb += maxEnemies;
                startTime = 1f;
                phase = 0;

                // waveFinal is 0 here, so this single wave moves straight to stage 1, and clearing
                // distReached makes stage 1 wait for CheckDist.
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
                //level 4.1 starts here
                if (wave == 0) {
                    maxEnemies = 6;
                    speedMin = 3.6f;
                    speedMax = 4f;

                    phaseFinal = 3;

                    maxEnemyTypes = 6; //cow

                    waveFinal = 1;
                    enemyType = 1;

                    startTime = 0f;
                }

                StartCoroutine (GetSuitableLocs (startTime));

                for (int i = 0; i < maxEnemies; i++) {

                    startTime += incr;
                    StartCoroutine (CreateEnemy (UnityEngine.Random.Range (0, 4), startTime, totEnemiesNumb, 3, 0f, 0f, 0)); //cow
                    totEnemiesNumb++;

                }

                enemiesNumb += maxEnemies;

                phase = 0;

                // With waveFinal 1, wave 0 only bumps wave; wave 1 runs after the next CheckDist,
                // reusing the wave-0 settings, and then moves to stage 2.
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
                //level 4.2 starts here
                if (wave == 0) {
                    maxEnemies = 4;
                    speedMin = 3f;
                    speedMax = 3.5f;

                    phaseFinal = 5;

                    maxEnemyTypes = 6; //pig

                    waveFinal = 1;
                    enemyType = 2;

                    startTime = 0f;
                }

                StartCoroutine (GetSuitableLocs (startTime));

                for (int i = 0; i < maxEnemies; i++) {

                    startTime += incr;
                    StartCoroutine (CreateEnemy (UnityEngine.Random.Range (0, 12), startTime, totEnemiesNumb, UnityEngine.Random.Range (1, 4), 0f, 0f, 0)); //0-3 pigs, 4-7 leader pigs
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
                //level 4.3 starts here
                if (wave == 0) {
                    maxEnemies = 4;
                    speedMin = 3.6f;
                    speedMax = 3.5f;

                    phaseFinal = 7;

                    maxEnemyTypes = 6; //chicken

                    waveFinal = 0;
                    enemyType = 3;

                    startTime = 0f;
                }

                StartCoroutine (GetSuitableLocs (startTime));

                for (int i = 0; i < maxEnemies; i++) {

                    startTime += incr;
                    StartCoroutine (CreateEnemy (UnityEngine.Random.Range (0, 12), startTime, totEnemiesNumb, UnityEngine.Random.Range (1, 4), 0f, 0f, 0)); //0-3 chickens, 4-7 leader chickens
                    totEnemiesNumb++;
                }

                enemiesNumb += maxEnemies;
                phase = 0;

                // distReached is not cleared here. stage becomes 4, which equals finalStage, so
                // after the 7 single spawns and once enemiesNumb is zero or less, the else branch
                // completes the level without a walk.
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

            // phase is reset to 0 by every batch. Each call here adds one enemy of enemyType,
            // however many are alive, and also clears distReached so a new batch cannot start
            // before CheckDist runs.
            if(phase != phaseFinal){

                GetSuitableLocs();



                switch(enemyType){

                    case 0:
                        //bull
                        if(UnityEngine.Random.Range(0, 2) == 0){
                            StartCoroutine(CreateEnemy(UnityEngine.Random.Range(0, 5), startTime, totEnemiesNumb, UnityEngine.Random.Range(2, 5), 0f, 0f, 0));
                        }else{
                            StartCoroutine(CreateEnemy(UnityEngine.Random.Range(8, 10), startTime, totEnemiesNumb, 3, 0f, 0f, 0));
                        }
                        totEnemiesNumb++;
                        break;

                    case 1:
                        //cow
                        StartCoroutine(CreateEnemy(UnityEngine.Random.Range(0, 4), startTime, totEnemiesNumb, 3, 0f, 0f, 0));
                        totEnemiesNumb++;
                        break;

                    case 2:
                        //pig
                        StartCoroutine(CreateEnemy(UnityEngine.Random.Range(0, 12), startTime, totEnemiesNumb, UnityEngine.Random.Range(1, 4), 0f, 0f, 0));
                        totEnemiesNumb++;
                        break;

                    case 3:
                        //chicken
                        StartCoroutine(CreateEnemy(UnityEngine.Random.Range(0, 12), startTime, totEnemiesNumb, UnityEngine.Random.Range(1, 4), 0f, 0f, 0));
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
     
                // Every enemy is gone and stage is below finalStage, so the player has to walk
                // before the next batch.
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

            // Example: starting at x 100 with deltaDist 40, the check passes once x is below 60.
            // The ManageEnemies call then takes the batch branch, since enemiesNumb is still zero
            // or less.
            if(player.position.x < startPos - deltaDist){
                distReached = true;
                this.ManageEnemies();
                Invoke("DesetArrow", 2f);
                StopCoroutine(distcheck);
            }

        }
    }

    /// <summary>
    /// Called by name through Invoke in CheckDist, so renaming it silently breaks the arrow hiding.
    /// </summary>
    void DesetArrow(){
        arrow.SetActive(false);
    }
}
