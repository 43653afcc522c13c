// Stands in for the Unity engine's player and the game's scene files: it builds each scene's
// objects (Scenes), runs the frame loop at a fixed step, and turns commands typed on standard
// input, one a line, into touches. It prints what a player would see and hear.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Turns typed commands into actions on the current scene's buttons and controls, then advances
/// game time. Watch compares each frame's Screen() snapshot with the previous one, so the output
/// lists only lines that appeared (+) or disappeared (-), stamped with the game time.
/// </summary>
public class Game
{
    /// <summary>
    /// One beat is 0.5 / 0.02 = 25 frames. It runs once at start-up and after every command that
    /// reaches the end of Command.
    /// </summary>
    public const float FrameTime = 0.02f, Beat = 0.5f;

    readonly TextWriter output;
    /// <summary>
    /// Holds the snapshot from the previous frame, which Watch replaces every frame. Because it
    /// starts empty, the first frame reports every shown line as new.
    /// </summary>
    HashSet<string> screen = new HashSet<string>();
    /// <summary>
    /// Collects clip names across all frames of one Run, prints them grouped at its end, and is
    /// then cleared.
    /// </summary>
    readonly List<string> heard = new List<string>();

    public Game(TextWriter output)
    {
        this.output = output;
        // Scenes must be registered before "menu" can be loaded by name. The opening beat lets the
        // menu run its first frames and prints its initial screen.
        Scenes.Register();
        SceneManager.LoadScene("menu");
        Run(Beat);
    }

    public static void Main()
    {
        Console.WriteLine("Commands: play city forest mapback cityback forestback shop levels buy N grenades more less yes no video cashvideo level N | move X Y, stop, turn DX, next, prev, grenade, fire, release, sens V | wait S, look, scene NAME, quit");
        var game = new Game(Console.Out);
        string line;
        // The loop stops at end of input or when Command returns false for quit.
        while ((line = Console.ReadLine()) != null && game.Command(line)) { }
    }

    /// <summary>Runs frames for the given seconds of game time, telling what changes on the screen.</summary>
    public void Run(float seconds)
    {
        // The frame count is seconds / FrameTime, rounded. For example, wait 1 runs 50 frames, and
        // a negative time runs none.
        for (int i = 0, n = (int)Math.Round(seconds / FrameTime); i < n; i++)
        {
            PlayerLoop.Step(FrameTime);
            // Watching after every single step lets each change carry the time of the frame it
            // happened in, not just the end of the wait.
            Watch();
        }
        if (heard.Count > 0)
            output.WriteLine("  sounds: " + string.Join(", ", heard.GroupBy(s => s).Select(g => g.Count() > 1 ? g.Key + " x" + g.Count() : g.Key)));
        heard.Clear();
    }

    static IEnumerable<T> Shown<T>() where T : Component =>
        UnityEngine.Object.FindObjectsOfType(typeof(T)).Cast<T>();

    /// <summary>
    /// A button is touchable only when its object exists, is active in the hierarchy, and its
    /// Button is interactable. In addition, none of the objects listed for it in Scenes.covers may
    /// be alive and active. For example, Level5 stays untouchable while Lock5 is shown, even if its
    /// panel is open.
    /// </summary>
    public static bool Touchable(GameObject go) =>
        go && go.activeInHierarchy && go.GetComponent<Button>().interactable
        && !(Scenes.covers.TryGetValue(go, out var by) && by.Any(c => c && c.activeInHierarchy));

    /// <summary>The shown texts and buttons, the arrow and the menu's animation.</summary>
    public static HashSet<string> Screen()
    {
        var lines = new HashSet<string>();
        // Empty texts are skipped. Lines combine name and text, so when a text changes, Watch
        // reports the old line removed and the new one added.
        foreach (var t in Shown<TextMeshProUGUI>().Where(t => t.text != "")) lines.Add(t.name + ": " + t.text);
        foreach (var t in Shown<Text>().Where(t => t.text != "")) lines.Add(t.name + ": " + t.text);
        foreach (var b in Shown<Button>()) lines.Add("[" + b.name + "]" + (Touchable(b.gameObject) ? "" : " can't be touched"));
        if (GameObject.Find("Arrow")) lines.Add("Arrow: walk on");
        foreach (var mark in Shown<IsEquipped>()) lines.Add(mark.name + ": equipped");
        // The menu's Animator is built disabled in Scenes.Menu, so this line appears only after
        // something enables it.
        if (GameObject.Find("Menu") is GameObject menu && menu.GetComponent<Animator>().enabled) lines.Add("Menu: animation playing");
        return lines;
    }

    void Watch()
    {
        var now = Screen();
        // HashSet order is not defined, so both lists are sorted to give stable, comparable
        // output.
        foreach (var line in now.Except(screen).OrderBy(l => l)) output.WriteLine($"  {Time.time,7:0.00}s + {line}");
        foreach (var line in screen.Except(now).OrderBy(l => l)) output.WriteLine($"  {Time.time,7:0.00}s - {line}");
        screen = now;
        foreach (var a in Shown<AudioSource>())
        {
            // Moving each source's played list into heard and clearing it means every play is
            // counted exactly once.
            heard.AddRange(a.played);
            a.played.Clear();
        }
        foreach (var a in Shown<Animation>().Where(a => a.plays > 0))
        {
            output.WriteLine($"  {Time.time,7:0.00}s animation {a.name}");
            // Resetting the counter after printing means each frame reports only new plays. The
            // same applies to the Animator triggers below.
            a.plays = 0;
        }
        foreach (var a in Shown<Animator>().Where(a => a.triggers.Count > 0))
        {
            output.WriteLine($"  {Time.time,7:0.00}s animation {a.name}: {string.Join(", ", a.triggers)}");
            a.triggers.Clear();
        }
    }

    public void Look()
    {
        output.WriteLine("Scene " + SceneManager.GetActiveScene().name + " at " + Time.time.ToString("0.00") + "s");
        foreach (var line in Screen().OrderBy(l => l)) output.WriteLine("  " + line);
        var player = GameObject.FindGameObjectWithTag("Player");
        if (!player) return;
        output.WriteLine($"  Player at {player.transform.position}, heading {player.transform.eulerAngles.y:0}, weapon {player.GetComponent<PlayerControl>().curWep}, health {player.GetComponent<PlayerManager>().health:0}");
        foreach (var e in Radar.Instance.enemies)
        {
            var to = e.position - player.transform.position;
            // This is the enemy's world yaw minus the player's heading, wrapped into -180..180.
            // For example, an enemy at yaw 10 with heading 350 gives Repeat(-160, 360) - 180 = 200
            // - 180 = 20, printed as 20 degrees right.
            float bearing = Mathf.Repeat(Quaternion.LookRotation(to).eulerAngles.y - player.transform.eulerAngles.y + 180, 360) - 180;
            output.WriteLine($"  Radar: {e.name} at {to.magnitude:0.0} m, {Math.Abs(bearing):0} degrees {(bearing < 0 ? "left" : "right")}");
        }
    }

    void Touch(string name, Action act = null)
    {
        var go = GameObject.Find(name);
        // A missing or covered button is reported instead of being acted on. A given act replaces
        // the button's own onClick, but the button must still pass Touchable.
        if (!go || !go.GetComponent<Button>()) output.WriteLine("There is no " + name + " here.");
        else if (!Touchable(go)) output.WriteLine(name + " can't be touched.");
        else (act ?? go.GetComponent<Button>().onClick.Invoke)();
    }

    /// <summary>The first of the named buttons that is shown.</summary>
    void TouchShown(params string[] names) => Touch(names.FirstOrDefault(n => GameObject.Find(n)) ?? names[0]);

    /// <summary>
    /// Returns the first shown component of that type, or null when there is none.
    /// </summary>
    static T One<T>() where T : Component => Shown<T>().FirstOrDefault();

    /// <summary>Carries out one command; false at quit.</summary>
    public bool Command(string line)
    {
        // Blank lines return before the echo, so they produce no output at all.
        var words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0) return true;
        // Parsing with the invariant culture makes "0.5" read the same under any system locale.
        float Number(int i) => float.Parse(words[i], CultureInfo.InvariantCulture);
        output.WriteLine("> " + line.Trim());
        // A missing argument raises IndexOutOfRangeException and a bad number raises
        // FormatException. Both are caught below, and neither runs the closing beat.
        try
        {
            switch (words[0])
            {
                // quit, look and wait return early, so no extra beat follows them; wait runs its
                // own time instead.
                case "quit": return false;
                case "look": Look(); return true;
                case "wait": Run(Number(1)); return true;
                // Loads a scene by name directly, skipping the menu's buttons.
                case "scene": SceneManager.LoadScene(words[1]); break;
                case "play": Touch("Play"); break;
                case "city": Touch("City"); break;
                case "forest": Touch("Forest"); break;
                case "mapback": Touch("MapBack"); break;
                case "cityback": Touch("CityBack"); break;
                case "forestback": Touch("ForestBack"); break;
                case "shop": Touch("ShopButton"); break;
                case "levels": Touch("LevelsButton"); break;
                case "buy": Touch("Buy" + words[1]); break;
                case "grenades": Touch("BuyGrenades"); break;
                case "more": Touch("More"); break;
                case "less": Touch("Less"); break;
                // Uses whichever confirm dialog is shown: Yes/No for an item or YesGren/NoGren for
                // grenades. If neither is found, "Yes" or "No" is reported as missing.
                case "yes": TouchShown("Yes", "YesGren"); break;
                case "no": TouchShown("No", "NoGren"); break;
                case "video": Touch("VideoButton"); break;
                case "cashvideo": Touch("CashVideo"); break;
                case "level": Touch("Level" + words[1]); break;
                case "next": Touch("NextWep"); break;
                case "prev": Touch("preWep"); break;
                case "grenade": Touch("Grenade"); break;
                case "fire": Touch("Fire"); break;
                // Needs Fire to be touchable but calls StopFire instead of the button's onClick.
                case "release": Touch("Fire", () => One<PlayerFire>().StopFire()); break;
                case "move":
                case "stop":
                    var stick = One<Joystick>();
                    if (!stick) { output.WriteLine("There is no stick here."); break; }
                    if (words[0] == "stop") stick.OnPointerUp(new PointerEventData());
                    else stick.OnPointerDown(new PointerEventData { position = new Vector2(stick.transform.position.x + Number(1) * stick.radius, stick.transform.position.y + Number(2) * stick.radius) });
                    break;
                case "turn":
                    var area = One<touchCntrl>();
                    if (!area) output.WriteLine("There is no look area here.");
                    else area.OnDrag(new PointerEventData { delta = new Vector2(Number(1), 0) });
                    break;
                case "sens":
                    var slider = One<Slider>();
                    if (!slider) output.WriteLine("There is no sensitivity slider here.");
                    else slider.value = Number(1);
                    break;
                default: output.WriteLine("Unknown command: " + words[0]); return true;
            }
        }
        catch (Exception e) when (e is IndexOutOfRangeException || e is FormatException)
        {
            output.WriteLine("That command needs a number.");
            return true;
        }
        // The beat after every acting command lets its effects show before the next command is
        // read.
        Run(Beat);
        return true;
    }
}
