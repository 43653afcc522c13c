/*
 * Plays levels through to the end with the Harness. It checks how the first wave spawns, the Level
 * Completed outcome and the progress saved under FirstMonthCompleted.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using static Harness;

public class LevelTests
{
    /// <summary>
    /// At progress 1, level 2's first wave must bring three enemies 20 to 60 m away (square
    /// distances 400 to 3600). Finishing must raise progress to 2, disable the player and set
    /// showAd to 1.
    /// </summary>
    [Fact]
    public void PlayingLevelTwoThroughCompletesItAndSavesProgress()
    {
        var h = new Harness(() => { PlayerPrefs.SetInt("grenades", 1); PlayerPrefs.SetString("weapons", "1"); PlayerPrefs.SetInt("FirstMonthCompleted", 1); });
        h.Level(2);
        var level = Find<LEVELCNTRL>("Level");
        h.Game.Run(6);
        Assert.Equal(3, Radar.Instance.enemies.Count);
        Assert.All(Radar.Instance.enemies, e => Assert.InRange((e.position - Player.transform.position).sqrMagnitude, 400, 3600));
        Assert.True(h.PlayThrough(900));
        Assert.Contains("+ Arrow: walk on", h.Out.ToString());
        Assert.True(level.kills >= 20);
        Assert.Equal(2, PlayerPrefs.GetInt("FirstMonthCompleted"));
        Assert.False(Control.enabled);
        Assert.Equal(1, ApplicationModel1.showAd);
    }

    /// <summary>
    /// Finishing level 1 with progress 5 already saved must leave it at 5.
    /// </summary>
    [Fact]
    public void ProgressIsNeverLowered()
    {
        var h = new Harness(() => { PlayerPrefs.SetInt("grenades", 1); PlayerPrefs.SetInt("FirstMonthCompleted", 5); });
        h.Level(1);
        Assert.True(h.KillThrough(600));
        Assert.Equal(5, PlayerPrefs.GetInt("FirstMonthCompleted"));
    }

    /// <summary>
    /// GameOver comes first, so reaching Level Completed later must write no progress key at all.
    /// </summary>
    [Fact]
    public void ALevelFinishedAfterGameOverIsNotRecorded()
    {
        var h = new Harness(() => PlayerPrefs.SetInt("grenades", 1));
        h.Level(1);
        Find<GameManager>("Level").GameOver();
        Assert.Equal("Game Over", Text("WaveText"));
        Assert.True(h.KillThrough(600));
        Assert.False(PlayerPrefs.HasKey("FirstMonthCompleted"));
    }

    [Fact]
    public void AWaveWithNoSpawnPointAheadComesFromOneNearThePlayer()
    {
        var h = new Harness(() => PlayerPrefs.SetInt("grenades", 1));
        h.Level(3);
        // At x -1190 no spawn point passes SuitableSpawnTester, so the wave must come from near
        // the player: every enemy counted is present and each is within about 70 m.
        Player.transform.position = new Vector3(-1190, 0, 0);
        h.Game.Run(7);
        Assert.Empty(SuitableSpawnTester.suitSpawns);
        Assert.NotEmpty(Radar.Instance.enemies);
        Assert.Equal(Find<LEVELCNTRL>("Level").enemiesNumb, Object.FindObjectsOfType(typeof(AIScript)).Length);
        Assert.All(Radar.Instance.enemies, e => Assert.InRange((e.position - Player.transform.position).sqrMagnitude, 0, 5000));
    }

    public static TheoryData<string> Scenes =>
        new TheoryData<string>(Enumerable.Range(1, 30).Select(n => "e1m" + n).Append("OfficeAssault"));

    [Theory]
    [MemberData(nameof(Scenes))]
    public void EveryLevelRunsFromItsFirstWaveToLevelCompleted(string scene)
    {
        // curLevel 7 holds for every scene loaded by name, so each scene must save 7, whatever its
        // own number.
        var h = new Harness(() => { PlayerPrefs.SetInt("grenades", 1); PlayerPrefs.SetInt("curLevel", 7); });
        h.Do("scene " + scene);
        Assert.True(h.KillThrough(1200));
        Assert.Equal(7, PlayerPrefs.GetInt("FirstMonthCompleted"));
    }
}
