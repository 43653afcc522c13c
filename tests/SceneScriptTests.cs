/*
 * Checks the scripts around the player in level 2 with the level's coroutines stopped. It covers
 * the following camera, the back wall, the arrow and wave text, the rifle's sight and flash, and
 * footsteps.
 */
using UnityEngine;
using Xunit;
using static Harness;

public class SceneScriptTests
{
    static Harness InLevel(string weapons = "1")
    {
        var h = new Harness(() => { PlayerPrefs.SetInt("grenades", 1); PlayerPrefs.SetString("weapons", weapons); });
        h.Level(2);
        Find<LEVELCNTRL>("Level").StopAllCoroutines();
        return h;
    }

    [Fact]
    public void TheCameraFollowsBehindThePlayerAndPullsBackWhenHeDies()
    {
        var h = InLevel();
        // After a walk the camera must sit within 0.5 of the point 2.5 up and 5 behind the player,
        // looking at Head. Ten seconds after a 999 damage hit it must sit 3.5 up and 6 behind.
        h.Do("move 0 1", "wait 3", "stop", "wait 2");
        var cam = Camera.main.transform;
        var p = Player.transform;
        Assert.True((cam.position - (p.position + Vector3.up * 2.5f - p.forward * 5)).magnitude < 0.5f);
        Assert.True(Vector3.Dot(cam.forward, (Find("Head").transform.position - cam.position).normalized) > 0.99f);
        Player.GetComponent<PlayerManager>().InjectDamage(Vector3.forward, 999);
        h.Game.Run(10);
        Assert.True((cam.position - (p.position + Vector3.up * 3.5f - p.forward * 6)).magnitude < 0.5f);
    }

    [Fact]
    public void TheBackWallKeepsSixtyBehindThePlayer()
    {
        // The wall stays 60 m along +x from the player. "turn 600", twice the 90 degrees of "turn
        // 300", faces the player toward the wall, and 20 s of walking must still leave him 0.4
        // short of it.
        var h = InLevel();
        var wall = Find("BackWall").transform;
        h.Game.Run(4);
        Assert.Equal(60f, wall.position.x - Player.transform.position.x, 1);
        h.Do("move 0 1", "wait 5", "stop", "wait 1");
        Assert.Equal(60f, wall.position.x - Player.transform.position.x, 1);
        h.Do("turn 600", "move 0 1", "wait 20", "stop");
        Assert.True(Player.transform.position.x < wall.position.x - 0.4f);
    }

    [Fact]
    public void TheArrowPointsByThePlayersHeadingAndTextsFade()
    {
        var h = InLevel();
        var arrow = Find("Canvas").transform.Find("Arrow").gameObject;
        arrow.SetActive(true);
        // At heading 0 the arrow's z angle must be 180. WaveText still shows at 1.5 s and is gone
        // by 2.2 s.
        h.Do("turn 300");
        Assert.Equal(180f, arrow.transform.eulerAngles.z, 1);
        Assert.Equal("Level 2", Text("WaveText"));
        h.Game.Run(1.5f);
        Assert.NotNull(Find("WaveText"));
        h.Game.Run(0.7f);
        Assert.Null(Find("WaveText"));
    }

    [Fact]
    public void TheRiflesMuzzleFlashesAndItsSightReachesTheEnemy()
    {
        // The sight line appears a second after the rifle is drawn and is 15 long. With an enemy 6
        // m ahead, the flash must show within ten 0.02 s steps and the sight must end between 4
        // and 6. The flash is off again a second later.
        var h = InLevel("18");
        h.Do("next");
        var line = Find("Sight").GetComponent<LineRenderer>();
        var flash = Find("RifleMuzzle").GetComponent<MeshRenderer>();
        Assert.False(line.enabled);
        h.Do("wait 1");
        Assert.True(line.enabled);
        Assert.Equal(15f, line.positions[1].z);
        Enemy(6);
        bool flashed = false;
        for (int i = 0; i < 10; i++)
        {
            h.Game.Run(0.02f);
            flashed |= flash.enabled;
            if (flashed) break;
        }
        Assert.True(flashed);
        Assert.InRange(line.positions[1].z, 4f, 6f);
        h.Game.Run(1);
        Assert.False(flash.enabled);
    }

    [Fact]
    public void FootstepsSoundOnTheRoadAsThePlayerWalks()
    {
        var h = InLevel();
        h.Do("move 0 1", "wait 4", "stop");
        var sounds = h.Out.ToString();
        Assert.Contains("step1", sounds);
        Assert.Contains("step2", sounds);
        Assert.Contains("footsteps", sounds);
    }
}
