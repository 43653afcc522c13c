/*
 * Checks the player inside a level: moving and turning, loading and switching weapons, melee,
 * rifle and shotgun fire, grenades, cars, damage and the saved sensitivity. InLevel loads a level
 * with a chosen weapons string and stops the level controller's coroutines. Each test then places
 * its own enemies and cars.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Harness;

public class PlayerTests
{
    static Harness InLevel(string weapons, int grenades = 1, int level = 2)
    {
        var h = new Harness(() => { PlayerPrefs.SetInt("grenades", grenades); PlayerPrefs.SetString("weapons", weapons); });
        h.Level(level);
        Find<LEVELCNTRL>("Level").StopAllCoroutines();
        return h;
    }

    /// <summary>
    /// Counts a sound in lines that start with "  sounds: ". The rest of each line is split on ",
    /// "; an entry equal to the name counts 1, and "name xN" counts N. So "  sounds: hit1 x3, hit2"
    /// gives 3 for hit1, and "step" never counts "step1".
    /// </summary>
    static int Heard(Harness h, string sound) =>
        h.Out.ToString().Split('\n').Where(l => l.StartsWith("  sounds: "))
            .SelectMany(l => l.Substring(10).Split(", "))
            .Where(s => s == sound || s.StartsWith(sound + " x"))
            .Sum(s => s == sound ? 1 : int.Parse(s.Substring(sound.Length + 2)));

    [Fact]
    public void TheStickMovesThePlayerAndTheDragTurnsHim()
    {
        // Two seconds of "move 0 1" end at x -11 to -8 with z about 0, so the player starts facing
        // -x (heading 270). "turn 300" then brings the heading to 0.
        var h = InLevel("1");
        h.Do("move 0 1", "wait 2", "stop");
        Assert.InRange(Player.transform.position.x, -11f, -8f);
        Assert.Equal(0f, Player.transform.position.z, 1);
        h.Do("turn 300");
        Assert.Equal(0f, Player.transform.eulerAngles.y, 1);
    }

    [Fact]
    public void TheWeaponsOwnedAreLoadedAndAMeleeWeaponKills()
    {
        // "17" loads bat and shotgun and sets hasGun. The bat must kill an enemy 1.2 m ahead
        // within 2 s, with at least two hit sounds and one kill. With a type 10 enemy in reach,
        // hitPressed must then stay true at every 0.2 s check.
        var h = InLevel("17");
        Assert.Equal(new[] { PlayerControl.Weapon.bat, PlayerControl.Weapon.shotgun }, Control.weps);
        Assert.True(PlayerControl.hasGun);
        var enemy = Enemy(1.2f);
        h.Game.Run(2);
        Assert.True(enemy.isDead);
        Assert.True(Heard(h, "hit1") + Heard(h, "hit2") >= 2);
        Assert.Equal(1, Find<LEVELCNTRL>("Level").kills);
        Enemy(1.2f, 10);
        for (int tick = 0; tick < 5; tick++)
        {
            h.Game.Run(0.2f);
            Assert.True(Player.GetComponent<Animator>().GetBool("hitPressed"));
        }
    }

    [Fact]
    public void TheRifleShootsAnEnemyAheadAndAnAmmoBoxAddsAmmo()
    {
        // "18" is bat and rifle; next draws the rifle with 30 rounds. With both drop chances at 1,
        // the type 2 enemy 8 m ahead must die to 2 to 4 shots of one round each. It must pay
        // moneyAmount and leave an ammo box, and walking onto the box adds 30 rounds.
        var h = InLevel("18");
        h.Do("next");
        Assert.Equal(PlayerControl.Weapon.rifle, Control.curWep);
        Assert.Equal("Ammo: 30", Text("Ammo"));
        var level = Find<LEVELCNTRL>("Level");
        level.ammoProb = 1;
        LEVELCNTRL.moneyProb = 1;
        int cash = PlayerPrefs.GetInt("cash");
        var enemy = Enemy(8, 2);
        h.Game.Run(2);
        Assert.True(enemy.isDead);
        int shots = Heard(h, "rifleShot");
        Assert.InRange(shots, 2, 4);
        Assert.Equal("Ammo: " + (30 - shots), Text("Ammo"));
        Assert.Equal(cash + LEVELCNTRL.moneyAmount, PlayerPrefs.GetInt("cash"));
        Assert.NotNull(Find("AmmoBox(Clone)"));
        h.Do("move 0 1", "wait 3", "stop");
        Assert.Null(Find("AmmoBox(Clone)"));
        Assert.Equal("Ammo: " + (60 - shots), Text("Ammo"));
        Assert.Equal(1, Heard(h, "collect"));
    }

    [Fact]
    public void AnEmptyGunClicks()
    {
        var h = InLevel("18");
        h.Do("next");
        // With no rifle ammo the gun must click exactly once, fire nothing and leave the enemy
        // alive.
        PlayerControl.rifleAmmo = 0;
        var enemy = Enemy(8);
        h.Game.Run(1);
        Assert.False(enemy.isDead);
        Assert.Equal(1, Heard(h, "emptyClick"));
        Assert.Equal(0, Heard(h, "rifleShot"));
    }

    /// <summary>
    /// Each character is looked up as one weapon, in order: 1 is bat, 8 is rifle and 2 is
    /// twoHammers, while x, 9 and 0 add none. The switch buttons must be enabled with three weapons
    /// and disabled with one.
    /// </summary>
    [Theory]
    [InlineData("1", false, new[] { PlayerControl.Weapon.bat })]
    [InlineData("1x9820", true, new[] { PlayerControl.Weapon.bat, PlayerControl.Weapon.rifle, PlayerControl.Weapon.twoHammers })]
    public void TheWeaponsStringIsReadADigitAWeapon(string weapons, bool canSwitch, PlayerControl.Weapon[] expected)
    {
        InLevel(weapons);
        Assert.Equal(expected, Control.weps);
        Assert.Equal(canSwitch, Find<Button>("NextWep").interactable);
        Assert.Equal(canSwitch, Find<Button>("preWep").interactable);
    }

    [Fact]
    public void SwitchingWrapsAtBothEnds()
    {
        // "123" loads bat, twoHammers and axe. prev from bat wraps to axe and next from axe wraps
        // to bat; showing the axe hides the bat.
        var h = InLevel("123");
        h.Do("prev");
        Assert.Equal(PlayerControl.Weapon.axe, Control.curWep);
        Assert.True(Control.axe.activeSelf);
        Assert.False(Control.batWep.activeSelf);
        h.Do("next");
        Assert.Equal(PlayerControl.Weapon.bat, Control.curWep);
        h.Do("next");
        Assert.Equal(PlayerControl.Weapon.twoHammers, Control.curWep);
        Assert.True(Control.hammerLWep.activeSelf && Control.hammerRWep.activeSelf);
    }

    [Fact]
    public void TheShotgunFiresFromStartToStopAndReloads()
    {
        var h = InLevel("17");
        // "fire" holds the trigger until "release". Within 6 s there are at least 8 shots and one
        // reload; after 20 s there are exactly 16 shots and still one reload, so firing ends at
        // 16. After release nothing more is heard.
        h.Do("next", "fire", "wait 6");
        Assert.True(Heard(h, "shotgunShot") >= 8);
        Assert.Equal(1, Heard(h, "reloadShotgun"));
        h.Do("wait 14");
        Assert.Equal(16, Heard(h, "shotgunShot"));
        Assert.Equal(1, Heard(h, "reloadShotgun"));
        h.Do("release");
        int shots = Heard(h, "shotgunShot");
        h.Do("wait 3");
        Assert.Equal(shots, Heard(h, "shotgunShot"));
    }

    [Fact]
    public void ShotgunPelletsSetOffTheGrenadeCrate()
    {
        var h = InLevel("17");
        var crate = Find("GrenadeCrate").transform.position;
        // The enemy stands 3 m along -x and 2 m along z from the crate. One burst (fire, then
        // release) must destroy the crate and kill the enemy.
        var enemy = ObjectPoolController.Instance.GiveZombie(crate + new Vector3(-3, 0, 2), Quaternion.identity, 0);
        enemy.SetActive(true);
        h.Do("next", "fire", "release");
        Assert.Null(Find("GrenadeCrate"));
        Assert.True(enemy.GetComponent<BPHealthZpmbie>().isDead);
    }

    [Fact]
    public void AThrownGrenadeIsCountedAndItsBlastKills()
    {
        var h = InLevel("1");
        // After 2 s the only grenade is thrown. The pref and GrenNum drop to 0 and the button is
        // disabled, so a later "grenade" command is refused.
        h.Do("wait 2", "grenade");
        Assert.Equal(0, PlayerPrefs.GetInt("grenades"));
        Assert.Equal("0", Text("GrenNum"));
        Assert.False(Find<Button>("Grenade").interactable);
        h.Game.Run(1.2f);
        var grenade = Find("ThrownGrenade(Clone)");
        Assert.True(grenade.transform.position.x < -5);
        // Once the grenade is past x -5: an enemy 1 m away dies, a type 10 enemy 4 m away is left
        // at 37 health, and the grenade is deactivated.
        var near = Enemy(0).transform;
        near.position = grenade.transform.position + Vector3.forward;
        var boss = Enemy(0, 10).transform;
        boss.position = grenade.transform.position + Vector3.forward * 4;
        h.Game.Run(1);
        Assert.True(near.GetComponent<BPHealthZpmbie>().isDead);
        Assert.Equal(37, boss.GetComponent<BPHealthZpmbie>().health, 0);
        Assert.False(grenade.activeSelf);
        h.Do("grenade");
        Assert.Contains("Grenade can't be touched.", h.Out.ToString());
    }

    [Fact]
    public void ACarRunsOverAnEnemyInItsLane()
    {
        var h = InLevel("1");
        // Twelve seconds let the road spawn a car or truck on its own. lanes[0].Spawn then puts a
        // car exactly at the lane's origin, which is how it is found. Within 1 s the enemy 10 m
        // along -x must die, the car must turn non-kinematic and a crash sound must play.
        h.Game.Run(12);
        Assert.True(Find("Car(Clone)") || Find("Truck(Clone)"));
        var lane = Find<RoadManager>("ROADMANAGER").lanes[0];
        var enemy = ObjectPoolController.Instance.GiveZombie(lane.transform.position + new Vector3(-10, 0, 0), Quaternion.identity, 0);
        enemy.SetActive(true);
        lane.Spawn();
        var car = Object.FindObjectsOfType(typeof(CarMove)).Cast<CarMove>().First(c => c.transform.position == lane.transform.position);
        h.Game.Run(1);
        Assert.True(enemy.GetComponent<BPHealthZpmbie>().isDead);
        Assert.False(car.GetComponent<Rigidbody>().isKinematic);
        Assert.True(Heard(h, "crash1") + Heard(h, "crash2") >= 1);
    }

    /// <summary>
    /// cars[0] is the small car and cars[1] the big one. Type 10 dies only to the big car; type 12
    /// survives the small car and must leave its velocity at zero.
    /// </summary>
    [Theory]
    [InlineData(10, false, false)]
    [InlineData(10, true, true)]
    [InlineData(12, false, false)]
    public void ABossIsKilledOnlyByABigCar(int type, bool bigCar, bool killed)
    {
        var h = InLevel("1");
        var lane = Find<RoadManager>("ROADMANAGER").lanes[0];
        var enemy = ObjectPoolController.Instance.GiveZombie(lane.transform.position + new Vector3(-10, 0, 0), Quaternion.identity, type);
        enemy.SetActive(true);
        var car = Object.Instantiate(lane.cars[bigCar ? 1 : 0], lane.transform.position, lane.transform.rotation);
        car.GetComponent<CarMove>().end = lane.end;
        h.Game.Run(1);
        Assert.Equal(killed, enemy.GetComponent<BPHealthZpmbie>().isDead);
        if (type == 12) Assert.Equal(Vector3.zero, car.GetComponent<Rigidbody>().velocity);
    }

    /// <summary>
    /// Places a car from lane 0 6 m along +x from the player, turned as the lane is and aimed at
    /// the lane's end.
    /// </summary>
    static CarMove CarAtPlayer(bool big)
    {
        var lane = Find<RoadManager>("ROADMANAGER").lanes[0];
        var car = Object.Instantiate(lane.cars[big ? 1 : 0], Player.transform.position + new Vector3(6, 0, 0), lane.transform.rotation);
        car.GetComponent<CarMove>().end = lane.end;
        return car.GetComponent<CarMove>();
    }

    /// <summary>
    /// Health starts at 90 and each small car takes 37: 53, then 16, then -21 on the third hit. The
    /// third hit ends the game with its text and flag, the camera at 3.5 up and 6 back, and showAd
    /// 1. A fourth car must leave health at -21.
    /// </summary>
    [Fact]
    public void ThreeCarHitsKillThePlayerAndTheGameIsOver()
    {
        var h = InLevel("1");
        var cam = Camera.main.GetComponent<cameraCNTRL>();
        var health = Player.GetComponent<PlayerManager>();
        for (int hit = 1; hit <= 3; hit++)
        {
            CarAtPlayer(false);
            h.Game.Run(1);
            Assert.Equal(90 - 37 * hit, health.health, 1);
        }
        Assert.Equal("Game Over", Find<LEVELCNTRL>("Level").waveTxt.text);
        Assert.True(Find<GameManager>("Level").gameover);
        Assert.Equal(3.5f, cam.upwards);
        Assert.Equal(6f, cam.backwards);
        Assert.Equal(1, ApplicationModel1.showAd);
        CarAtPlayer(false);
        h.Game.Run(1);
        Assert.Equal(-21f, health.health, 1);
    }

    [Fact]
    public void ABigCarKillsThePlayerAtOnce()
    {
        // One big car must bring health to 0 or below and show Game Over at once.
        var h = InLevel("1");
        CarAtPlayer(true);
        h.Game.Run(1);
        Assert.True(Player.GetComponent<PlayerManager>().health <= 0);
        Assert.Equal("Game Over", Find<LEVELCNTRL>("Level").waveTxt.text);
    }

    [Fact]
    public void TheSensitivitySetIsSavedAndLoadedInTheNextLevel()
    {
        // "sens 0.8" sets rotateSpeed at once and is saved. In the next level the Sensitivity
        // slider and rotateSpeed must both start at 0.8.
        var h = InLevel("1");
        h.Do("sens 0.8");
        Assert.Equal(0.8f, Control.tc.rotateSpeed);
        h.Level(3);
        Assert.Equal(0.8f, Find<Slider>("Sensitivity").value);
        Assert.Equal(0.8f, Control.tc.rotateSpeed);
    }
}
