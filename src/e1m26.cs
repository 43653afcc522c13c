/*
 * Controls a level made of enemy stages separated by a required walk. Start applies spawn, AI and
 * road settings and calls ManageEnemies to queue stage 0. Each later call spawns a group, adds one
 * enemy while phase is below phaseFinal, completes the level, or starts CheckDist. CheckDist polls
 * the player's x position and, after a move of deltaDist toward lower x, sets distReached and
 * calls ManageEnemies. The progress counters stage, wave and phase, the live count enemiesNumb and
 * the flag distReached are shared by these methods.
 */
using UnityEngine;
using System.Collections;

public class e1m26:LEVELCNTRL {

    /// <summary>
    /// Player x when the current CheckDist started.
    /// </summary>
    float startPos;
    /// <summary>
    /// Kept so CheckDist can stop its own run with StopCoroutine.
    /// </summary>
    IEnumerator distcheck;

    /// <summary>
    /// Initially true so Start's call can spawn the first group without a walk. It is cleared by
    /// single spawns and by the last wave of stages 0–2.
    /// </summary>
    bool distReached=true;
    float deltaDist = 50f;


    // Use this for initialization
    public override void Start () {

        // Assigned before base.Start() so it is set during that call. The assignments after it
        // override any values base.Start() sets.
        killsTarget = 5;

	base.Start();

        ammoProb = 10;

                // Stage 0 wave 0 in the ManageEnemies call below overwrites maxEnemies,
                // phaseFinal, waveFinal, finalStage and the speeds.
                stage = 0;
                wave = 0;
                phaseFinal = 5;
                finalStage = 99;
                maxEnemies = 1;
                waveFinal = 2;

                speedAdj = true;

                maxEscapes = 0;

        healthMultiplier = 1f;

                minSpawnDistanceSqr = 400;
                // Products give 3600 and 10000.
                maxSpawnDistanceSqr = 900 * 4;

                minGroupSpawnDistSqr = 900 * 4;
                maxGroupSpawnDistSqr = 1000 * 10;

                speedMin = 1f;
                speedMax = 1f;
                panicSpeedMin = 1f;
                panicSpeedMax = 1f;

        minIdle = 1f;
        // Evaluates to 0.
        maxIdle = 1f - 1f;

                sightRangeMin = 99999;
                sightRangeMax = 999999;

                escapeProb = 999999;
                fightProb = 1;
                huntProb = 1;
                
                retaliationRad = 900;


        moneyProb = 9;
        moneyAmount = 150;
        
        finalStage = 4;
        stage = 0;
        // Stage 0 wave 0 sets deltaDist to 40 here, and the Random.Range at the end of Start
        // then replaces it.
        ManageEnemies();
        

        rm.GetComponent<RoadManager>().enabled = true;
        SpawnCar.minSpawnTime = 2;
        SpawnCar.maxSpawnTime = 12;
        // Static fields, shared by every user of SuitableSpawnTester and SpawnCar.
        SuitableSpawnTester.maxDist = 900 * 4;
        SuitableSpawnTester.minDist = 600;
                SuitableSpawnTester.allowBothSides = true;
                SuitableSpawnTester.backDist = 1f;
        // Integer overload, so the result runs from 35 to 59.
        deltaDist = Random.Range(35,60);
}

    protected override void ActivateRM()
    {
        base.ActivateRM();

      // Enables RoadManager again after the base version has run.
      rm.GetComponent<RoadManager>().enabled = true;
    }


    /// <summary>
    /// Tested in order: a group for the current stage, a single enemy while phase is below
    /// phaseFinal, completion at finalStage, then a CheckDist walk, with the last two only when no
    /// enemies remain.
    /// </summary>
    protected override void ManageEnemies() {

        if (enemiesNumb<=0 && distReached) {

            switch (stage) {

                case 0:

                        startTime = 4;

                        if (wave == 0) {
                            maxEnemies = 4;
                            maxEnemyTypes = 2;
                            phaseFinal = 10;
                            // Sets finalStage to 6 while the switch ends at case 4. Once stage
                            // reaches 4, the stage==finalStage check below does not match, and the
                            // level finishes through case 4 after a CheckDist walk.
                            finalStage = 6;
                            speedMin = 2.7f;
                            speedMax = 3.8f;
                            panicSpeedMin = 0f;
                            panicSpeedMax = 0f;
                            // Two waves in stage 0, each with up to ten single spawns.
                            waveFinal = 1;
                            enemyType = 0;

                            startTime = 4;

                            deltaDist = 40;

                        }


                        StartCoroutine(GetSuitableLocs(startTime));

                        //gen

                        startTime = 1;
                        

                        // Each enemy's startTime is incr above the one before: from 1, four
                        // enemies get 1+incr up to 1+4·incr.
                        for (int i=0; i < maxEnemies; i++) {

                            startTime += incr;

                            // Type from 0 to 12 and fourth argument from 1 to 3, since integer
                            // Random.Range excludes its upper bound.
                            StartCoroutine(CreateEnemy(Random.Range(0, 13), startTime, totEnemiesNumb, Random.Range(1, 4), 0f, 0f, 0));
                            totEnemiesNumb++;

                        }

                        // The whole group is counted immediately, before its CreateEnemy
                        // coroutines have finished.
                        enemiesNumb += maxEnemies;

                        // Single spawns in stage 0 use this startTime.
                        startTime = 1f;
                        

                        phase = 0;

                        if (wave==waveFinal) {
                            wave = 0;
                            stage++;
                            // The next stage's first group now waits for CheckDist, while a wave++
                            // keeps distReached as it was.
                            distReached = false;
                        }
                        else {
                            wave++;
                        }


                        break;

                case 1:

                    startTime = .5f;

                    // Settings apply on wave 0; for wave 1, startTime stays 0.5 instead of 0.
                    if (wave == 0) {
                            maxEnemies = 4;
                            speedMin = 3f;
                            speedMax = 3.7f;
                            phaseFinal = 6;
                            maxEnemyTypes = 6;
                            waveFinal = 1;
                            enemyType = 1;
                            startTime = 0;
                        }

                        StartCoroutine(GetSuitableLocs(startTime));

                        //gen

                        
                        

                        for (int i = 0; i < maxEnemies; i++)
                        {

                            // Not reset after the loop, so single spawns reuse the last value,
                            // such as 4·incr after wave 0.
                            startTime += incr;

                            StartCoroutine(CreateEnemy(Random.Range(0, 13), startTime, totEnemiesNumb, Random.Range(1, 4), 0f, 0f, 0));
                            totEnemiesNumb++;

                        }

                        enemiesNumb += maxEnemies;




                        phase = 0;

                        if (wave == waveFinal)
                        {
                            wave = 0;
                            stage++;
                            distReached = false;
                        }
                        else
                        {
                            wave++;
                        }


                        break;

                case 2:

                    startTime = .5f;

                    if (wave == 0)
                    {
                        maxEnemies = 4;
                        speedMin = 2.7f;
                        speedMax = 3.5f;
                        phaseFinal = 6;
                        maxEnemyTypes = 6;
                        waveFinal = 1;
                        enemyType = 2;
                        startTime = 0;
                    }

                        StartCoroutine(GetSuitableLocs(startTime));

                        //gen
                        

                        for (int i = 0; i < maxEnemies; i++)
                        {

                            startTime += incr;

                            StartCoroutine(CreateEnemy(Random.Range(0, 13), startTime, totEnemiesNumb, Random.Range(1, 4), 0f, 0f, 0));
                            totEnemiesNumb++;

                        }

                        enemiesNumb += maxEnemies;




                        phase = 0;

                        if (wave == waveFinal)
                        {
                            wave = 0;
                            stage++;
                            distReached = false;
                        }
                        else
                        {
                            wave++;
                        }


                        break;

                case 3:

                    startTime = .5f;

                    if (wave == 0)
                    {
                        maxEnemies = 5;

                        speedMin = 3f;
                        speedMax = 3.8f;
                        phaseFinal = 10;

                        maxEnemyTypes = 6;


                        // A single wave of five enemies with types from 0 to 3.
                        waveFinal = 0;
                        enemyType = 3;

                        startTime = 0;

                    }

                        StartCoroutine(GetSuitableLocs(startTime));

                        //gen

                        for (int i = 0; i < maxEnemies; i++)
                        {

                            startTime += incr;

                            StartCoroutine(CreateEnemy(Random.Range(0, 4), startTime, totEnemiesNumb, Random.Range(1, 4), 0f, 0f, 0));
                            totEnemiesNumb++;

                        }

                        enemiesNumb += maxEnemies;

                        phase = 0;

                        if (wave == waveFinal)
                        {
                            wave = 0;

                        // Advances to 4 without clearing distReached.
                        stage++;


                        }
                        else
                        {
                            wave++;
                        }



                        break;

                case 4:

                    // The level ends here, since the finalStage check cannot match stage 4 at this
                    // point.
                    waveTxt.text = "Level Completed";
                    waveObj.SetActive(true);
                    SetLevelCompleted();

                        break;

            }

        }

        else

            if (phase != phaseFinal)
        {

            //spawn 1 char
                        
                        GetSuitableLocs();

                        // Cases 0 to 2 draw the same type range; case 3 repeats stage 3's narrower
                        // range.
                        switch (enemyType)
                        {
                            case 0:
                                StartCoroutine(CreateEnemy(Random.Range(0, 13), startTime, totEnemiesNumb, Random.Range(1, 4), 0f, 0f, 0));
                                totEnemiesNumb++;
                                break;

                            case 1:
                                StartCoroutine(CreateEnemy(Random.Range(0, 13), startTime, totEnemiesNumb, Random.Range(1, 4), 0f, 0f, 0));
                                totEnemiesNumb++;
                                break;

                            case 2:
                                StartCoroutine(CreateEnemy(Random.Range(0, 13), startTime, totEnemiesNumb, Random.Range(1, 4), 0f, 0f, 0));
                                totEnemiesNumb++;
                                break;

                            case 3:
                                StartCoroutine(CreateEnemy(Random.Range(0, 4), startTime, totEnemiesNumb, Random.Range(1, 4), 0f, 0f, 0));
                                totEnemiesNumb++;
                                break;

                        }

                        // Each single spawn requires a new walk once the current enemies are gone.
                        distReached = false;

            enemiesNumb++;
            // When phase equals phaseFinal, this branch stops being taken.
            phase++;

        }
        else if (enemiesNumb <= 0 && stage==finalStage)
        {


            waveTxt.text = "Level Completed";
            waveObj.SetActive(true);
            SetLevelCompleted();
        }
        else if (enemiesNumb<=0)
        {
            distcheck = CheckDist();
            StartCoroutine(distcheck);
        }

    }
    

    /// <summary>
    /// Every 2 seconds, tests whether player x is below startPos minus deltaDist. For example, from
    /// x 100 with deltaDist 50, it passes below 50.
    /// </summary>
    IEnumerator CheckDist() {

        startPos = player.position.x;
        arrow.SetActive(true);

        while (true) {

            yield return new WaitForSeconds(2);

            if (player.position.x < (startPos - deltaDist)) {
                distReached = true;
                // distReached is set first so this call spawns a group rather than a new
                // CheckDist.
                ManageEnemies();
                Invoke("DesetArrow", 2f);
                // Stops the loop; without it, ManageEnemies would run every two seconds.
                StopCoroutine(distcheck);

            }
           
        }

    }

    void DesetArrow() {
        arrow.SetActive(false);
    }


}
