/*
 * Runs a level as a series of stages. In each stage a group of enemies is spawned, then single
 * enemies are added, and the player has to walk a set distance before the next stage's group
 * appears. Start sets spawn, AI and road settings, then calls ManageEnemies once to queue the
 * first group. Each later call does one of four things: spawns a group, adds a single enemy, ends
 * the level, or starts CheckDist. CheckDist watches the player's x position and calls
 * ManageEnemies back once the walk is done. stage, wave, phase, enemiesNumb and distReached carry
 * the progress between these calls.
 */
using UnityEngine;
using System.Collections;

public class e1m24:LEVELCNTRL {

    /// <summary>
    /// Player x when the current CheckDist began; the walk is measured from this value.
    /// </summary>
    float startPos;
    /// <summary>
    /// Handle to the running CheckDist, kept so the coroutine can pass it to StopCoroutine and stop
    /// itself.
    /// </summary>
    IEnumerator distcheck;

    /// <summary>
    /// Starts true so the group from Start needs no walk. Single spawns and the last wave of stages
    /// 0–2 clear it, and only CheckDist sets it again.
    /// </summary>
    bool distReached=true;
    /// <summary>
    /// Distance in x the player must move toward lower x before CheckDist succeeds.
    /// </summary>
    float deltaDist = 50f;


    // Use this for initialization
    public override void Start () {

        // Assigned before base.Start(), so the value is already in place during that call.
        // Everything below is assigned afterwards and overrides whatever base.Start() gives those
        // fields.
        killsTarget = 5;

	base.Start();

        ammoProb = 10;

                // maxEnemies, phaseFinal, waveFinal and the speeds set here are replaced by stage
                // 0 wave 0 in the ManageEnemies call below, before that call starts any
                // CreateEnemy coroutine.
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
                // These products evaluate to 3600 and 10000; the group range begins at the value
                // where the single range ends.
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
        
        // Replaces the 99 above with 4, the last stage in the switch.
        finalStage = 4;
        stage = 0;
        // Queues the stage-0 group and also sets deltaDist to 40, which the Random.Range at the
        // end of Start then overwrites.
        ManageEnemies();
        

        rm.GetComponent<RoadManager>().enabled = true;
        // These fields are static, so the values are shared by every user of SpawnCar and
        // SuitableSpawnTester, not held by this level object.
        SpawnCar.minSpawnTime = 2;
        SpawnCar.maxSpawnTime = 12;
        SuitableSpawnTester.maxDist = 900 * 4;
        SuitableSpawnTester.minDist = 600;
                SuitableSpawnTester.allowBothSides = true;
                SuitableSpawnTester.backDist = 1f;

        // The integer overload excludes its upper bound, so deltaDist is a whole number from 35 to
        // 59. Stage 0 wave 0 never runs again, so this value holds for every walk.
        deltaDist = Random.Range(35, 60);

    }

    protected override void ActivateRM()
    {
        base.ActivateRM();

      // Enables RoadManager again after the base implementation has run.
      rm.GetComponent<RoadManager>().enabled = true;
    }


    /// <summary>
    /// Checks in order: first a group when no enemies remain and distReached is set, then a single
    /// enemy while phase is below phaseFinal, then completion when no enemies remain at finalStage,
    /// and finally CheckDist when no enemies remain.
    /// </summary>
    protected override void ManageEnemies() {

        if (enemiesNumb<=0 && distReached) {

            switch (stage) {

                case 0:

                        // This value only feeds GetSuitableLocs; the group's own count restarts at
                        // 1 just below.
                        startTime = 4;

                        // Stage settings apply on the first wave only; later waves of the same
                        // stage reuse them.
                        if (wave == 0) {
                            maxEnemies = 6;
                            maxEnemyTypes = 2;
                            phaseFinal = 10;
                            finalStage = 4;
                            speedMin = 2.4f;
                            speedMax = 3.2f;
                            panicSpeedMin = 0f;
                            panicSpeedMax = 0f;
                            // With waveFinal 0, stage 0 has a single group and advances straight
                            // after it.
                            waveFinal = 0;
                            enemyType = 0;

                            startTime = 4;

                            deltaDist = 40;

                        }


                        StartCoroutine(GetSuitableLocs(startTime));

                        //gen

                        startTime = 1;
                        

                        // Each enemy receives a startTime one incr above the previous one. With
                        // six enemies starting from 1, they get 1+incr up to 1+6·incr.
                        for (int i=0; i < maxEnemies; i++) {

                            startTime += incr;

                            // Integer Random.Range gives a type from 0 to 3 and a fourth argument
                            // of 2 or 3. totEnemiesNumb gives each enemy its own running number.
                            StartCoroutine(CreateEnemy(Random.Range(0,4), startTime, totEnemiesNumb, Random.Range(2, 4), 0f,0f,0));
                            totEnemiesNumb++;

                        }

                        // The whole group is counted at once, so the count already includes
                        // enemies whose CreateEnemy coroutines are still pending.
                        enemiesNumb += maxEnemies;

                        // Single spawns during stage 0's phases use this startTime.
                        startTime = 1f;
                        

                        // Resetting phase allows up to phaseFinal single spawns after this group.
                        phase = 0;

                        if (wave==waveFinal) {
                            wave = 0;
                            stage++;
                            // Clearing distReached makes the next stage's first group wait for a
                            // CheckDist walk. The wave++ path leaves the flag as it is.
                            distReached = false;
                        }
                        else {
                            wave++;
                        }


                        break;

                case 1:

                    // Wave 0 sets this to 0, so the second wave's startTimes run 0.5 higher.
                    startTime = .5f;

                    if (wave == 0) {
                            maxEnemies = 4;
                            speedMin = 3f;
                            speedMax = 3.7f;
                            phaseFinal = 5;
                            maxEnemyTypes = 6;
                            waveFinal = 1;
                            enemyType = 1;
                            startTime = 0;
                        }

                        StartCoroutine(GetSuitableLocs(startTime));

                        //gen

                        
                        

                        for (int i = 0; i < maxEnemies; i++)
                        {

                            // startTime is not reset after this loop, so single spawns here reuse
                            // the last value, for example 4·incr after wave 0.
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
                        maxEnemies = 4;
                        speedMin = 2.7f;
                        speedMax = 3.5f;
                        phaseFinal = 5;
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
                        maxEnemies = 5;

                        speedMin = 3f;
                        speedMax = 3.8f;
                        phaseFinal = 10;

                        maxEnemyTypes = 6;


                        waveFinal = 1;
                        enemyType = 3;

                        startTime = 0;

                    }

                        StartCoroutine(GetSuitableLocs(startTime));

                        //gen

                        for (int i = 0; i < maxEnemies; i++)
                        {

                            startTime += incr;
                            // Three chances in four of type 8 or 9, otherwise type 11.
                            if (Random.Range(0, 4) > 0)
                            {
                                StartCoroutine(CreateEnemy(Random.Range(8, 10), startTime, totEnemiesNumb, Random.Range(1, 4), 0f, 0f, 0));

                            }
                            else {
                                StartCoroutine(CreateEnemy(11, startTime, totEnemiesNumb, Random.Range(1, 4), 0f, 0f, 0));
                            }
                            totEnemiesNumb++;

                        }

                        enemiesNumb += maxEnemies;

                        phase = 0;

                        if (wave == waveFinal)
                        {
                            wave = 0;

                        // Moves to stage 4 without clearing distReached, so the finish can come
                        // from case 4 or from the finalStage check below.
                        stage++;


                        }
                        else
                        {
                            wave++;
                        }



                        break;

                case 4:

                    // Reached when the group branch runs at stage 4.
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

                        // Each case repeats the type mix of its stage's group loop, chosen by the
                        // enemyType stored on wave 0.
                        switch (enemyType)
                        {
                            case 0:
                                StartCoroutine(CreateEnemy(Random.Range(0, 4), startTime, totEnemiesNumb, Random.Range(1, 4), 0f, 0f, 0));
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

                                if (Random.Range(0, 4) > 0)
                                {
                                    StartCoroutine(CreateEnemy(Random.Range(8, 10), startTime, totEnemiesNumb, Random.Range(1, 4), 0f, 0f, 0));

                                }
                                else {
                                    StartCoroutine(CreateEnemy(11, startTime, totEnemiesNumb, Random.Range(1, 4), 0f, 0f, 0));
                                }
                                totEnemiesNumb++;
                                break;

                        }

                        // Each single spawn clears the flag, so once these enemies are gone the
                        // next group still needs a walk.
                        distReached = false;

            enemiesNumb++;
            // When phase reaches phaseFinal, this branch is skipped from then on.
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
            // Reached with no enemies left, every single spawn used, and stage not equal to
            // finalStage.
            distcheck = CheckDist();
            StartCoroutine(distcheck);
        }

    }
    

    /// <summary>
    /// Every 2 seconds, checks whether the player's x has fallen more than deltaDist below
    /// startPos. For example, starting at x 100 with deltaDist 45, the check passes once x is below
    /// 55.
    /// </summary>
    IEnumerator CheckDist() {

        startPos = player.position.x;
        arrow.SetActive(true);

        while (true) {

            yield return new WaitForSeconds(2);

            if (player.position.x < (startPos - deltaDist)) {
                distReached = true;
                // distReached is set first, so that with no enemies left this call spawns the next
                // group rather than starting another CheckDist.
                ManageEnemies();
                Invoke("DesetArrow", 2f);
                // Without this, the while(true) loop would keep passing the test and calling
                // ManageEnemies every two seconds.
                StopCoroutine(distcheck);

            }
           
        }

    }

    void DesetArrow() {
        arrow.SetActive(false);
    }


}
