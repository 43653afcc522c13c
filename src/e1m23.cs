/*
 * Schedules enemy waves across four stages and requires the player to walk toward negative x
 * between waves. Start fills the inherited spawning fields, calls ManageEnemies to launch stage 0,
 * and then sets the static spawner settings. ManageEnemies reads enemiesNumb, distReached, phase
 * and stage to choose its action: a new wave, one extra enemy, level completion, or starting
 * CheckDist. CheckDist runs as a coroutine and calls ManageEnemies back after the player has
 * covered deltaDist, so the two methods alternate for the rest of the level.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

public class e1m23 : LEVELCNTRL
{
    /// <summary>
    /// Player x when polling begins; the walk target is measured from here.
    /// </summary>
    float startPos;
    /// <summary>
    /// Stored so the coroutine can stop itself after firing.
    /// </summary>
    IEnumerator distcheck;
    /// <summary>
    /// Starts true so the opening wave needs no walk. It is cleared by stage advances and extra
    /// spawns, and set only by CheckDist.
    /// </summary>
    private bool distReached = true;
    /// <summary>
    /// Walk length between waves toward negative x; Start randomizes it last.
    /// </summary>
    private float deltaDist = 50;

    public override void Start()
    {
        killsTarget = 5;

        base.Start();

        ammoProb = 10;
        stage = 0;
        wave = 0;
        // These and the speed values below are overwritten by stage 0's first wave in the
        // ManageEnemies call below.
        phaseFinal = 5;
        finalStage = 99;
        maxEnemies = 1;
        waveFinal = 2;
        speedAdj = true;
        maxEscapes = 0;

        healthMultiplier = 1.0f;

        // Squared distances: 20 * 20 = 400 and 60 * 60 = 3600.
        minSpawnDistanceSqr = 20 * 20;
        maxSpawnDistanceSqr = 60 * 60;

        minGroupSpawnDistSqr = 60 * 60;
        maxGroupSpawnDistSqr = 100 * 100;

        speedMin = 1.0f;
        speedMax = 1.0f;
        panicSpeedMin = 1.0f;
        panicSpeedMax = 1.0f;
        minIdle = 1.0f;
        maxIdle = 0;

        sightRangeMin = 99999;
        sightRangeMax = 999999;

        escapeProb = 999999;
        fightProb = 1;
        huntProb = 1;

        retaliationRad = 30 * 30;

        moneyProb = 9;
        moneyAmount = 150;

        // Replaces the 99 assigned above; reaching stage 4 ends the level.
        finalStage = 4;
        stage = 0;

        // Launches stage 0, since distReached is still true.
        ManageEnemies();

        rm.GetComponent<RoadManager>().enabled = true;

        // Static settings shared by every user of these classes.
        SpawnCar.minSpawnTime = 2;
        SpawnCar.maxSpawnTime = 12;
        SuitableSpawnTester.maxDist = 60 * 60;
        SuitableSpawnTester.minDist = 600;
        SuitableSpawnTester.allowBothSides = true;
        SuitableSpawnTester.backDist = 1;

        // Int range 35 to 59, upper bound excluded. It overrides the 40 that stage 0 set during
        // the call above.
        deltaDist = Random.Range(35, 60);
    }

    protected override void ActivateRM()
    {
        // Enables the RoadManager on rm after the base behaviour, as Start does.
        base.ActivateRM();
        rm.GetComponent<RoadManager>().enabled = true;
    }

    protected override void ManageEnemies()
    {
        // A new wave needs no enemies left and a completed walk.
        if (enemiesNumb <= 0 && distReached)
        {
            // Per-stage settings apply on wave 0 and carry over to the stage's later waves; each
            // stage runs waveFinal + 1 waves.
            switch (stage)
            {
                case 0:
                    startTime = 4.0f;
                    if (wave == 0)
                    {
                        maxEnemies = 5;
                        maxEnemyTypes = 2;
                        phaseFinal = 10;
                        finalStage = 4;
                        speedMin = 2.7f;
                        speedMax = 3.3f;
                        panicSpeedMin = 0;
                        panicSpeedMax = 0;
                        waveFinal = 0;
                        enemyType = 0;
                        startTime = 4.0f;
                        deltaDist = 40;
                    }


                    // The location search gets the 4 s delay; enemies then use 1 + incr, 1 + 2 *
                    // incr and so on.
                    StartCoroutine(GetSuitableLocs(startTime));

                    startTime = 1.0f;
                    for (int i = 0; i < maxEnemies; i++)
                    {
                        startTime += incr;
                        // Random.Range(4, 8) gives a type from 4 to 7, and Random.Range(1, 4)
                        // gives 1 to 3.
                        StartCoroutine(CreateEnemy(Random.Range(4, 8), startTime, totEnemiesNumb, Random.Range(1, 4)));
                        totEnemiesNumb++;
                    }

                    enemiesNumb += maxEnemies;
                    // Reset so extra spawns in stage 0 use a 1 s delay.
                    startTime = 1.0f;
                    phase = 0;

                    // waveFinal 0: stage 0's only wave moves play to stage 1 and requires a walk
                    // first.
                    if (wave == waveFinal)
                    {
                        wave = 0;
                        stage++;
                        distReached = false;
                    }
                    else
                        wave++;

                    break;

                case 1:
                    startTime = 0.5f;
                    if (wave == 0)
                    {
                        maxEnemies = 4;
                        speedMin = 3.0f;
                        speedMax = 3.7f;
                        phaseFinal = 5;
                        maxEnemyTypes = 6;
                        // Two waves of four. phaseFinal 5 lets each wave be followed by up to five
                        // extra enemies, because phase resets with every wave.
                        waveFinal = 1;
                        enemyType = 1;
                        startTime = 0;
                    }

                    // startTime is not reset after this loop. Extra spawns reuse the last delay, 4
                    // * incr after the first wave.
                    StartCoroutine(GetSuitableLocs(startTime));

                    for (int i = 0; i < maxEnemies; i++)
                    {
                        startTime += incr;
                        StartCoroutine(CreateEnemy(Random.Range(4, 8), startTime, totEnemiesNumb, Random.Range(1, 4)));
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
                        wave++;
                    break;

                case 2:
                    startTime = 0.5f;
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

                    for (int i = 0; i < maxEnemies; i++)
                    {
                        startTime += incr;
                        // Every enemy in stage 2 is type 10.
                        StartCoroutine(CreateEnemy(10, startTime, totEnemiesNumb, Random.Range(1, 4)));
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
                        wave++;
                    break;

                case 3:
                    startTime = 0.5f;
                    if (wave == 0)
                    {
                        maxEnemies = 5;
                        speedMin = 3.0f;
                        speedMax = 3.8f;
                        phaseFinal = 10;
                        maxEnemyTypes = 6;
                        // Two waves of five. The second wave still needs a walk, because extra
                        // spawns after the first clear distReached.
                        waveFinal = 1;
                        enemyType = 3;
                        startTime = 0;
                    }

                    StartCoroutine(GetSuitableLocs(startTime));

                    for (int i = 0; i < maxEnemies; i++)
                    {
                        startTime += incr;

                        // Half the time a type from 0 to 3; otherwise Random.Range(8, 10) gives
                        // type 8 or 9.
                        if (Random.Range(0, 2) > 0)
                            StartCoroutine(CreateEnemy(Random.Range(0, 4), startTime, totEnemiesNumb, Random.Range(1, 4)));
                        else
                            StartCoroutine(CreateEnemy(Random.Range(8, 10), startTime, totEnemiesNumb, Random.Range(1, 4)));

                        totEnemiesNumb++;
                    }

                    enemiesNumb += maxEnemies;
                    phase = 0;

                    // distReached is not cleared when moving to stage 4. The extra spawns clear
                    // it, and the finalStage branch below then ends the level without a walk.
                    if (wave == waveFinal)
                    {
                        wave = 0;
                        stage++;
                    }
                    else
                        wave++;
                    break;

                case 4:
                    // Reached only if distReached is still set when stage is 4.
                    waveTxt.text = "Level Completed";
                    waveObj.SetActive(true);
                    SetLevelCompleted();
                    break;
            }
        }
        else if (phase != phaseFinal)
        {
            // Extra-spawn branch: each call adds one enemy of the current stage's mix, until phase
            // equals phaseFinal.
            GetSuitableLocs();

            switch (enemyType)
            {
                case 0:
                    StartCoroutine(CreateEnemy(Random.Range(4, 8), startTime, totEnemiesNumb, Random.Range(1, 4)));
                    totEnemiesNumb++;
                    break;

                case 1:
                    StartCoroutine(CreateEnemy(Random.Range(4, 8), startTime, totEnemiesNumb, Random.Range(1, 4)));
                    totEnemiesNumb++;
                    break;

                case 2:
                    StartCoroutine(CreateEnemy(10, startTime, totEnemiesNumb, Random.Range(1, 4)));
                    totEnemiesNumb++;
                    break;

                case 3:
                    if (Random.Range(0, 2) > 0)
                        StartCoroutine(CreateEnemy(Random.Range(0, 4), startTime, totEnemiesNumb, Random.Range(1, 4)));
                    else
                        StartCoroutine(CreateEnemy(Random.Range(8, 10), startTime, totEnemiesNumb, Random.Range(1, 4)));
                    totEnemiesNumb++;
                    break;
            }

            // After an extra spawn, the next wave must wait for CheckDist.
            distReached = false;

            // Extra enemies count toward enemiesNumb, so the next wave waits for them too.
            enemiesNumb++;
            phase++;
        }
        else if (enemiesNumb <= 0 && stage == finalStage)
        {
            // Ends the level once the last stage's enemies are gone and no extra spawns remain.
            waveTxt.text = "Level Completed";
            waveObj.SetActive(true);
            SetLevelCompleted();
        }
        else if (enemiesNumb <= 0)
        {
            // Enemies are gone but the walk is pending, so start polling.
            distcheck = CheckDist();
            StartCoroutine(distcheck);
        }
    }

    IEnumerator CheckDist()
    {
        // Marks the walk's starting point.
        startPos = player.position.x;
        arrow.SetActive(true);

        for (; ; )
        {
            yield return new WaitForSeconds(2.0f);

            // For example, with startPos 80 and deltaDist 45 this fires once x is below 35.
            if (player.position.x < (startPos - deltaDist))
            {
                // Set first so the ManageEnemies call launches the next wave.
                distReached = true;
                ManageEnemies();
                Invoke("DesetArrow", 2.0f);
                // Stops the loop from calling ManageEnemies again every 2 s.
                StopCoroutine(distcheck);
            }
        }
    }

    void DesetArrow()
    {
        // Reached through Invoke 2 s after the target is reached.
        arrow.SetActive(false);
    }
}
