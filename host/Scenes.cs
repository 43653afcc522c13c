// Stands in for the game's scene files: builds each scene's objects with the names, tags, layers,
// components, parents and Inspector values that the scripts read, and blank placeholders where
// art and sound would be.
using System;
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Each builder clears covers, creates the scene's objects, and wires fields and button listeners
/// directly in code. Game then finds these objects by the names given here.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// The masks below are built from these layers. The grenade mask is (1 &lt;&lt; 14) | (1
    /// &lt;&lt; 20) = 16384 + 1048576 = 1064960.
    /// </summary>
    public const int EnemyLayer = 14, GrenadeLayer = 17, CarLayer = 20, WallLayer = 9;

    /// <summary>Objects that, while shown, cover a button so that it can't be touched.</summary>
    public static readonly Dictionary<GameObject, GameObject[]> covers = new Dictionary<GameObject, GameObject[]>();

    /// <summary>
    /// Level 1 uses OfficeAssault1. Levels 2 to 30 use the type in LEVELCNTRL's assembly whose name
    /// matches "e1m" + n, ignoring case. "OfficeAssault" loads as level 1 with the OfficeAssault
    /// type.
    /// </summary>
    public static void Register()
    {
        SceneManager.Register("menu", Menu);
        SceneManager.Register("e1m1", () => Level(typeof(OfficeAssault1), 1));
        for (int n = 2; n <= 30; n++)
        {
            // C# shares one for-loop variable across iterations, so without this copy every
            // registered lambda would see n = 31.
            int level = n;
            // The type is looked up once at registration, and First throws here if no matching
            // name exists.
            var type = typeof(LEVELCNTRL).Assembly.GetTypes().First(t => t.Name.Equals("e1m" + n, StringComparison.OrdinalIgnoreCase));
            SceneManager.Register("e1m" + n, () => Level(type, level));
        }
        SceneManager.Register("OfficeAssault", () => Level(typeof(OfficeAssault), 1));
    }

    static GameObject Make(string name, Transform parent = null, bool ui = false)
    {
        // UI objects get a RectTransform from creation.
        var go = ui ? new GameObject(name, typeof(RectTransform)) : new GameObject(name);
        // Passing false keeps local values rather than world ones, so positions given by callers
        // are relative to the parent.
        if (parent != null) go.transform.SetParent(parent, false);
        return go;
    }

    /// <summary>
    /// Used for objects placed relative to a parent, such as the weapons, muzzles, legs and head on
    /// the player.
    /// </summary>
    static GameObject Make(string name, Transform parent, Vector3 localPosition)
    {
        var go = Make(name, parent);
        go.transform.localPosition = localPosition;
        return go;
    }

    static AudioClip Clip(string name) => new AudioClip(name);

    /// <summary>
    /// The optional set runs right after AddComponent, which lets callers fill Inspector fields
    /// inline; the component is returned for further wiring.
    /// </summary>
    static T Add<T>(GameObject go, Action<T> set = null) where T : Component
    {
        var c = go.AddComponent<T>();
        set?.Invoke(c);
        return c;
    }

    static TextMeshProUGUI Tmp(string name, Transform parent, string text = "") =>
        Add<TextMeshProUGUI>(Make(name, parent, true), t => t.text = text);

    /// <summary>
    /// Registers the button's covers. An empty coveredBy list means nothing ever covers it. A later
    /// assignment to the same key replaces the list, as the level buttons do.
    /// </summary>
    static Button Button(string name, Transform parent, Action onClick, params GameObject[] coveredBy)
    {
        var b = Add<Button>(Make(name, parent, true));
        b.onClick.AddListener(onClick);
        covers[b.gameObject] = coveredBy;
        return b;
    }

    /// <summary>
    /// Gives an object an Animation and a FadeEffect with the given time in seconds.
    /// </summary>
    static void Fade(GameObject go, float time)
    {
        Add<Animation>(go);
        Add<FadeEffect>(go, f => f.time = time);
    }

    static void Menu()
    {
        // Every builder starts with an empty covers table, so entries from the previous scene's
        // objects don't carry over.
        covers.Clear();
        var cam = Make("Main Camera");
        cam.tag = "MainCamera";
        Add<Camera>(cam);
        Add<Animator>(cam);
        Add<AudioSource>(cam);

        var root = Make("Menu", null, true);
        // Disabled at build time, so Game reports "Menu: animation playing" only once something
        // enables it.
        Add<Animator>(root, a => a.enabled = false);
        var menu = Add<MenuControl>(Make("MenuControl", root.transform));
        menu.hammersPrize = 50; menu.sammutinPrize = 30; menu.axePrize = 80; menu.tomasPrize = 120;
        menu.swordPrize = 150; menu.shotgunPrize = 200; menu.riflePrize = 300; menu.grenPrize = 10;
        menu.noFunds = Clip("noFunds");
        menu.gotNewStuff = Clip("gotNewStuff");
        var cash = Tmp("cash", root.transform);
        menu.completeLevels = Tmp("CompleteLevels", root.transform).gameObject;
        Add<Animation>(Make("noFunds", root.transform, true));
        Button("ShopButton", root.transform, menu.ShowHideShop);
        Button("LevelsButton", root.transform, menu.ShowLevels);

        var main = Make("main", root.transform, true);
        var map = Make("map", root.transform, true);
        var cityLevels = Make("cityLevels", root.transform, true);
        var forestLevels = Make("forestLevels", root.transform, true);
        var lockki = Add<Image>(Make("lockki", forestLevels.transform, true)).gameObject;
        var actions = Add<MenuActions>(Make("MenuActions", root.transform), a =>
        {
            a.main = main; a.map = map; a.cityLevels = cityLevels; a.forestLevels = forestLevels;
            a.delay = 0.3f; a.lockki = lockki;
            a.aSource = Add<AudioSource>(a.gameObject, s => s.clip = Clip("click"));
        });
        Add<Animation>(actions.gameObject);
        Button("Play", main.transform, actions.Play);
        // Deeper menu buttons list the earlier panels as covers. For example, CityBack can't be
        // touched while main or map is active, and ForestBack also waits for cityLevels to hide.
        Button("City", map.transform, actions.SelectCity, main);
        Button("Forest", map.transform, actions.SelectForest, main);
        Button("MapBack", map.transform, actions.MapBack, main);
        Button("CityBack", cityLevels.transform, actions.CityBack, main, map);
        Button("ForestBack", forestLevels.transform, actions.ForestBack, main, map, cityLevels);

        var panel = Make("LevelPnl_2", cityLevels.transform, true);
        Add<Animator>(panel);
        Add<ScrollRect>(panel);
        Add<LevelScrolli>(panel);
        for (int n = 1; n <= 30; n++)
        {
            // This per-iteration copy gives each LoadLevel lambda its own level number.
            int level = n;
            var button = Button("Level" + n, panel.transform, () => menu.LoadLevel(level), main, map);
            // Level1 has no lock image, so only main and map cover it.
            if (n == 1) continue;
            var lockImage = Add<Image>(Make("Lock" + n, button.transform, true)).gameObject;
            // Level n's lock checks level n - 1. The button's covers entry is then replaced, so
            // Level5 is covered by Lock5, main and map together.
            Add<CheckForLockedItem>(lockImage, c => c.openLevel = level - 1);
            covers[button.gameObject] = new[] { lockImage, main, map };
        }

        var shop = Make("shoppi", root.transform, true);
        Add<Animator>(shop);
        var marks = new Dictionary<string, GameObject>();
        // Shop codes 2 to 8 go to ActivateConfirm. Each item button gets an "…Equipped" mark whose
        // IsEquipped key names the item, and Game lists shown marks as equipped.
        foreach (var (code, key) in new[] { (2, "hammers"), (3, "axe"), (4, "fire"), (5, "tomas"), (6, "sword"), (7, "shotgun"), (8, "rifle") })
        {
            var item = Button("Buy" + code, shop.transform, () => menu.ActivateConfirm(code));
            var mark = Make(key + "Equipped", item.transform, true);
            Add<Image>(mark);
            Add<IsEquipped>(mark, e => e.item = key);
            marks[key] = mark;
        }
        // Each mark is also handed to the menu under its item's field, looked up by the same key
        // as above.
        menu.hammerEqu = marks["hammers"]; menu.axeEqu = marks["axe"]; menu.fireEqu = marks["fire"]; menu.tomasEqu = marks["tomas"];
        menu.swordEqu = marks["sword"]; menu.shotgunEqu = marks["shotgun"]; menu.rifleEqu = marks["rifle"];
        // The grenade purchase goes through its own confirm dialog, opened with 0.
        Button("BuyGrenades", shop.transform, () => menu.ActivateGrenadeConfirm(0));
        menu.grenPrizeTMP = Tmp("GrenPrize", shop.transform, "10 $");
        menu.grenAmountShop = Tmp("GrenAmountShop", shop.transform, "1");

        // The listener reads rewards when clicked, not when built, so the button can exist before
        // the component it calls is assigned on the lines below.
        AppodealRewards rewards = null;
        var videoButton = Button("VideoButton", shop.transform, () => rewards.ShowReward());
        var grenButText = Add<Text>(Make("VideoText", videoButton.transform, true));
        var rewardText = Tmp("RewardText", root.transform);
        Fade(rewardText.gameObject, 2);
        // The reward text is shared by both video rewards; it is faded over 2 seconds and starts
        // hidden.
        rewardText.gameObject.SetActive(false);
        rewards = Add<AppodealRewards>(Make("Rewards", root.transform), r =>
        {
            r.showReward = rewardText.gameObject; r.rewButton = videoButton.gameObject;
            r.grenAmountShop = menu.grenAmountShop; r.grenButText = grenButText;
        });

        var cashVideo = Make("CashVideo", shop.transform, true);
        var cashReward = Add<CashReward>(cashVideo, c =>
        {
            c.butText = Add<Text>(Make("CashVideoText", cashVideo.transform, true), t => t.text = "WATCH A VIDEO AND EARN 50 CASH NOW!");
            c.showReward = rewardText.gameObject; c.rewButton = cashVideo; c.cashtext = cash; c.grenButText = grenButText;
        });
        // This Button is added straight to the object, not through Button(...), so CashVideo has
        // no covers entry and Touchable never treats it as covered.
        Add<Button>(cashVideo).onClick.AddListener(cashReward.ShowReward);

        menu.confirm = Make("confirm", root.transform, true);
        menu.askText = Tmp("AskText", menu.confirm.transform);
        // Both Yes buttons buy first and then cancel, so the dialog closes after the purchase.
        Button("Yes", menu.confirm.transform, () => { menu.BuyStuff(); menu.Cancel(); });
        Button("No", menu.confirm.transform, menu.Cancel);
        // Both confirm dialogs start hidden; the shop's Activate… calls are what show them.
        menu.confirm.SetActive(false);
        menu.confirmGren = Make("confirmGren", root.transform, true);
        menu.grenAmount = Tmp("GrenAmount", menu.confirmGren.transform, "1");
        menu.grenCost = Tmp("GrenCost", menu.confirmGren.transform);
        Button("More", menu.confirmGren.transform, menu.Increase);
        Button("Less", menu.confirmGren.transform, menu.Decrease);
        Button("YesGren", menu.confirmGren.transform, () => { menu.BuyStuff(); menu.Cancel(); });
        Button("NoGren", menu.confirmGren.transform, menu.Cancel);
        menu.confirmGren.SetActive(false);

        // Builds three figures, each with an Animator and a Photo_Animator on the same object.
        for (int i = 0; i < 3; i++)
            Add<Photo_Animator>(Add<Animator>(Make("Figure" + i, root.transform)).gameObject);
    }

    /// <summary>
    /// Prefabs are built inactive unless active is set, as Blood and Explosion are.
    /// </summary>
    static GameObject Prefab(string name, bool active = false)
    {
        var go = Make(name);
        go.SetActive(active);
        return go.MakePrefab();
    }

    /// <summary>
    /// Types 0 to 12 share one layout. A kinematic Body sits one unit up on the enemy layer and
    /// carries the collider, the rigidbody and DetectCar.
    /// </summary>
    static GameObject Zombie(int type, GameObject blood)
    {
        var z = Make("Zombie" + type);
        Add<Animator>(z, a => a.enabled = false);
        Add<AIScript>(z);
        // Integer division sets health for types below 10: type 0 has 5, type 3 has 6, type 9 has
        // 9. Types 10 to 12 are bosses with 40, and type 12 is also the big one for DetectCar.
        var health = Add<BPHealthZpmbie>(z, h => { h.maxHealth = type < 10 ? 5 + type / 2 : 40; h.isBoss = type >= 10; });
        var body = Make("Body", z.transform, new Vector3(0, 1, 0));
        body.layer = EnemyLayer;
        Add<SphereCollider>(body);
        Add<Rigidbody>(body, r => r.isKinematic = true);
        Add<DetectCar>(body, d => { d.hip = body.transform; d.bpzombie = health; d.bloods = new[] { blood }; d.isBig = type == 12; });
        z.SetActive(false);
        return z.MakePrefab();
    }

    static GameObject Car(string name, bool big)
    {
        var car = Make(name);
        car.layer = CarLayer;
        // The trigger box spans y 0 to 1.5 (centre 0.75, height 1.5), 4 long in x and 2 wide in z.
        // Trucks move at speed 18 and cars at 25.
        Add<BoxCollider>(car, b => { b.isTrigger = true; b.center = new Vector3(0, 0.75f, 0); b.size = new Vector3(4, 1.5f, 2); });
        Add<Rigidbody>(car, r => r.isKinematic = true);
        Add<CarMove>(car, c => { c.isBig = big; c.speed = big ? 18 : 25; });
        return car.MakePrefab();
    }

    static RoadManager Road(string name, float z, GameObject[] cars)
    {
        // The manager is built disabled, with two opposite lanes 2.5 either side of the road's z.
        var rm = Add<RoadManager>(Make(name), r => r.enabled = false);
        var west = Make(name + "_end_west", rm.transform, new Vector3(-1500, 0, z + 2.5f)).transform;
        var east = Make(name + "_end_east", rm.transform, new Vector3(150, 0, z - 2.5f)).transform;
        // This local function captures name, rm and cars, so each lane shares its road's car list
        // and parent.
        SpawnCar Lane(Vector3 start, float yaw, Transform end)
        {
            var lane = Add<SpawnCar>(Make(name + "_lane", rm.transform, start), l => { l.cars = cars; l.end = end; });
            lane.transform.rotation = Quaternion.Euler(0, yaw, 0);
            return lane;
        }
        // The first lane starts at x 150 with yaw -90, facing -x, and ends at the west end (x
        // -1500). The second runs the other way, from -1500 with yaw 90 towards the east end.
        rm.lanes = new[] { Lane(new Vector3(150, 0, z + 2.5f), -90, west), Lane(new Vector3(-1500, 0, z - 2.5f), 90, east) };
        return rm;
    }

    static GameObject Melee(string name, Transform player, float x, float damage, GameObject blood)
    {
        // Weapons hang beside the player at x ±0.5, height 1.1 and 0.2 ahead. PlayerClips records
        // these local positions in Start and moves the weapons back to them after each swing.
        var w = Make(name, player, new Vector3(x, 1.1f, 0.2f));
        Add<SphereCollider>(w, c => { c.isTrigger = true; c.radius = 0.3f; });
        Add<Rigidbody>(w, r => r.isKinematic = true);
        Add<MeleeHit>(w, m => { m.dama = damage; m.force = 1; m.bloods = new[] { blood }; m.hits = new[] { Clip("hit1"), Clip("hit2") }; });
        return w;
    }

    static MuzzleControl Gun(string name, Transform player, out GameObject gun)
    {
        // The gun sits at (0.3, 1.3, 0.4) on the player, with its muzzle 0.6 further forward. The
        // muzzle's MuzzleControl is returned and the gun object comes back through out.
        gun = Make(name, player, new Vector3(0.3f, 1.3f, 0.4f));
        var muzzle = Make(name + "Muzzle", gun.transform, new Vector3(0, 0, 0.6f));
        Add<MeshRenderer>(muzzle);
        return Add<MuzzleControl>(muzzle);
    }

    /// <summary>A level: the road towards -x with its spawn points and traffic, the player, the camera, the UI and the pools.</summary>
    public static void Level(Type controller, int number)
    {
        covers.Clear();
        var road = Make("Road");
        road.tag = "Asphalt";
        // The road box covers x from -2600 to 1400 and z from -100 to 100, with its top at y 0.
        // Its Asphalt tag matches the footstep tag set on the player below.
        Add<BoxCollider>(road, b => { b.center = new Vector3(-600, -0.5f, 0); b.size = new Vector3(4000, 1, 200); });

        var blood = Prefab("Blood", true);
        var explosion = Prefab("Explosion", true);
        var gunBlood = Make("GunBlood");
        for (int i = 0; i < 3; i++)
        {
            var gore = Make("Gore" + i, gunBlood.transform);
            Add<Rigidbody>(gore);
            Add<GoreThrow>(gore, g => g.force = 2);
        }
        // GunBlood and its three Gore children are deactivated together before the prefab is made.
        gunBlood.SetActive(false);
        gunBlood.MakePrefab();
        var grenade = Make("ThrownGrenade");
        Add<Rigidbody>(grenade, r => r.isKinematic = true);
        // The grenade's mask reaches enemies and cars only.
        Add<Grenade_explosion>(grenade, g => { g.explosion = explosion; g.time = 2; g.lMask = (1 << EnemyLayer) | (1 << CarLayer); });
        grenade.MakePrefab();
        var ammoBox = Make("AmmoBox");
        Add<SphereCollider>(ammoBox, c => { c.isTrigger = true; c.radius = 0.8f; c.center = new Vector3(0, 0.5f, 0); });
        Add<GrenadeBox>(ammoBox, g => g.time = 10);
        ammoBox.SetActive(false);
        ammoBox.MakePrefab();
        // Builds the 13 zombie types, 0 to 12, into one array.
        var zombies = Enumerable.Range(0, 13).Select(t => Zombie(t, blood)).ToArray();
        var pool = Make("Pool");
        Add<ObjectPoolController>(pool, p =>
        {
            p.zombies = zombies; p.gunBloods = new[] { gunBlood }; p.groundShot = Prefab("GroundShot");
            p.bulletLineFriend = Prefab("BulletLine"); p.grenade = grenade; p.ammoBox = ammoBox;
        });
        Add<PoolObjectsInterface>(pool, p =>
        {
            p.enemy1 = zombies[0]; p.jill = zombies[1]; p.parasite = zombies[2]; p.bloodShot = gunBlood;
            // Reads groundShot back from the ObjectPoolController added just above, so that
            // component must be added first.
            p.bloodSplat = Prefab("BloodSplat"); p.bloodHead = Prefab("BloodHead"); p.groungHit = pool.GetComponent<ObjectPoolController>().groundShot;
        });

        var player = Make("Player");
        player.tag = "Player";
        // A yaw of -90 faces the player towards -x, where the spawn points run.
        player.transform.rotation = Quaternion.Euler(0, -90, 0);
        Add<CharacterController>(player);
        Add<Animator>(player);
        Add<AudioSource>(player, s => s.clip = Clip("footsteps"));
        var voice = Add<AudioSource>(Make("Voice", player.transform));
        var aimTarget = Make("AimTarget", player.transform, new Vector3(0, 1.3f, 0.6f)).transform;
        var head = Make("Head", player.transform, new Vector3(0, 1.7f, 0)).transform;
        var gren = Make("GrenadeInHand", player.transform, new Vector3(0.4f, 1.5f, 0.2f));
        var rifleMuzzle = Gun("Rifle", player.transform, out var rifle);
        var sight = Make("Sight", rifle.transform, new Vector3(0, 0.1f, 0.3f));
        Add<LineRenderer>(sight, l => l.enabled = false);
        // The sight's mask is the enemy layer plus layer 0: (1 << 14) | 1 = 16385.
        Add<LaserFist>(sight, l => { l.dist = 15; l.lmask = (1 << EnemyLayer) | 1; });
        var shotgunMuzzle = Gun("Shotgun", player.transform, out var shotgun);
        var legs = new[] { Make("Leg1", player.transform, new Vector3(-0.2f, 0.3f, 0)), Make("Leg2", player.transform, new Vector3(0.2f, 0.3f, 0)) };

        var canvas = Make("Canvas", null, true);
        var waveObj = Tmp("WaveText", canvas.transform);
        Fade(waveObj.gameObject, 3);
        var ammo = Tmp("Ammo", canvas.transform);
        ammo.gameObject.SetActive(false);
        var ammoText = Tmp("AmmoPickup", canvas.transform, "+Ammo");
        Fade(ammoText.gameObject, 2);
        ammoText.gameObject.SetActive(false);
        // These listeners read pc when clicked, after it is assigned at PlayerControl creation
        // below.
        PlayerControl pc = null;
        var grenButton = Button("Grenade", canvas.transform, () => pc.CalcVelo());
        var grenNum = Add<Text>(Make("GrenNum", grenButton.transform, true));
        var grenNumSmall = Add<Text>(Make("GrenNumSmall", canvas.transform, true));
        Button("NextWep", canvas.transform, () => pc.SwitchGuns(false));
        Button("preWep", canvas.transform, () => pc.SwitchGuns(true));
        var fire = Add<PlayerFire>(player, f =>
        {
            f.aimTarget = aimTarget;
            f.muzzleFireShotgun = Add<ParticleSystem>(shotgunMuzzle.gameObject);
            f.muzzleFireAK47 = Add<ParticleSystem>(rifleMuzzle.gameObject);
            f.shotgunShot = Clip("shotgunShot"); f.ak47Shot = Clip("rifleShot"); f.reload = Clip("reload"); f.reloadShotgun = Clip("reloadShotgun");
        });
        Button("Fire", canvas.transform, fire.StartFire);
        // The sensitivity ranges from 0.05 to 1 and starts at 0.3. It is set before its listener
        // is added, so building the slider doesn't call ChangeSens.
        var slider = Add<Slider>(Make("Sensitivity", canvas.transform, true), s => { s.minValue = 0.05f; s.maxValue = 1; s.value = 0.3f; });
        var touch = Add<touchCntrl>(Make("TouchArea", canvas.transform, true), t => { t.rotateSpeed = 0.3f; t.player = player.transform; });
        // The stick is placed at (150, 150). Game's move command offsets its presses from this
        // position.
        Add<Joystick>(Make("Joystick", canvas.transform, true)).transform.position = new Vector3(150, 150, 0);
        Add<Radar>(Make("Radar", canvas.transform, true));
        var arrow = Make("Arrow", canvas.transform, true);
        Add<Image>(arrow);
        Add<ArrowDirection>(arrow, a => a.player = player.transform);

        pc = Add<PlayerControl>(player, p =>
        {
            p.moveSmooth = 5; p.playerSpeed = 4; p.weps = new List<PlayerControl.Weapon>();
            p.batWep = Melee("Bat", player.transform, 0.5f, 4, blood);
            p.hammerLWep = Melee("HammerL", player.transform, -0.5f, 3, blood);
            p.hammerRWep = Melee("HammerR", player.transform, 0.5f, 3, blood);
            p.fireExting = Melee("FireExtinguisher", player.transform, 0.5f, 3, blood);
            p.axe = Melee("Axe", player.transform, 0.5f, 6, blood);
            p.tomaLeft = Melee("TomahawkL", player.transform, -0.5f, 4, blood);
            p.tomaRight = Melee("TomahawkR", player.transform, 0.5f, 4, blood);
            p.sword = Melee("Sword", player.transform, 0.5f, 7, blood);
            p.rifle = rifle; p.shotgun = shotgun; p.gren = gren;
            p.taSource = voice; p.whoos = new[] { Clip("whoosh1"), Clip("whoosh2") };
            p.grenNum = grenNum; p.grennumSmall = grenNumSmall; p.sensSlider = slider; p.tc = touch;
            p.aimTarget = aimTarget; p.ballTarget = aimTarget; p.muzzle = rifleMuzzle; p.muzzleShotgun = shotgunMuzzle;
            p.shotRifle = Clip("rifleShot"); p.shotShotgun = Clip("shotgunShot"); p.ammo = ammo.gameObject;
            p.ammoText = ammoText.gameObject; p.collect = Clip("collect"); p.emptyClick = Clip("emptyClick");
        });
        // Every change both applies and saves the new sensitivity.
        slider.onValueChanged.AddListener(v => { pc.ChangeSens(); pc.SaveSens(); });
        Add<PlayerManager>(player);
        Add<PlayerDetectCar>(player);
        Add<EasyFootsteps2>(player, e =>
        {
            // Footsteps check layer mask 1, the default layer, with no ground check positions.
            e.Leg1 = legs[0].transform; e.Leg2 = legs[1].transform; e.layers = 1; e.groundCheckPos = new Transform[0];
            e.footsteps = new[] { new EFTag(new[] { Clip("step1"), Clip("step2") }, "Asphalt") };
        });
        Add<RootMotion.FinalIK.AimIK>(player);
        Add<Gravity>(player, g => g.gravityForce = 0.5f);
        // PlayerClips must sit on the player with PlayerControl's melee fields already set,
        // because its Start reads all eight weapons from there.
        Add<PlayerClips>(player);

        // With the player at the origin facing -x, this places the camera 5 behind and 2.5 up,
        // matching backwards and upwards.
        var cam = Make("Main Camera", null, new Vector3(5, 2.5f, 0));
        cam.tag = "MainCamera";
        Add<Camera>(cam);
        Add<cameraCNTRL>(cam, c => { c.player = player.transform; c.head = head; c.upwards = 2.5f; c.backwards = 5; c.smooth = 5; c.lMask = 1 << WallLayer; });

        // The wall stands 60 behind the player on the wall layer, which is the layer the camera's
        // mask checks. Its box is 10 high and 200 wide, standing from y 0.
        var wall = Make("BackWall", null, new Vector3(60, 0, 0));
        wall.layer = WallLayer;
        Add<BoxCollider>(wall, b => { b.center = new Vector3(0, 5, 0); b.size = new Vector3(1, 10, 200); });
        Add<BackWall>(wall, b => b.player = player.transform);

        var cars = new[] { Car("Car", false), Car("Truck", true) };
        // Four roads are built at z 0, 30, -30 and 60, all sharing one pair of car prefabs.
        Road("ROADMANAGER", 0, cars);
        Road("ROADMANAGER_LEFT", 30, cars);
        Road("ROADMANAGER_RIGHT", -30, cars);
        Road("ROADMANAGER_WALK", 60, cars);
        var carAudio = Make("CARAUDIO");
        Add<PlayCrashes>(carAudio, p => p.crashes = new[] { Clip("crash1"), Clip("crash2") });
        Add<AudioSource>(carAudio);

        // x runs from 50 down to -1198 in steps of 12, giving 105 spawn points (Spawn0 to
        // Spawn104). They alternate between z 7 and z -7.
        for (int i = 0, x = 50; x >= -1200; i++, x -= 12)
        {
            var spawn = Make("Spawn" + i, null, new Vector3(x, 0, i % 2 == 0 ? 7 : -7));
            spawn.tag = "Respawn";
            Add<SuitableSpawnTester>(spawn);
        }
        var roadGrenade = Make("GrenadeCrate", null, new Vector3(-20, 0, 0));
        // The crate uses the grenade layer with a trigger box 1.6 high standing on y 0.
        roadGrenade.layer = GrenadeLayer;
        Add<BoxCollider>(roadGrenade, b => { b.isTrigger = true; b.center = new Vector3(0, 0.8f, 0); b.size = new Vector3(1, 1.6f, 1); });
        Add<GrenadeExp>(roadGrenade, g => g.explosion = explosion);

        var levelObject = Make("Level");
        // The type chosen in Register is added by Type and then set up through its LEVELCNTRL
        // fields.
        var level = (LEVELCNTRL)levelObject.AddComponent(controller);
        // Every level is built as a city level with no groups, friends or weapons.
        level.levelNmbr = number; level.isCity = true; level.grouplocs = new GameObject[0]; level.friends = new Transform[0];
        level.waveObj = waveObj.gameObject; level.player = player.transform; level.enemiesList = new List<GameObject>(); level.weapons = new GameObject[0];
        Add<GameManager>(levelObject);
        Add<CivilianMngr>(levelObject);
    }
}
