/*
 * Runs a four-stage level in which enemy waves alternate with a walk toward negative x. Start sets
 * the inherited spawning fields and makes the first ManageEnemies call. That call launches stage 0
 * because distReached starts true. ManageEnemies shares the stage, wave and phase counters with
 * CheckDist, and each call either schedules a wave, adds one extra enemy, ends the level, or
 * starts CheckDist when enemies are gone but the walk is pending. CheckDist checks the player's x
 * every 2 s and, once it is deltaDist below where polling began, sets distReached and calls
 * ManageEnemies again.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

public class e1m22 : LEVELCNTRL
{
    /// <summary>
    /// Player x at the moment CheckDist starts polling.
    /// </summary>
    float startPos;
    /// <summary>
    /// Kept so CheckDist can stop its own loop.
    /// </summary>
    IEnumerator distcheck;
    /// <summary>
    /// True lets the next wave start. ManageEnemies clears it on stage advances and extra spawns,
    /// and CheckDist restores it.
    /// </summary>
    private bool distReached = true;
    /// <summary>
    /// Walk length between waves, in world x units toward negative x.
    /// </summary>
    private float deltaDist = 50;

    public override void Start()
    {
        killsTarget = 5;

        base.Start();

        ammoProb = 10;
        stage = 0;
        wave = 0;
        // Placeholder settings; stage 0's first-wave block replaces phaseFinal, maxEnemies,
        // waveFinal and the speeds below during the ManageEnemies call.
        phaseFinal = 5;
        finalStage = 99;
        maxEnemies = 1;
        waveFinal = 2;
        speedAdj = true;
        maxEscapes = 0;

        healthMultiplier = 1.0f;

        // Squared values: 20 * 20 = 400 up to 60 * 60 = 3600.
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

        // Stage 4 is the completing stage; this replaces the 99 set above.
        finalStage = 4;
        stage = 0;

        // Schedules stage 0's first wave before the static spawner settings below are set.
        ManageEnemies();

        rm.GetComponent<RoadManager>().enabled = true;

        SpawnCar.minSpawnTime = 2;
        SpawnCar.maxSpawnTime = 12;
        SuitableSpawnTester.maxDist = 60 * 60;
        SuitableSpawnTester.minDist = 600;
        SuitableSpawnTester.allowBothSides = true;
        SuitableSpawnTester.backDist = 1;

        // Gives an int from 35 to 59. It runs after ManageEnemies, so it overrides the 40 assigned
        // in stage 0's first wave.
        deltaDist = Random.Range(35, 60);
    }

    protected override void ActivateRM()
    {
        // Base behaviour first, then the RoadManager on rm is enabled, as in Start.
        base.ActivateRM();
        rm.GetComponent<RoadManager>().enabled = true;
    }

    protected override void ManageEnemies()
    {
        // Wave launch needs an empty enemy count and a completed walk.
        if (enemiesNumb <= 0 && distReached)
        {
            // Settings are applied on wave 0 only; a stage runs waveFinal + 1 waves with them.
            switch (stage)
            {
                case 0:
                    startTime = 4.0f;
                    if (wave == 0)
                    {
                        maxEnemies = 4;
                        maxEnemyTypes = 2;
                        phaseFinal = 10;
                        finalStage = 4;
                        speedMin = 2.7f;
                        speedMax = 3.3f;
                        panicSpeedMin = 0;
                        panicSpeedMax = 0;
                        // waveFinal 1 gives stage 0 two waves of four enemies each.
                        waveFinal = 1;
                        enemyType = 0;
                        startTime = 4.0f;
                        deltaDist = 40;
                    }

                    // Uses the 4 s value before startTime is reset to 1 for the enemies.
                    StartCoroutine(GetSuitableLocs(startTime));

                    startTime = 1.0f;
                    for (int i = 0; i < maxEnemies; i++)
                    {
                        startTime += incr;

                        // Random.Range(0, 4) > 0 holds three times in four. That case gives a type
                        // from 0 to 3; otherwise the type is 12.
                        if (Random.Range(0, 4) > 0)
                            StartCoroutine(CreateEnemy(Random.Range(0, 4), startTime, totEnemiesNumb, Random.Range(1, 4)));
                        else
                            StartCoroutine(CreateEnemy(12, startTime, totEnemiesNumb, 1));

                        totEnemiesNumb++;
                    }

                    enemiesNumb += maxEnemies;
                    // Reset so extra spawns in stage 0 use a 1 s delay.
                    startTime = 1.0f;
                    phase = 0;

                    // After wave 0, wave becomes 1 and distReached stays set. An extra spawn
                    // clears it, so wave 1 waits for a walk.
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
                        // With waveFinal 2 the stage runs three waves of four. phase returns to 0
                        // with each wave, so each wave allows up to three extra spawns.
                        phaseFinal = 3;
                        maxEnemyTypes = 6;
                        waveFinal = 2;
                        enemyType = 1;
                        startTime = 0;
                    }

                    // From stage 1 on, startTime keeps counting from its value on wave 0. Extra
                    // spawns reuse the last staggered delay, 4 * incr after the first wave.
                    StartCoroutine(GetSuitableLocs(startTime));

                    for (int i = 0; i < maxEnemies; i++)
                    {
                        startTime += incr;

                        // Half the time a type from 4 to 7; otherwise a type from 8 to 11 with a
                        // fixed 2.
                        if (Random.Range(0, 2) > 0)
                            StartCoroutine(CreateEnemy(Random.Range(4, 8), startTime, totEnemiesNumb, Random.Range(1, 4)));
                        else
                            StartCoroutine(CreateEnemy(Random.Range(8, 12), startTime, totEnemiesNumb, 2));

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
                        // A single wave of four followed by up to fifteen extra enemies.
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

                        if (Random.Range(0, 2) > 0)
                            StartCoroutine(CreateEnemy(Random.Range(4, 8), startTime, totEnemiesNumb, Random.Range(1, 4)));
                        else
                            StartCoroutine(CreateEnemy(Random.Range(8, 12), startTime, totEnemiesNumb, 2));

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
                        speedMin = 2.5f;
                        speedMax = 3.1f;
                        phaseFinal = 10;
                        maxEnemyTypes = 6;
                        waveFinal = 0;
                        enemyType = 3;
                        startTime = 0;
                    }

                    StartCoroutine(GetSuitableLocs(startTime));

                    for (int i = 0; i < maxEnemies; i++)
                    {
                        startTime += incr;
                        // Every stage 3 enemy passes a fixed 4 as the last argument.
                        StartCoroutine(CreateEnemy(Random.Range(0, 4), startTime, totEnemiesNumb, 4));
                        totEnemiesNumb++;
                    }

                    enemiesNumb += maxEnemies;
                    phase = 0;

                    // distReached is not cleared here. The extra spawns clear it, and the
                    // finalStage branch below then completes the level without a walk.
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
            // Extra-spawn branch: one enemy per call, matching the current stage's wave mix, until
            // phase equals phaseFinal.
            GetSuitableLocs();

            // enemyType was set by the current stage's wave-0 block, so the mix matches that
            // stage.
            switch (enemyType)
            {
                case 0:
                    if (Random.Range(0, 4) > 0)
                        StartCoroutine(CreateEnemy(Random.Range(0, 4), startTime, totEnemiesNumb, Random.Range(1, 4)));
                    else
                        StartCoroutine(CreateEnemy(12, startTime, totEnemiesNumb, 1));

                    totEnemiesNumb++;
                    break;

                case 1:
                    if (Random.Range(0, 2) > 0)
                        StartCoroutine(CreateEnemy(Random.Range(4, 8), startTime, totEnemiesNumb, Random.Range(1, 4)));
                    else
                        StartCoroutine(CreateEnemy(Random.Range(8, 12), startTime, totEnemiesNumb, 2));

                    totEnemiesNumb++;
                    break;

                case 2:
                    if (Random.Range(0, 2) > 0)
                        StartCoroutine(CreateEnemy(Random.Range(4, 8), startTime, totEnemiesNumb, Random.Range(1, 4)));
                    else
                        StartCoroutine(CreateEnemy(Random.Range(8, 12), startTime, totEnemiesNumb, 2));

                    totEnemiesNumb++;
                    break;

                case 3:
                    StartCoroutine(CreateEnemy(Random.Range(0, 4), startTime, totEnemiesNumb, 4));
                    totEnemiesNumb++;
                    break;
            }

            // After any extra spawn, the next wave must wait for CheckDist.
            distReached = false;

            // Counted like wave enemies, so the wave branch stays blocked until these are gone
            // too.
            enemiesNumb++;
            phase++;
        }
        else if (enemiesNumb <= 0 && stage == finalStage)
        {
            // The extra spawns are finished and enemies are gone on the last stage, so the level
            // ends.
            waveTxt.text = "Level Completed";
            waveObj.SetActive(true);
            SetLevelCompleted();
        }
        else if (enemiesNumb <= 0)
        {
            // Walk pending: poll the player's position until the target distance is covered.
            distcheck = CheckDist();
            StartCoroutine(distcheck);
        }
    }

    IEnumerator CheckDist()
    {
        startPos = player.position.x;
        // The arrow stays visible until DesetArrow runs 2 s after the target is reached.
        arrow.SetActive(true);

        for (; ; )
        {
            yield return new WaitForSeconds(2.0f);

            // For example, with startPos 200 and deltaDist 50 this fires once x is below 150.
            if (player.position.x < (startPos - deltaDist))
            {
                distReached = true;
                // distReached is already true, so this launches the next wave if enemiesNumb is
                // zero or below.
                ManageEnemies();
                Invoke("DesetArrow", 2.0f);
                // Ends the loop; otherwise ManageEnemies would be called every 2 s while the
                // player stays past the target.
                StopCoroutine(distcheck);
            }
        }
    }

    void DesetArrow()
    {
        // Invoked by name from CheckDist.
        arrow.SetActive(false);
    }
}
