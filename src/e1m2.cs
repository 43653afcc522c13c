/*
 * Runs a short level of two spawning stages, followed by a completion case. ManageEnemies spawns a
 * stage's batch when enemiesNumb is zero or less and distReached is true, then adds one enemy per
 * call until phase reaches phaseFinal. CheckDist makes the player walk deltaDist toward lower x
 * before the next stage is released. finalStage is 2, so once stage 1 is done and every enemy is
 * gone the level completes.
 */
using UnityEngine;
using System;
using System.Collections;

public class e1m2 : LEVELCNTRL{

    private float startPos;
    bool distReached = true;
    float deltaDist = 50f;
    IEnumerator distcheck;

    public override void Start(){
        
        // Set ahead of base.Start() so base.Start sees it; the later fields override whatever
        // base.Start assigns.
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
        maxSpawnDistanceSqr = 50*50;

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

        LEVELCNTRL.moneyProb = 6;
        LEVELCNTRL.moneyAmount = 10;
        
        finalStage = 2;
        stage = 0;
        // With distReached true and no enemies counted, this first call queues stage 0 before the
        // road and spawn settings below.
        ManageEnemies();

        rm.GetComponent<RoadManager>().enabled = true;

        SpawnCar.minSpawnTime = 2f;
        SpawnCar.maxSpawnTime = 12f;

        SuitableSpawnTester.maxDist = 3600f;
        SuitableSpawnTester.minDist = 600f;
        SuitableSpawnTester.allowBothSides = true;
        SuitableSpawnTester.backDist = 1f;

        // Runs after stage 0 set deltaDist to 40, so the walk uses this integer from 25 to 39.
        deltaDist = UnityEngine.Random.Range (25, 40);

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
                //level 1.2 starts here
                if (wave == 0) {
                    maxEnemies = 3;

                    maxEnemyTypes = 2;

                    phaseFinal = 5;
                    finalStage = 2;

                    speedMin = 2.5f;
                    speedMax = 2.9f;
                    panicSpeedMin = 0f;
                    panicSpeedMax = 0f;

                    waveFinal = 0;

                    enemyType = 0;
                    startTime = 4f;
                    deltaDist = 40f;
                }

                // startTime is not reset to 1 before the loop, so the three delays are 4+incr,
                // 4+2*incr and 4+3*incr.
                StartCoroutine (GetSuitableLocs (startTime));



                for (int i = 0; i < maxEnemies; i++) {

                    startTime += incr;
                    StartCoroutine (CreateEnemy (UnityEngine.Random.Range (0, 4), startTime, totEnemiesNumb, 1, 0f, 0f, 0));
                    totEnemiesNumb++;

                }

                enemiesNumb += maxEnemies;
                phase = 0;

                // distReached is not cleared when stage 0 ends, but each of its 5 single spawns
                // clears it, so stage 1 still waits for CheckDist.
                if (wave == waveFinal) {
                    wave = 0;
                    stage++;
                } else {
                    wave++;
                }

                break;

            case 1:
                startTime = 0.5f;
                //level 2.1 starts here
                if (wave == 0) {
                    maxEnemies = 3;
                    speedMin = 2.5f;
                    speedMax = 3.1f;

                    phaseFinal = 4;

                    maxEnemyTypes = 6; //cow

                    // waveFinal 2 gives three waves of three enemies, each wave after the first
                    // released by its own CheckDist walk.
                    waveFinal = 2;

                    enemyType = 1;

                    startTime = 0f;
                }

                StartCoroutine (GetSuitableLocs (startTime));



                for (int i = 0; i < maxEnemies; i++) {

                    startTime += incr;
                    StartCoroutine (CreateEnemy (UnityEngine.Random.Range (0, 5), startTime, totEnemiesNumb, 1, 0f, 0f, 0));
                    totEnemiesNumb++;

                }

                enemiesNumb += maxEnemies;

                phase = 0;

                // After wave 2, stage becomes 2, equal to finalStage, so the else branch completes
                // the level once the last single spawn is gone.
                if (wave == waveFinal) {
                    wave = 0;
                    stage++;
                    distReached = false;
                } else {
                    wave++;
                }

                break;

            case 2:
                this.waveTxt.text = "Level Completed";
                waveObj.SetActive(true);
                this.SetLevelCompleted();

                break;

            }

        } else {

            // Each call here adds one enemy until phase equals phaseFinal; phase restarts at 0
            // after every batch.
            if(phase != phaseFinal){

                GetSuitableLocs();



                switch(enemyType){


                    case 0:
                    // Single spawns for enemyType 0 use a delay of 0 rather than startTime.
                    StartCoroutine(CreateEnemy(UnityEngine.Random.Range(0, 4), 0f, totEnemiesNumb, 1, 0f, 0f, 0));
                    totEnemiesNumb++;
                    break;

                case 1:
                    // Range(0, 5) gives index 0 to 4, one more than stage 0's Range(0, 4).
                    StartCoroutine(CreateEnemy(UnityEngine.Random.Range(0, 5), startTime, totEnemiesNumb, 1, 0f, 0f, 0));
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

            if(player.position.x < startPos - deltaDist){
                distReached = true;
                this.ManageEnemies();
                // Hides the arrow 3 seconds after the next stage is released.
                Invoke("DesetArrow", 3f);
                StopCoroutine(distcheck);
            }

        }
    }

    void DesetArrow(){
        arrow.SetActive(false);
    }
}
