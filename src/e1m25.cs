/*
 * Drives a level through stages of enemy groups, single top-up spawns and walk checks between
 * stages. Start sets spawning, AI and road settings, then calls ManageEnemies to queue the first
 * group. Later calls add a group when no enemies remain and distReached is true, or one enemy
 * while phase is below phaseFinal. Otherwise, with no enemies left, they either finish the level
 * at finalStage or start CheckDist. CheckDist waits until the player has moved deltaDist toward
 * lower x, sets distReached, and calls ManageEnemies back. The counters stage, wave, phase,
 * enemiesNumb and distReached link these calls.
 */
using UnityEngine;
using System.Collections;

public class e1m25:LEVELCNTRL {

    /// <summary>
    /// Player x recorded when the current walk check began.
    /// </summary>
    float startPos;
    /// <summary>
    /// Stored so CheckDist can stop itself with StopCoroutine once the walk is done.
    /// </summary>
    IEnumerator distcheck;

    /// <summary>
    /// True at start so Start's call can spawn the first group. Each single spawn and the last wave
    /// of stages 0–2 clear it, and only CheckDist sets it back.
    /// </summary>
    bool distReached=true;
    /// <summary>
    /// Walk distance toward lower x for CheckDist.
    /// </summary>
    float deltaDist = 50f;


    // Use this for initialization
    public override void Start () {

        // Set before base.Start(), so it is available during that call. The fields assigned after
        // it override any values base.Start() gives them.
        killsTarget = 5;

	base.Start();

        ammoProb = 10;

                // Several of these, including maxEnemies, phaseFinal, waveFinal and the speeds,
                // are replaced by stage 0 wave 0 during the ManageEnemies call below.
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
                // Products give 3600 for both the single-spawn maximum and the group minimum, and
                // 10000 for the group maximum.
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
        
        // The last stage in the switch is 4.
        finalStage = 4;
        stage = 0;
        // Stage 0 wave 0 sets deltaDist to 40 during this call. The Random.Range at the end of
        // Start then replaces it with a random value.
        ManageEnemies();
       

        rm.GetComponent<RoadManager>().enabled = true;
        SpawnCar.minSpawnTime = 2;
        SpawnCar.maxSpawnTime = 12;
        // These are static fields, so the values apply to every user of SuitableSpawnTester and
        // SpawnCar.
        SuitableSpawnTester.maxDist = 900 * 4;
        SuitableSpawnTester.minDist = 600;
                SuitableSpawnTester.allowBothSides = true;
                SuitableSpawnTester.backDist = 1f;

        // Integer Random.Range returns 35 to 59, since the upper bound is excluded.
        deltaDist = Random.Range(35, 60);

    }

    protected override void ActivateRM()
    {
        base.ActivateRM();

        // Enables RoadManager again after the base version has run.
        rm.GetComponent<RoadManager>().enabled = true;
    }


    /// <summary>
    /// The branches are tested in order: a stage group, a single spawn while phase is below
    /// phaseFinal, completion at finalStage, and otherwise a CheckDist walk. The last two apply
    /// only when enemiesNumb is 0 or below.
    /// </summary>
    protected override void ManageEnemies() {

        if (enemiesNumb<=0 && distReached) {

            switch (stage) {

                case 0:

                        // Stage 0 has two waves here. The first uses 4 from the block below, and
                        // the second passes 5 to GetSuitableLocs.
                        startTime = 5;

                        // Stage settings are set on wave 0 only and kept for the stage's later
                        // waves.
                        if (wave == 0) {
                            maxEnemies = 6;
                            maxEnemyTypes = 2;
                            phaseFinal = 6;
                            finalStage = 4;
                            speedMin = 2.6f;
                            speedMax = 3.4f;
                            panicSpeedMin = 0f;
                            panicSpeedMax = 0f;
                            waveFinal = 1;
                            enemyType = 0;

                            startTime = 4;

                            deltaDist = 40;

                        }


                        StartCoroutine(GetSuitableLocs(startTime));

                        //gen

                        startTime = 1;

                        // Each pass adds incr, so the six enemies get startTimes from 1+incr up to
                        // 1+6·incr.
                        for (int i=0; i < maxEnemies; i++) {

                            startTime += incr;

                            // Three chances in four of a type from 0 to 3 with a fourth argument
                            // from 1 to 3. Otherwise type 11 with a fourth argument of 1 or 2.
                            if (Random.Range(0, 4) > 0)
                            {
                                StartCoroutine(CreateEnemy(Random.Range(0, 4), startTime, totEnemiesNumb, Random.Range(1, 4), 0f, 0f, 0));

                            }
                            else {
                                StartCoroutine(CreateEnemy(11, startTime, totEnemiesNumb, Random.Range(1, 3), 0f, 0f, 0));
                            }
                            totEnemiesNumb++;

                        }

                        // Counted at once for the whole group, including enemies whose CreateEnemy
                        // coroutines have not finished.
                        enemiesNumb += maxEnemies;

                        // Single spawns in stage 0 use this startTime.
                        startTime = 1f;
                        

                        // Allows up to phaseFinal single spawns, six in this stage, after the
                        // group.
                        phase = 0;

                        if (wave==waveFinal) {
                            wave = 0;
                            stage++;
                            // Forces a CheckDist walk before the next stage's first group. The
                            // wave++ path leaves distReached unchanged.
                            distReached = false;
                        }
                        else {
                            wave++;
                        }


                        break;

                case 1:

                    startTime = .5f;

                    // Wave 0 replaces the 0.5 above with 0, so the second wave's startTimes start
                    // half a unit higher.
                    if (wave == 0) {
                            maxEnemies = 4;
                            speedMin = 3f;
                            speedMax = 3.7f;
                            phaseFinal = 10;
                            maxEnemyTypes = 6;
                            waveFinal = 1;
                            enemyType = 1;
                            startTime = 0;
                        }

                        StartCoroutine(GetSuitableLocs(startTime));

                        //gen


                        for (int i = 0; i < maxEnemies; i++)
                        {

                            // No reset follows this loop, so single spawns reuse the final value,
                            // for example 4·incr after wave 0.
                            startTime += incr;

                            // Type from 0 to 11, fourth argument 1 or 2.
                            StartCoroutine(CreateEnemy(Random.Range(0, 12), startTime, totEnemiesNumb, Random.Range(1, 3), 0f, 0f, 0));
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
                        // Two enemies in a single wave (waveFinal 0), with the widest speed range
                        // in this level.
                        maxEnemies = 2;
                        speedMin = 2.7f;
                        speedMax = 4f;
                        phaseFinal = 5;
                        maxEnemyTypes = 6;
                        waveFinal = 0;
                        enemyType = 2;
                        startTime = 0;
                    }

                        StartCoroutine(GetSuitableLocs(startTime));

                        //gen


                        for (int i = 0; i < maxEnemies; i++)
                        {

                            startTime += incr;

                            StartCoroutine(CreateEnemy(Random.Range(0, 12), startTime, totEnemiesNumb, Random.Range(1, 3), 0f, 0f, 0));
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
                        // Three enemies, all of type 12 with fourth argument 1, in one wave,
                        // followed by up to four single spawns.
                        maxEnemies = 3;

                        speedMin = 3f;
                        speedMax = 3.5f;
                        phaseFinal = 4;

                        maxEnemyTypes = 6;

                        waveFinal = 0;
                        enemyType = 3;

                        startTime = 0;

                    }

                        StartCoroutine(GetSuitableLocs(startTime));

                        //gen

                        for (int i = 0; i < maxEnemies; i++)
                        {

                            startTime += incr;
                            
                            StartCoroutine(CreateEnemy(12, startTime, totEnemiesNumb, 1, 0f, 0f, 0));

                            
                            totEnemiesNumb++;

                        }

                        enemiesNumb += maxEnemies;

                        phase = 0;

                        if (wave == waveFinal)
                        {
                            wave = 0;

                        // Advances to stage 4 without clearing distReached. The level ends through
                        // the finalStage check below or through case 4.
                        stage++;


                        }
                        else
                        {
                            wave++;
                        }



                        break;

                case 4:

                    // Runs if the group branch is taken at stage 4.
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

                        // Single spawns copy the group mix of the stage recorded in enemyType,
                        // including stage 0's three-in-four split and stage 3's fixed type 12.
                        switch (enemyType)
                        {
                            case 0:
                                if (Random.Range(0, 4) > 0)
                                {
                                    StartCoroutine(CreateEnemy(Random.Range(0, 4), startTime, totEnemiesNumb, Random.Range(1, 4), 0f, 0f, 0));

                                }
                                else {
                                    StartCoroutine(CreateEnemy(11, startTime, totEnemiesNumb, Random.Range(1, 3), 0f, 0f, 0));
                                }
                                totEnemiesNumb++;
                                break;

                            case 1:
                                StartCoroutine(CreateEnemy(Random.Range(0, 12), startTime, totEnemiesNumb, Random.Range(1, 3), 0f, 0f, 0));
                                totEnemiesNumb++;
                                break;

                            case 2:
                                StartCoroutine(CreateEnemy(Random.Range(0, 12), startTime, totEnemiesNumb, Random.Range(1, 3), 0f, 0f, 0));
                                totEnemiesNumb++;
                                break;

                            case 3:


                                StartCoroutine(CreateEnemy(12, startTime, totEnemiesNumb, 1, 0f, 0f, 0));
                              
                                totEnemiesNumb++;
                                break;

                        }

                        // Clearing the flag here means a walk is needed again after these enemies
                        // are gone.
                        distReached = false;

            enemiesNumb++;
            // Each single spawn uses one phase. Once phase equals phaseFinal, calls fall through
            // to the completion or CheckDist branches.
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
            // A fresh coroutine is stored each time so StopCoroutine inside CheckDist targets this
            // run.
            distcheck = CheckDist();
            StartCoroutine(distcheck);
        }

    }
    

    /// <summary>
    /// Polls every 2 seconds until player x is below startPos minus deltaDist. Starting at x 100
    /// with deltaDist 40, it passes once x is below 60.
    /// </summary>
    IEnumerator CheckDist() {

        startPos = player.position.x;
        // The arrow stays visible until two seconds after the walk is done.
        arrow.SetActive(true);

        while (true) {

            yield return new WaitForSeconds(2);

            if (player.position.x < (startPos - deltaDist)) {
                distReached = true;
                // With distReached now true and no enemies left, this call takes the group branch.
                ManageEnemies();
                Invoke("DesetArrow", 2f);
                // Ends the loop; otherwise it would keep calling ManageEnemies every two seconds.
                StopCoroutine(distcheck);

            }
           
        }

    }

    void DesetArrow() {
        arrow.SetActive(false);
    }


}
