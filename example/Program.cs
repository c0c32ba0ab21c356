// The start: builds the game's scene in code, as Unity would load it from the scene file, and plays it
// on the stand-in engine in stubs/ from commands typed one a line.
using System;
using System.Globalization;
using System.Reflection;
using Cinemachine;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public static class Game
{
    /// <summary>
    /// N counts frames, H and V set the Horizontal and Vertical axes, and KEY must match a KeyCode
    /// name exactly, as Space or Escape, because Enum.Parse is case-sensitive.
    /// </summary>
    public const string Commands = "move H V N | press KEY N | click N | aim NAME | wait N | show NAME";

    static void Main()
    {
        Build();
        Console.WriteLine("Scene built. Commands: " + Commands);
        for (string line; (line = Console.ReadLine()) != null;) Run(line);
    }

    /// <summary>
    /// A collider is added only for a positive sx, sized by sx, sy and sz. With the default 0 the
    /// object has just its Transform, as each Boid and the Boss do.
    /// </summary>
    static GameObject Make(string name, string tag, float x, float y, float z, float sx = 0, float sy = 0, float sz = 0)
    {
        var g = new GameObject(name) { tag = tag };
        g.transform.position = new Vector3(x, y, z);
        if (sx > 0) g.AddComponent<BoxCollider>().size = new Vector3(sx, sy, sz);
        return g;
    }

    /// <summary>
    /// The returned fill image hangs under a second image named with _Frame. Both take one shown
    /// state, so a bar is hidden or shown as a whole.
    /// </summary>
    static Image Bar(string name, bool shown)
    {
        var image = Make(name, "Untagged", 0, 0, 0).AddComponent<Image>();
        var frame = Make(name + "_Frame", "Untagged", 0, 0, 0).AddComponent<Image>();
        image.transform.parent = frame.transform;
        image.enabled = frame.enabled = shown;
        return image;
    }

    /// <summary>The scene, afresh: the level runs along +x from the player's start, up the stairs to the lift.</summary>
    public static void Build()
    {
        Engine.Reset();
        Make("Ground", "Untagged", 5, -0.5f, 0, 24, 1, 24);
        Make("Main Camera", "MainCamera", 0, 1.6f, 0).AddComponent<Camera>();
        var freeLook = Make("CM FreeLook1", "Untagged", 0, 3, -5).AddComponent<CinemachineFreeLook>();
        Make("GameManager", "Untagged", 0, 0, 0).AddComponent<GameManager>();
        var audio = Make("AudioSource", "Untagged", 0, 0, 0);
        audio.AddComponent<AudioSource>();
        var music = audio.AddComponent<AudioPlayerManager>();
        music.epicPercussion = new AudioClip { name = "EpicPercussion" };
        music.bossMusic = new AudioClip { name = "BossMusic" };
        music.winMusic = new AudioClip { name = "WinMusic" };

        var hpImage = Bar("HPImage", true);
        Bar("HPImage_Enemy", true);
        Bar("HPImage_Boss", false);
        Make("Crosshair", "Untagged", 0, 0, 0).AddComponent<Image>().enabled = false;
        foreach (var text in new[] { "GameOverText", "WinText", "LostOrientationText" })
            Make(text, "Untagged", 0, 0, 0).AddComponent<TextMeshProUGUI>().enabled = false;

        Make("Clue1", "Clue1", 0, 0.5f, 3, 1, 1, 1);
        Make("Enemy", "Enemy", 0, 0.5f, -3, 1, 1, 1).AddComponent<EnemyStats>();
        // As a trigger the bullet gets OnTriggerEnter and never lifts the player onto itself,
        // since Physics.Step stands bodies only on solid colliders.
        Make("Bullet", "Bullet", -3, 1, 0, 0.5f, 2, 0.5f).GetComponent<Collider>().isTrigger = true;
        // Stair k sits at x = k + 1 with height k centred at k / 2, so it spans y 0 to k; Stair3,
        // for one, is at x 4 and rises to y 3.
        for (int k = 1; k <= 9; k++) Make("Stair" + k, "Untagged", k + 1, k / 2f, 0, 1, k, 4).AddComponent<HorizontalStair>();
        Make("Clue2", "Clue2", 10, 9.25f, 0, 0.6f, 0.5f, 0.6f);
        Make("ElevatorPlatform2", "Elevator2", 11.5f, 0, 0, 2, 0.2f, 2).AddComponent<Elevator2>();
        Make("Clue3TriggerArea", "Clue3", 11.5f, 0.05f, -3, 1.5f, 0.1f, 1.5f);
        // Physics treats this sphere as a box of the size set below, and while it is disabled it
        // is left out of contacts and raycasts.
        var clue4 = Make("Clue4TriggerArea", "Clue4", 11.5f, 0.05f, -5).AddComponent<SphereCollider>();
        clue4.size = new Vector3(1.5f, 0.1f, 1.5f);
        clue4.enabled = false;
        for (int i = 0; i < 3; i++) Make("Boid" + i, "Boid", -5 - i, 6, 8 + i);
        Make("ElevatorPlatform", "Untagged", -5, 0, 8, 2, 0.2f, 2).AddComponent<Elevator>().endHeight = 0;

        // Self, the second Enemy and the Boss are templates: KeepOut below removes them and their
        // children from the scene, so they get no frames or contacts, Find("Enemy") reaches only
        // the one at z -3, and the Movement and Shooting fields are the links to them.
        var self = Make("MindBendingSelf", "MindBendingSelf", 6, 0.5f, -8, 0.6f, 1, 0.6f);
        self.AddComponent<SelfReplay>();
        self.AddComponent<EnemyStats>();
        var enemy = Make("Enemy", "Enemy", 4, 0.5f, -6, 1, 1, 1);
        var boss = Make("Boss", "Boss", 11.5f, 1, -10);
        boss.AddComponent<EnemyStats>();
        // The parts are parented after Make has added them to the scene, so KeepOut's walk over
        // the Boss's children removes them too.
        Make("Boss_Body", "Boss_Body", 11.5f, 1.5f, -10, 1.2f, 1, 1).transform.parent = boss.transform;
        Make("Boss_LeftHand", "Boss_LeftHand", 10.6f, 1.5f, -10, 0.5f, 0.5f, 0.5f).transform.parent = boss.transform;
        Make("Boss_RightHand", "Boss_RightHand", 12.4f, 1.5f, -10, 0.5f, 0.5f, 0.5f).transform.parent = boss.transform;
        Make("Boss_Legs", "Boss_Legs", 11.5f, 0.5f, -10, 1, 1, 1).transform.parent = boss.transform;
        foreach (var prefab in new[] { self, enemy, boss }) Engine.KeepOut(prefab);

        // Ground's top is at y 0, so this 2-unit-tall player centred at y 1 starts standing on it.
        var player = Make("Player", "Player", 0, 1, 0, 0.6f, 2, 0.6f);
        player.AddComponent<Rigidbody>();
        var movement = player.AddComponent<Movement>();
        movement.freeLookCamera = freeLook;
        movement.mindBendingSelf = self;
        player.AddComponent<PlayerStats>().hpImage = hpImage;
        var shooting = player.AddComponent<Shooting>();
        shooting.enemy = enemy;
        shooting.boss = boss;
        player.AddComponent<Jump>();
    }

    /// <summary>N frames, each with what is held; then nothing is held.</summary>
    static void Frames(int n, Action hold = null)
    {
        for (int i = 0; i < n; i++)
        {
            // Engine.Frame clears mouseDown at the end of every frame, so the hold is set again
            // before each one; axes and keys last until the Clear calls below.
            hold?.Invoke();
            Engine.Frame();
        }
        Input.axes.Clear();
        Input.keys.Clear();
    }

    static GameObject Find(string name)
    {
        var g = GameObject.Find(name);
        if (g == null) Console.WriteLine("No object named " + name + " in the scene.");
        return g;
    }

    /// <summary>One typed command, each running frames of 0.02 s.</summary>
    public static void Run(string line)
    {
        var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        // name is the rest of the line with inner spaces kept, so "show CM FreeLook1" finds CM
        // FreeLook1 though it splits into three words.
        string name = words.Length > 1 ? line.Trim().Substring(words[0].Length).Trim() : null;
        float Number(int i) => float.Parse(words[i], CultureInfo.InvariantCulture);
        try
        {
            // Each when clause checks the word count; a wrong count or an unknown word leaves the
            // switch and reaches the message below.
            switch (words.Length > 0 ? words[0] : "")
            {
                case "move" when words.Length == 4:
                    float h = Number(1), v = Number(2);
                    Frames(int.Parse(words[3]), () => { Input.axes["Horizontal"] = h; Input.axes["Vertical"] = v; });
                    return;
                case "press" when words.Length == 3:
                    var key = Enum.Parse<KeyCode>(words[1]);
                    Frames(int.Parse(words[2]), () => Input.keys.Add(key));
                    return;
                case "click" when words.Length == 2:
                    Frames(int.Parse(words[1]), () => Input.mouseDown = true);
                    return;
                case "wait" when words.Length == 2:
                    Frames(int.Parse(words[1]));
                    return;
                case "aim" when name != null:
                    var target = Find(name);
                    var player = target == null ? null : Find("Player");
                    if (player == null) return;
                    var eyes = Camera.main.transform;
                    // The camera goes 0.6 above the player's centre, which is y 1.6 for a player
                    // on the ground, and turns toward the target.
                    eyes.position = player.transform.position + new Vector3(0, 0.6f, 0);
                    eyes.LookAt(target.transform.position, Vector3.up);
                    return;
                case "show" when name != null:
                    var shown = Find(name);
                    if (shown != null) Console.WriteLine(Describe(shown));
                    return;
            }
        }
        catch (Exception e) when (e is FormatException or ArgumentException or OverflowException) { }
        // Bad numbers, unknown key names and out-of-range counts are caught above and end here,
        // like an unmatched command.
        Console.WriteLine("Can't read \"" + line + "\". Commands: " + Commands);
    }

    /// <summary>
    /// After position and angles, each component but the Transform is listed, with " (off)" when it
    /// is a disabled Behaviour, followed by its public fields. Fields declared on Behaviour,
    /// Component or Object, such as gameObject and name, are skipped, though a Collider's own
    /// enabled field still shows.
    /// </summary>
    static string Describe(GameObject g)
    {
        string s = g.name + " at " + g.transform.position + " angles " + g.transform.eulerAngles;
        foreach (var c in g.GetComponents<Component>())
        {
            if (c is Transform) continue;
            s += " | " + c.GetType().Name + (c is Behaviour b && !b.enabled ? " (off)" : "");
            foreach (var f in c.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
                if (f.DeclaringType != typeof(Behaviour) && f.DeclaringType != typeof(Component) && f.DeclaringType != typeof(UnityEngine.Object))
                    s += " " + f.Name + "=" + f.GetValue(c);
        }
        return s;
    }
}
