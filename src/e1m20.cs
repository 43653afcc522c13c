/*
 * Controls a level of four enemy stages, with the walk rule between stages. ManageEnemies spawns a
 * batch when enemiesNumb is zero or less and distReached is true. Later calls add one enemy each
 * until phase reaches phaseFinal, then either end the level or start CheckDist. CheckDist sets
 * distReached and calls ManageEnemies again once the player has moved deltaDist toward lower x.
 * Stage 3 has a phaseFinal of 0, so it spawns its single enemy with no follow-ups and ends through
 * switch case 4.
 */
using UnityEngine;
using System;
using System.Collections;

public class e1m20 : LEVELCNTRL{

    private float startPos;
    bool distReached = true;
    float deltaDist = 50f;
    IEnumerator distcheck;

    public override void Start(){
        
        // Assigned before base.Start() so base.Start sees it; the fields below override whatever
        // base.Start sets.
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

        LEVELCNTRL.moneyProb = 8;
        LEVELCNTRL.moneyAmount = 150;
        
        // Replaces the 99 above. It must match the completing switch case, since the else branch
        // tests stage against finalStage.
        finalStage = 4;
        stage = 0;
        // distReached starts true, so with no enemies counted this call queues stage 0, wave 0.
        ManageEnemies();


        rm.GetComponent<RoadManager>().enabled = true;

        SpawnCar.minSpawnTime = 2f;
        SpawnCar.maxSpawnTime = 12f;

        SuitableSpawnTester.maxDist = 3600f;
        SuitableSpawnTester.minDist = 600f;
        SuitableSpawnTester.allowBothSides = true;
        SuitableSpawnTester.backDist = 1f;

        // Applied after stage 0 set 40, so the walk distance is an integer from 35 to 59.
        deltaDist = UnityEngine.Random.Range (35, 60);
    }

    protected override void ActivateRM(){
        base.ActivateRM();
        rm.GetComponent<RoadManager>().enabled = true;
    }

    protected override void ManageEnemies(){

        if (enemiesNumb <= 0 && distReached == true) {

            switch (stage) {

            case 0:
                startTime = 4f;
                //level 3.4 starts here
                if (wave == 0) {
                    maxEnemies = 5;

                    maxEnemyTypes = 2; //bull police

                    phaseFinal = 10;
                    finalStage = 4;

                    speedMin = 2.7f;
                    speedMax = 3.5f;
                    panicSpeedMin = 0f;
                    panicSpeedMax = 0f;

                    // waveFinal 1 means two waves. Wave 0 only bumps wave, and its 10 single
                    // spawns clear distReached. Wave 1 comes after a CheckDist walk and then moves
                    // to stage 1.
                    waveFinal = 1;

                    enemyType = 0;
                    startTime = 4f;
                    deltaDist = 40f;
                }

                StartCoroutine (GetSuitableLocs (startTime));

                startTime = 1f;

                for (int i = 0; i < maxEnemies; i++) {

                    startTime += incr;

                    // Range(4, 8) gives indices 4 to 7 and Range(2, 5) gives 2 to 4.
                    StartCoroutine (CreateEnemy (UnityEngine.Random.Range(4, 8), startTime, totEnemiesNumb, UnityEngine.Random.Range (2, 5), 0f, 0f, 0));
                    totEnemiesNumb++;

                }

                enemiesNumb += maxEnemies;
                // Reset so the stage 0 single spawns use a delay of 1.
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
                //level 1.0 starts here
                if (wave == 0) {
                    maxEnemies = 5;
                    speedMin = 3.4f;
                    speedMax = 3.5f;

                    phaseFinal = 10;

                    maxEnemyTypes = 6; //bull orange

                    waveFinal = 0;
                    enemyType = 1;

                    startTime = 0f;
                }

                StartCoroutine (GetSuitableLocs (startTime));

                for (int i = 0; i < maxEnemies; i++) {

                    startTime += incr;
                    StartCoroutine (CreateEnemy (UnityEngine.Random.Range (4, 8), startTime, totEnemiesNumb, UnityEngine.Random.Range (2, 5), 0f, 0f, 0)); //bull orange1-3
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

            case 2:
                startTime = 0.5f;
                //level 1.3 starts here
                if (wave == 0) {
                    maxEnemies = 4;
                    speedMin = 3f;
                    speedMax = 3.5f;

                    phaseFinal = 15;

                    maxEnemyTypes = 6; //cat

                    waveFinal = 0;
                    enemyType = 2;

                    startTime = 0f;
                }

                StartCoroutine (GetSuitableLocs (startTime));

                for (int i = 0; i < maxEnemies; i++) {

                    startTime += incr;

                    // Range(0, 2) > 0 holds half the time, choosing index 0-3; otherwise index 8
                    // or 9. Both use 2 or 3.
                    if (UnityEngine.Random.Range(0, 2) > 0){
                        StartCoroutine (CreateEnemy (UnityEngine.Random.Range (0, 4), startTime, totEnemiesNumb, UnityEngine.Random.Range (2, 4), 0f, 0f, 0)); //dog white
                    }else{
                        StartCoroutine (CreateEnemy (UnityEngine.Random.Range(8, 10), startTime, totEnemiesNumb, UnityEngine.Random.Range (2, 4), 0f, 0f, 0)); //dog brown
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
                //level 1.4 starts here
                if (wave == 0) {
                    maxEnemies = 1;
                    speedMin = 3f;
                    speedMax = 3.2f;

                    // phaseFinal 0 means the batch sets phase to 0, already equal to phaseFinal,
                    // so no single spawns follow this one enemy.
                    phaseFinal = 0;

                    maxEnemyTypes = 6; //chicken

                    waveFinal = 0;
                    enemyType = 3;

                    startTime = 0f;
                }

                StartCoroutine (GetSuitableLocs (startTime));

                for (int i = 0; i < maxEnemies; i++) {

                    startTime += incr;

                    StartCoroutine (CreateEnemy (12, startTime, totEnemiesNumb, 2, 0f, 0f, 0));
                    
                    totEnemiesNumb++;
                }

                enemiesNumb += maxEnemies;
                phase = 0;

                // distReached stays true from the CheckDist that released this stage. stage
                // becomes 4, so the next call with no enemies left takes the batch branch into
                // case 4.
                if (wave == waveFinal) {
                    wave = 0;
                    stage++;
                } else {
                    wave++;
                }

                break;

            // Reached for this level after stage 3. While its one enemy lives, calls fall to the
            // else branch and do nothing, because phase equals phaseFinal and enemiesNumb is still
            // above zero.
            case 4:
                this.waveTxt.text = "Level Completed";
                waveObj.SetActive(true);
                this.SetLevelCompleted();

                break;

            }

        } else {

            // Each call adds one enemy of enemyType and clears distReached, until phase equals
            // phaseFinal.
            if(phase != phaseFinal){

                GetSuitableLocs();



                switch(enemyType){

                    case 0:
                    StartCoroutine(CreateEnemy(UnityEngine.Random.Range(4, 8), startTime, totEnemiesNumb, UnityEngine.Random.Range(2, 5), 0f, 0f, 0)); 
                    totEnemiesNumb++;
                    break;

                    case 1:
                    StartCoroutine(CreateEnemy(UnityEngine.Random.Range(4, 8), startTime, totEnemiesNumb, UnityEngine.Random.Range(2, 5), 0f, 0f, 0)); //bull orange1-3
                    totEnemiesNumb++;
                    break;

                    case 2:
                    if (UnityEngine.Random.Range(0, 2) > 0){
                        StartCoroutine (CreateEnemy (UnityEngine.Random.Range (0, 4), startTime, totEnemiesNumb, UnityEngine.Random.Range (2, 4), 0f, 0f, 0));
                    }else{
                        StartCoroutine (CreateEnemy (UnityEngine.Random.Range(8, 10), startTime, totEnemiesNumb, UnityEngine.Random.Range (2, 4), 0f, 0f, 0));
                    }
                    totEnemiesNumb++;
                    break;

                    case 3:
                    //chicken
                    StartCoroutine(CreateEnemy(12, startTime, totEnemiesNumb, 2, 0f, 0f, 0));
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
     
                // No enemies remain and stage is below finalStage, so the next stage waits for the
                // player's walk.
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

            // Example: from x 0 with deltaDist 45 the player must reach below -45, checked every 2
            // seconds.
            if(player.position.x < startPos - deltaDist){
                distReached = true;
                this.ManageEnemies();
                Invoke("DesetArrow", 2f);
                StopCoroutine(distcheck);
            }

        }
    }

    /// <summary>
    /// Invoked by name from CheckDist 2 seconds after the stage is released.
    /// </summary>
    void DesetArrow(){
        arrow.SetActive(false);
    }
}
