// The example host: plays the part of Unity's player for the scripts in src/, and no more. It names
// the build's scenes, builds a scene's objects each time it loads (Scenes.cs), runs the commands
// typed at it and prints one line of state after each.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.SceneManagement;
using Object = UnityEngine.Object;

public partial class Host
{
    /// <summary>
    /// The position in this array is the build index. Engine.Reset hands the array to the scene
    /// manager, which names a scene by its index, and Program turns a scene name from its arguments
    /// into that index. Build then chooses what to build by these names, so renaming one changes
    /// which objects a scene gets.
    /// </summary>
    public static readonly string[] SceneNames = { "Main Menu", "Level 1", "Dialogue", "Level 2" };
    /// <summary>
    /// Set by the Application.quitting handler; once it is true, Frames steps no more and Program
    /// stops reading input.
    /// </summary>
    public bool Ended;
    /// <summary>
    /// Each button is its own GameObject, so the two buttons named Restart and the two named
    /// MainMenu stay listed side by side; click tells them apart only by which one is active. Build
    /// empties this on every load.
    /// </summary>
    readonly Dictionary<GameObject, Action> buttons = new();

    public Host(int scene = 0)
    {
        // With the invariant culture, State's interpolated numbers print with a dot, e.g. t=1.50,
        // whatever the machine's settings.
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        Engine.Reset(SceneNames);
        // A fixed seed makes Random.Range give the same sequence each run, so one script of
        // commands replays the same way.
        UnityEngine.Random.InitState(1);
        // This must come after Engine.Reset, which clears the sceneLoaded handlers, and before
        // Engine.Load, which raises sceneLoaded at once; otherwise the first scene would get no
        // objects.
        SceneManager.sceneLoaded += (loaded, mode) => Build(loaded.name);
        Application.quitting += () => Ended = true;
        Engine.Load(scene);
    }

    public string Do(string line)
    {
        var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        try
        {
            switch (words.FirstOrDefault())
            {
                case null:
                    break;
                case "wait":
                    // Seconds become whole frames of Engine.FrameTime, rounded to nearest with
                    // ties to even: "wait 1" steps 50 frames, while "wait 0.01" gives 0.5, which
                    // rounds to 0 and steps none; a negative wait also steps none.
                    Frames((int)Math.Round(Number(words[1]) / Engine.FrameTime));
                    break;
                case "press":
                    // The key stays held from here on; GetKeyDown sees it only during the next
                    // frame, because Input.EndFrame clears the down set after each frame. Pressing
                    // a key that is already held adds nothing.
                    Input.Press(Key(words[1]));
                    Frames(1);
                    break;
                case "release":
                    Input.Release(Key(words[1]));
                    Frames(1);
                    break;
                // Press and release fall in separate frames, so scripts see GetKeyDown on the
                // first and GetKeyUp on the second.
                case "key":
                    var key = Key(words[1]);
                    Input.Press(key);
                    Frames(1);
                    Input.Release(key);
                    Frames(1);
                    break;
                case "move":
                    // Axis values persist from frame to frame until the next move, so "move 0 0"
                    // is needed to stop.
                    Input.SetAxis("Horizontal", Number(words[1]));
                    Input.SetAxis("Vertical", Number(words[2]));
                    Frames(1);
                    break;
                case "aim":
                    Input.mousePosition = new Vector3(Number(words[1]), Number(words[2]), 0);
                    Frames(1);
                    break;
                case "click":
                    // The action runs at once, outside any frame, and then one frame steps so the
                    // scripts can react. A hidden or unknown button name gives the error message
                    // instead.
                    var onClick = buttons.FirstOrDefault(b => b.Key.activeInHierarchy && b.Key.name == words[1]).Value;
                    (onClick ?? throw new FormatException("no button " + words[1]))();
                    Frames(1);
                    break;
                case "touch":
                    // Both names are looked up before anything is sent, so a missing second name
                    // sends nothing to the first.
                    Touch(Touchable(words[1]), Touchable(words[2]));
                    Frames(1);
                    break;
                default:
                    // An unknown word returns without stepping and without the state line.
                    return "unknown command " + words[0];
            }
        }
        catch (FormatException e)
        {
            // Number, Key, Touchable and click throw FormatException for a bad word, and its
            // message becomes the reply. A command with too few words reads past the array and
            // gets the reply below. Other exceptions are not caught.
            return e.Message;
        }
        catch (IndexOutOfRangeException)
        {
            return "too few words: " + line;
        }
        // Every command that ran, an empty line included, ends with the state line.
        return State();
    }

    void Frames(int count)
    {
        // Stops as soon as a frame quits the game, so the rest of a wait is skipped.
        for (int i = 0; i < count && !Ended; i++)
        {
            Engine.Step();
        }
    }

    static float Number(string word) =>
        float.TryParse(word, NumberStyles.Float, CultureInfo.InvariantCulture, out float number) ? number : throw new FormatException("not a number: " + word);

    /// <summary>
    /// Enum.TryParse also accepts numbers, e.g. "27" for Escape. IsDefined turns down numbers that
    /// have no named key, such as "5", and names are case-sensitive.
    /// </summary>
    static KeyCode Key(string word) =>
        Enum.TryParse(word, out KeyCode key) && Enum.IsDefined(key) ? key : throw new FormatException("unknown key " + word);

    // The first live, active object named or tagged so whose collider is on.
    static GameObject Touchable(string word) =>
        Object.FindObjectsOfType<Collider>().FirstOrDefault(c => c.enabled && (c.gameObject.name == word || c.gameObject.tag == word))?.gameObject
        ?? throw new FormatException("nothing to touch named or tagged " + word);

    // A trigger contact when either collider is a trigger, else a collision; each side hears of the other.
    static void Touch(GameObject first, GameObject second)
    {
        // Only the first Collider on each object counts; if either one is a trigger, the whole
        // contact is a trigger.
        bool trigger = first.GetComponent<Collider>().isTrigger || second.GetComponent<Collider>().isTrigger;
        foreach (var (to, other) in new[] { (first, second), (second, first) })
        {
            // Each side is sent the other side: its Collider for a trigger, or else a Collision
            // built from it. The first object hears before the second.
            to.SendMessage(trigger ? "OnTriggerEnter" : "OnCollisionEnter", trigger ? other.GetComponent<Collider>() : new Collision(other));
        }
    }

    public string State()
    {
        var parts = new List<string> { $"{SceneManager.GetActiveScene().name} t={Time.time:0.00} timeScale={Time.timeScale}" };
        var gm = Object.FindObjectOfType<GameManager>();
        if (gm != null && gm.Player != null)
        {
            var player = gm.playerController;
            var icons = gm.weaponController.imageController;
            // The clip that the override controller maps to WeaponHoldEmpty; it is printed by
            // name, and as empty when there is none.
            var hold = (player.animator.runtimeAnimatorController as AnimatorOverrideController)["WeaponHoldEmpty"];
            parts.Add($"player {OnOff(gm.Player)} at {V(player.transform.position)} facing {V(player.transform.forward)}"
                + $" velocity {player.animator.GetFloat("VelocityX"):0.00},{player.animator.GetFloat("VelocityZ"):0.00} health {player.playerHealthManager.healthBar.slider.value}");
            parts.Add($"mag {gm.ammoCounter.ammoInMag.text} carried {gm.ammoCounter.ammoCarried.text} {gm.weaponController.currentWeapon}"
                + $" icons {icons.Pistol.sprite?.name}/{icons.Rifle.sprite?.name} hold {hold?.name}");
            parts.Add("bullets" + string.Concat(Object.FindObjectsOfType<BulletController>().Select(b => " " + V(b.transform.position))));
            parts.Add("enemies" + string.Concat(Object.FindObjectsOfType<EnemyHealthManager>().Select(Enemy)));
            parts.Add("pickups" + string.Concat(GameObject.FindGameObjectsWithTag("Ammo").Concat(GameObject.FindGameObjectsWithTag("Medkit")).Select(p => $" {p.name}{V(p.transform.position)}")));
            // death reads "on" once the death screen object is active, and " Begin" is added while
            // its animator's Begin bool is true.
            parts.Add($"spawner {OnOff(gm.Spawner)} pause {OnOff(gm.PauseMenu)} death {OnOff(gm.deathLoader.transition.gameObject)}{Flags(gm.deathLoader.transition, "Begin")}");
        }
        var camera = Object.FindObjectOfType<CameraControll>();
        var companion = Object.FindObjectOfType<CompanionHealthManager>();
        var scene3 = Object.FindObjectOfType<lodScene3Animation>();
        var countdown = Object.FindObjectOfType<CountdownController>();
        var fade = Object.FindObjectOfType<FadeIn>();
        // Each of these parts is null when its object is missing, and the join below drops nulls,
        // so a scene shows only what it holds; e.g. the main menu has fade and transition parts
        // but no player parts.
        parts.Add(camera == null ? null : $"camera {V(camera.transform.position)}");
        parts.Add(companion == null ? null : $"companion {companion.healthBar.slider.value}{Flags(companion.animator, "dead")}");
        parts.Add(scene3 == null ? null : "companion" + Flags(scene3.companionAnimator, "Scene3"));
        parts.Add(countdown == null ? null : $"timer {countdown.timer.text}");
        parts.Add(label == null ? null : $"dialogue \"{label.text}\" box {OnOff(dialogueBox)}");
        parts.Add(fade == null ? null : $"fade {fade.black.canvasRenderer.GetAlpha():0.00}");
        parts.Add(gm == null ? null : "transition" + Flags(gm.levelLoader.transition, "Start"));
        parts.Add($"music {Object.FindObjectsOfType<BGSoundScript>().Length}");
        var sounds = Object.FindObjectsOfType<AudioSource>().Where(a => a.isPlaying).ToList();
        var effects = Object.FindObjectsOfType<ParticleSystem>().Where(p => p.isPlaying).ToList();
        // Playing sounds and effects are listed once and then marked stopped, so each state line
        // names only those that started since the previous one.
        sounds.ForEach(a => a.isPlaying = false);
        effects.ForEach(p => p.isPlaying = false);
        parts.Add("sounds" + string.Concat(sounds.Select(a => " " + a.gameObject.name).Concat(effects.Select(p => " " + p.gameObject.name))));
        return string.Join(" | ", parts.Where(p => p != null));
    }

    static string Enemy(EnemyHealthManager enemy)
    {
        var agent = enemy.GetComponent<NavMeshAgent>();
        // One bracket per enemy: health, position, where its agent is headed, "stopped" if halted,
        // and whichever of TakeDamage and Died are set.
        return $" [{enemy.currentHealth} at {V(enemy.transform.position)} to {V(agent.destination)}{(agent.isStopped ? " stopped" : "")}{Flags(enemy.animator, "TakeDamage", "Died")}]";
    }

    /// <summary>
    /// At most two decimals, with trailing zeros dropped: (1.5, 0, 2.25) prints as (1.5,0,2.25).
    /// </summary>
    static string V(Vector3 v) => $"({v.x:0.##},{v.y:0.##},{v.z:0.##})";

    static string OnOff(GameObject gameObject) => gameObject.activeSelf ? "on" : "off";

    /// <summary>
    /// Only names whose bool is true, each with a leading space: TakeDamage set and Died not gives
    /// " TakeDamage"; none set gives an empty string.
    /// </summary>
    static string Flags(Animator animator, params string[] names) => string.Concat(names.Where(animator.GetBool).Select(n => " " + n));
}
