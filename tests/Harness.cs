using System;
using System.IO;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the game as the host does, with PlayerPrefs in a file of the tests' own, cleared first,
/// and a seeded Random.
/// </summary>
public class Harness
{
    public readonly StringWriter Out = new StringWriter();
    public readonly Game Game;

    static Harness()
    {
        Environment.SetEnvironmentVariable("PLAYERPREFS_PATH", Path.Combine(Path.GetTempPath(), "game-tests-" + Environment.ProcessId, "playerprefs.json"));
    }

    public Harness(Action prefs = null, int seed = 1)
    {
        PlayerPrefs.DeleteAll();
        prefs?.Invoke();
        UnityEngine.Random.InitState(seed);
        ApplicationModel1.showAd = 0;
        PlayerControl.hasGun = false;
        Console.SetOut(Out);
        Game = new Game(Out);
    }

    public bool Completed => Out.ToString().Contains("+ WaveText: Level Completed");

    public void Do(params string[] commands)
    {
        foreach (var c in commands) Game.Command(c);
    }

    public static GameObject Find(string name) => GameObject.Find(name);

    public static T Find<T>(string name) => GameObject.Find(name).GetComponent<T>();

    public static string Text(string name) =>
        Find(name)?.GetComponent<TextMeshProUGUI>()?.text ?? Find(name)?.GetComponent<Text>()?.text;

    public static GameObject Player => GameObject.FindGameObjectWithTag("Player");

    public static PlayerControl Control => Player.GetComponent<PlayerControl>();

    /// <summary>Loads a level's scene as its button does.</summary>
    public void Level(int n)
    {
        PlayerPrefs.SetInt("curLevel", n);
        Do("scene e1m" + n);
    }

    /// <summary>Places an enemy of the pool in front of the player, as CreateEnemy does, at the given distance.</summary>
    public static BPHealthZpmbie Enemy(float distance, int type = 0)
    {
        var t = Player.transform;
        var enemy = ObjectPoolController.Instance.GiveZombie(t.position + t.forward * distance, Quaternion.identity, type);
        enemy.GetComponent<Animator>().enabled = true;
        enemy.SetActive(true);
        LEVELCNTRL.enmiesTrans.Add(enemy.transform);
        return enemy.GetComponent<BPHealthZpmbie>();
    }

    /// <summary>The turn command that faces the player to the given heading.</summary>
    public static string TurnTo(float heading)
    {
        float delta = Mathf.Repeat(heading - Player.transform.eulerAngles.y + 180, 360) - 180;
        return "turn " + (delta / Player.GetComponent<PlayerControl>().tc.rotateSpeed).ToString(System.Globalization.CultureInfo.InvariantCulture);
    }

    /// <summary>Plays as a user would: faces the nearest enemy in reach, and walks on while the arrow shows.</summary>
    public bool PlayThrough(float seconds)
    {
        for (float end = Time.time + seconds; Time.time < end;)
        {
            if (Completed) return true;
            var p = Player.transform;
            var near = Radar.Instance.enemies.OrderBy(e => (e.position - p.position).sqrMagnitude).FirstOrDefault();
            if (near && (near.position - p.position).magnitude < 3.6f)
                Do("stop", TurnTo(Quaternion.LookRotation(near.position - p.position).eulerAngles.y));
            else if (Find("Arrow"))
                Do(TurnTo(270), "move 0 1");
            else
                Do("stop");
        }
        return false;
    }

    /// <summary>Kills each enemy that comes within 10 m, and walks on while the arrow shows.</summary>
    public bool KillThrough(float seconds)
    {
        for (float end = Time.time + seconds; Time.time < end;)
        {
            if (Completed) return true;
            foreach (var e in Radar.Instance.enemies.Where(e => (e.position - Player.transform.position).magnitude < 10).ToList())
                e.GetComponent<BPHealthZpmbie>().DecreaseHealth(999, e, 0, Vector3.zero, 1);
            if (Find("Arrow")) Do(TurnTo(270), "move 0 1");
            else Do("stop");
        }
        return Completed;
    }
}
