/*
 * Runs a level as a series of stages, each made of one or more waves of spawned enemies, with a
 * walk required between waves. Start sets the spawning fields inherited from LEVELCNTRL and makes
 * the first ManageEnemies call. Each later ManageEnemies call does one of four things, chosen by
 * enemiesNumb, distReached, phase and stage: launch a wave, add one extra enemy, finish the level,
 * or start CheckDist. CheckDist polls the player's x position. Once the player has moved far
 * enough toward negative x, it sets distReached and calls ManageEnemies to launch the next wave.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

public class e1m21 : LEVELCNTRL
{
    /// <summary>
    /// Player x recorded when CheckDist begins; the target is deltaDist below this value.
    /// </summary>
    float startPos;
    /// <summary>
    /// Handle to the running CheckDist, kept so the coroutine can stop itself.
    /// </summary>
    IEnumerator distcheck;
    /// <summary>
    /// Gate for launching a wave. It starts true so the first call spawns at once. Stage advances
    /// and extra spawns clear it, and only CheckDist sets it again.
    /// </summary>
    private bool distReached = true;
    private float deltaDist = 50;

    public override void Start()
    {
        // Assigned before base.Start; every other setting below comes after it.
        killsTarget = 5;

        base.Start();

        ammoProb = 10;
        stage = 0;
        wave = 0;
        // These values and the speeds below are replaced by stage 0's first-wave block during the
        // ManageEnemies call further down.
        phaseFinal = 5;
        finalStage = 99;
        maxEnemies = 1;
        waveFinal = 2;
        speedAdj = true;
        maxEscapes = 0;

        healthMultiplier = 1.0f;

        // Squared distances, written as products: 20 * 20 = 400 and 60 * 60 = 3600.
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

        moneyProb = 8;
        moneyAmount = 150;

        // Replaces the 99 above; stage 4 is where ManageEnemies reports completion.
        finalStage = 4;
        stage = 0;

        // With distReached still true, this launches stage 0 if enemiesNumb is zero or below.
        ManageEnemies();

        rm.GetComponent<RoadManager>().enabled = true;

        // These spawner settings are static fields, so they apply to every user of those classes.
        SpawnCar.minSpawnTime = 2;
        SpawnCar.maxSpawnTime = 12;
        SuitableSpawnTester.maxDist = 60 * 60;
        SuitableSpawnTester.minDist = 600;
        SuitableSpawnTester.allowBothSides = true;
        SuitableSpawnTester.backDist = 1;

        // Random.Range with int bounds excludes the top, so this gives 35 to 59. It runs after
        // ManageEnemies, so it overrides the 40 set by stage 0's first wave.
        deltaDist = Random.Range(35, 60);
    }

    protected override void ActivateRM()
    {
        base.ActivateRM();
        rm.GetComponent<RoadManager>().enabled = true;
    }

    protected override void ManageEnemies()
    {
        // A wave starts only when no enemies are counted and the player has covered the required
        // distance.
        if (enemiesNumb <= 0 && distReached)
        {
            // Each case applies its settings only on wave 0, and later waves of the stage reuse
            // them. A stage has waveFinal + 1 waves.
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
                        speedMax = 3.0f;
                        panicSpeedMin = 0;
                        panicSpeedMax = 0;
                        waveFinal = 0;
                        enemyType = 0;
                        startTime = 4.0f;
                        deltaDist = 40;
                    }


                    // The location search keeps the 4 s delay; startTime is then reset for the
                    // enemies.
                    StartCoroutine(GetSuitableLocs(startTime));

                    startTime = 1.0f;
                    // Enemies are staggered by incr. If incr were 0.5, the five delays would be
                    // 1.5, 2, 2.5, 3 and 3.5 s. Random.Range(0, 4) picks type 0 to 3, and
                    // Random.Range(2, 5) picks 2 to 4.
                    for (int i = 0; i < maxEnemies; i++)
                    {
                        startTime += incr;
                        StartCoroutine(CreateEnemy(Random.Range(0, 4), startTime, totEnemiesNumb, Random.Range(2, 5)));
                        totEnemiesNumb++;
                    }

                    enemiesNumb += maxEnemies;
                    // Reset so the extra single spawns use a 1 s delay rather than the last
                    // staggered one.
                    startTime = 1.0f;
                    phase = 0;

                    // With waveFinal 0, stage 0 has one wave. Stage moves to 1, and clearing
                    // distReached makes the next wave wait for CheckDist.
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
                    // From here on startTime is not reset after the loop. After stage 1's
                    // six-enemy wave, extra spawns reuse 6 * incr.
                    startTime = 0.5f;
                    if (wave == 0)
                    {
                        maxEnemies = 6;
                        speedMin = 3.0f;
                        speedMax = 3.1f;
                        phaseFinal = 10;
                        maxEnemyTypes = 6;
                        waveFinal = 0;
                        enemyType = 1;
                        startTime = 0;
                    }

                    StartCoroutine(GetSuitableLocs(startTime));

                    for (int i = 0; i < maxEnemies; i++)
                    {
                        startTime += incr;
                        StartCoroutine(CreateEnemy(Random.Range(0, 4), startTime, totEnemiesNumb, Random.Range(2, 5)));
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
                        speedMin = 3.0f;
                        speedMax = 3.5f;
                        phaseFinal = 15;
                        maxEnemyTypes = 6;
                        waveFinal = 0;
                        enemyType = 2;
                        startTime = 0;
                    }

                    StartCoroutine(GetSuitableLocs(startTime));

                    for (int i = 0; i < maxEnemies; i++)
                    {
                        startTime += incr;
                        // Even split between a type from 4 to 7 and type 10.
                        if (Random.Range(0, 2) > 0)
                            StartCoroutine(CreateEnemy(Random.Range(4, 8), startTime, totEnemiesNumb, Random.Range(1, 4)));
                        else
                            StartCoroutine(CreateEnemy(10, startTime, totEnemiesNumb, Random.Range(1, 3)));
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
                        maxEnemies = 2;
                        speedMin = 3.0f;
                        speedMax = 3.1f;
                        // A phaseFinal of 0 equals phase after the reset below, so this stage gets
                        // no extra spawns.
                        phaseFinal = 0;
                        maxEnemyTypes = 6;
                        waveFinal = 0;
                        enemyType = 3;
                        startTime = 0;
                    }

                    StartCoroutine(GetSuitableLocs(startTime));

					for (int i = 0; i < maxEnemies; i++)
					{
						startTime += incr;
						StartCoroutine(CreateEnemy(12, startTime, totEnemiesNumb, 1));
						totEnemiesNumb++;
					}

                    enemiesNumb += maxEnemies;
                    phase = 0;

                    // distReached is left set here, so once both enemies are gone the next call
                    // takes case 4 directly.
                    if (wave == waveFinal)
                    {
                        wave = 0;
                        stage++;
                    }
                    else
                        wave++;
                    break;

                case 4:
                    waveTxt.text = "Level Completed";
                    waveObj.SetActive(true);
                    SetLevelCompleted();
                    break;
            }
        }
        else if (phase != phaseFinal)
        {
            // Runs while enemies remain, or after a stage's last wave has cleared distReached.
            // Each call adds one enemy of the current enemyType until phase reaches phaseFinal.
            // For example, phaseFinal 10 allows up to ten extra enemies after stage 0's wave.
            GetSuitableLocs();

            switch (enemyType)
            {
                case 0:
                    StartCoroutine(CreateEnemy(Random.Range(0, 4), startTime, totEnemiesNumb, Random.Range(2, 5)));
                    totEnemiesNumb++;
                    break;

                case 1:
                    StartCoroutine(CreateEnemy(Random.Range(0, 4), startTime, totEnemiesNumb, Random.Range(2, 5)));
                    totEnemiesNumb++;
                    break;

                case 2:
                    if (Random.Range(0, 2) > 0)
                        StartCoroutine(CreateEnemy(Random.Range(4, 8), startTime, totEnemiesNumb, Random.Range(1, 4)));
                    else
                        StartCoroutine(CreateEnemy(10, startTime, totEnemiesNumb, Random.Range(1, 3)));
                    totEnemiesNumb++;
                    break;

                case 3:
                    StartCoroutine(CreateEnemy(12, startTime, totEnemiesNumb, 2));
                    totEnemiesNumb++;
                    break;
            }

            // Once any extra enemy spawns, the next wave waits for CheckDist, even if the stage
            // has waves left.
            distReached = false;

            enemiesNumb++;
            phase++;
        }
        else if (enemiesNumb <= 0 && stage == finalStage)
        {
            // Reached when the extra spawns are done, no enemies remain and stage equals
            // finalStage; no distance is required.
            waveTxt.text = "Level Completed";
            waveObj.SetActive(true);
            SetLevelCompleted();
        }
        else if (enemiesNumb <= 0)
        {
            // All enemies are gone but distReached is false, so poll the player's distance.
            distcheck = CheckDist();
            StartCoroutine(distcheck);
        }
    }

    IEnumerator CheckDist()
    {
        startPos = player.position.x;
        arrow.SetActive(true);

        for (; ; )
        {
            // Polls every 2 s rather than every frame.
            yield return new WaitForSeconds(2.0f);

            // For example, with startPos 100 and deltaDist 40 this fires once x drops below 60.
            // Moving toward positive x never fires it.
            if (player.position.x < (startPos - deltaDist))
            {
                // Set before ManageEnemies so that call takes the wave-launch branch.
                distReached = true;
                ManageEnemies();
                Invoke("DesetArrow", 2.0f);
                // Without this the loop would keep calling ManageEnemies every 2 s while the
                // player stays past the target.
                StopCoroutine(distcheck);
            }
        }
    }

    void DesetArrow()
    {
        // Called by name through Invoke, 2 s after the distance is reached.
        arrow.SetActive(false);
    }
}
