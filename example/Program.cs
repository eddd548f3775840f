// The host's part: builds the level as the scene would, then plays each line of standard input.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

// Load remembers Build as the level's builder, so a scene load requested during any frame tears
// the level down and runs Build again at the end of that frame.
Engine.Load(Level.Build);
// Each input line is one turn: its words are applied, its frames run, and one status line is
// printed back, until standard input ends.
for (string line; (line = Console.ReadLine()) != null;) Console.WriteLine(Level.Line(line));

public static class Level
{
    /// <summary>
    /// These are static so the tests read the same objects. Build reassigns every one of them, so
    /// after a reload they point at the fresh level rather than the destroyed one.
    /// </summary>
    public static GameObject egg, cam, countdown, plus, door, dial, fan, floater;
    public static Text timerText, countText;
    public static Image brokenEgg, winEgg;

    /// <summary>
    /// Builds every object in one pass before Load runs Start on the scripts, so the fields set
    /// here are in place before any script starts.
    /// </summary>
    public static void Build()
    {
        brokenEgg = Make("brokenEgg").AddComponent<Image>();
        winEgg = Make("winEgg").AddComponent<Image>();
        countText = Make("countText").AddComponent<Text>();
        timerText = Make("timerText").AddComponent<Text>();
        var toast = Make("toast");
        toast.AddComponent<Rigidbody>();
        // With the template out of the object list, its Rigidbody stays out of the frame loop and
        // out of the toast count in Line. Copies made by Instantiate join the list through the
        // GameObject constructor.
        Engine.objects.Remove(toast); // a prefab, outside the level

        egg = Make("egg", null, new Vector3(0, 1, 0));
        egg.AddComponent<Rigidbody>();
        egg.AddComponent<AudioSource>();
        var player = egg.AddComponent<PlayerController>();
        player.speed = 5;
        player.lifeTime = 45;
        player.grille_pain = Make("toaster", null, new Vector3(3, 1, 2)).transform;
        player.tartine = toast;
        player.tartine_speed = 100;
        player.mort = new AudioClip { name = "mort" };
        player.mortBrutale = new AudioClip { name = "mortBrutale" };
        player.winEgg = winEgg;
        player.BrokenEgg = brokenEgg;
        player.countText = countText;
        // The tag makes Make add the Collider that GetComponent returns here.
        player.winZone = Make("winZone", "winZone").GetComponent<Collider>();
        (cam = Make("camera", null, new Vector3(0, 3, -5))).AddComponent<CameraController>().player = egg;

        var count = (countdown = Make("countdown")).AddComponent<CountDownScript>();
        Set(count, "uiText", timerText);
        Set(count, "gameOverText", Make("gameOverText").AddComponent<Text>());
        Set(count, "mainTimer", 30f);
        count.BrokenEgg = brokenEgg;
        count.egg = egg;

        var wind = Make("windArea", "windArea").AddComponent<WindArea>();
        wind.strength = 2;
        wind.direction = new Vector3(0, 0, 1);
        Make("breadArea", "breadArea");
        var pickup = Make("timePickup").transform;
        // Parenting order fixes the children's indexes: the giveTime trigger is child 0 of the
        // pickup and +3 is child 1.
        Make("time", "giveTime").transform.SetParent(pickup);
        (plus = Make("+3")).transform.SetParent(pickup);
        // The +3 renderer starts hidden, and Line reports its enabled flag.
        plus.AddComponent<MeshRenderer>().enabled = false;

        var micro = (door = Make("door", null, new Vector3(0, 1.5f, 5))).AddComponent<MicroOnde>();
        micro.axis = Make("hinge", null, new Vector3(0, 1, 5)).transform;
        micro.down_speed = 90;
        micro.up_speed = 60;
        // Both stops carry tags starting with butee, which Line uses to send their enter and exit
        // to the door instead of the egg.
        Make("lowStop", "buteeBas");
        Make("highStop", "buteeHaut");
        (dial = Make("kitchenTimer")).AddComponent<MinuteurRotate>();
        (fan = Make("fan")).AddComponent<VentiloRotate>();
        (floater = Make("floating")).AddComponent<Rotator>();
        Make("manager").AddComponent<Gravity>().gameObject.AddComponent<Reset>();
    }

    /// <summary>
    /// Only a tagged object gets a Collider, so only tagged objects can follow enter or exit in a
    /// line. The position defaults to the origin.
    /// </summary>
    static GameObject Make(string name, string tag = null, Vector3 position = default)
    {
        var obj = new GameObject(name) { tag = tag };
        obj.transform.position = position;
        if (tag != null) obj.AddComponent<Collider>();
        return obj;
    }

    // Private [SerializeField] fields, set as Unity's loader does.
    static void Set(object script, string field, object value) =>
        script.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(script, value);

    /// <summary>
    /// Every word is turned into an action first, then all actions run, then the frames. For
    /// example, 'right up 50' sets both axes and holds them for 50 frames of 0.02 s, one second at
    /// time scale 1.
    /// </summary>
    public static string Line(string line)
    {
        var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        var actions = new List<Action>();
        // A number word sets the frame count, and the last number in the line wins. Zero runs no
        // frame at all.
        int frames = 1;
        for (int i = 0; i < words.Length; i++)
        {
            // The next word is looked up as a tag among active objects. Enter or exit followed by
            // an absent or inactive tag, or hit followed by a non-number, falls through to the
            // unknown-word reply.
            string word = words[i], next = i + 1 < words.Length ? words[i + 1] : "";
            var other = Engine.objects.Find(o => o.tag == next && o.activeSelf);
            Action action = word switch
            {
                "left" or "right" => () => Input.axes["Horizontal"] = word == "left" ? -1 : 1,
                "up" or "down" => () => Input.axes["Vertical"] = word == "down" ? -1 : 1,
                "space" => () => Input.keysDown.Add("space"),
                // The microwave's stops are touched by its door, the rest by the egg.
                "enter" or "exit" when other != null => () => Report(next.StartsWith("butee") ? door : egg,
                    word == "enter" ? "OnTriggerEnter" : "OnTriggerExit", other.GetComponent<Collider>()),
                "hit" when float.TryParse(next, out var speed) =>
                    () => Report(egg, "OnCollisionEnter", new Collision { relativeVelocity = new Vector3(0, speed, 0) }),
                // The solver would drop the egg off the table: the host puts it below the table's height.
                "fall" => () => { if (egg != null) egg.transform.position -= new Vector3(0, 1, 0); },
                "reset" => countdown.GetComponent<CountDownScript>().ResetBtn,
                "dial" => dial.GetComponent<MinuteurRotate>().TurnMinutor,
                _ when int.TryParse(word, out frames) => () => { },
                _ => null,
            };
            // This returns before any queued action runs, so a line with a bad word leaves the
            // level untouched and passes no time.
            if (action == null) return "unknown word: " + word;
            // Skips the tag or speed already consumed as this word's argument.
            if (word is "enter" or "exit" or "hit") i++;
            actions.Add(action);
        }
        // Actions run in word order, all before the first frame.
        actions.ForEach(action => action());
        for (int f = 0; f < frames; f++)
        {
            Engine.Frame();
            // Keys count as down for one frame only, while the axes stay set for every frame of
            // the line and are cleared after it.
            Input.keysDown.Clear();
        }
        Input.axes.Clear();
        // The null check goes through Object's equality, so a destroyed egg prints gone. Time.time
        // grows by 0.02 per frame at time scale 1, so a line of '50' adds 1.00 to t.
        return $"t={Time.time:F2} egg={(egg != null ? egg.transform.position : "gone")} camera={cam.transform.position}"
            + $" countdown={timerText.text} broken={brokenEgg.enabled} win={winEgg.enabled} countText={countText.gameObject.activeSelf}"
            + $" timeScale={Time.timeScale} toasts={Engine.objects.FindAll(o => o.name == "toast").Count} +3={plus.GetComponent<MeshRenderer>().enabled}"
            + $" door={door.transform.eulerAngles.x:F1} dial={dial.transform.eulerAngles.z:F1} fan={fan.transform.eulerAngles.z:F1}";
    }

    static void Report(GameObject to, string message, object value)
    {
        // The null check drops the message once the target is destroyed, so touches after the egg
        // is gone do nothing.
        if (to != null) to.SendMessage(message, value);
    }
}
