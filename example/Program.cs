// The start: does the engine's part for uh_LevelManager. It builds a level scene, runs frames and
// passes on the clicks, kills and keys read from standard input.
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.AI;
using UnityStandardAssets.Utility;

public static class Program {

    /// <summary>
    /// Set by Begin and read by Command and State; each Begin replaces all three, and the tests
    /// read Manager directly.
    /// </summary>
    public static uh_LevelManager Manager;
    public static GamePlayController Controller;
    public static GunSelectionScript GunSelection;

    /// <summary>
    /// Needs exactly five arguments; prints the state after setup, then one state line per line of
    /// standard input until input ends.
    /// </summary>
    public static void Main(string[] args)
    {
        if (args.Length != 5)
        {
            System.Console.Error.WriteLine("usage: SEASON SERIES LEVEL(1-8) WAVES MOVES, e.g. S1 A 2 3,4,2 0,1,0");
            return;
        }
        System.Console.WriteLine(Begin(args));
        string line;
        while ((line = System.Console.ReadLine()) != null)
        {
            System.Console.WriteLine(Command(line));
        }
    }

    public static string Begin(string[] args)
    {
        // Clears the scene's objects and timers so a repeated Begin, as in the tests, starts
        // empty; PlayerPrefs keys are kept and only overwritten.
        Engine.NewScene();
        PlayerPrefs.SetString("GPSeason", args[0]);
        PlayerPrefs.SetString("GPSeries", args[1]);
        // The level key joins season and series, so S1 and A store 2 under S1A_Level.
        PlayerPrefs.SetInt(args[0] + args[1] + "_Level", int.Parse(args[2]));
        // A comma list such as 3,4,2 gives one wave per entry; a non-number makes int.Parse throw.
        int[] waves = args[3].Split(',').Select(int.Parse).ToArray();
        int[] moves = args[4].Split(',').Select(int.Parse).ToArray();

        GameObject managerObject = new GameObject();
        // The object stays inactive while the component is filled in, so its Awake and OnEnable
        // wait for the SetActive(true) call below.
        managerObject.SetActive(false);
        Manager = managerObject.AddComponent<uh_LevelManager>();
        Manager.TotalLevel = new uh_LevelManager.Levels[8];
        for (int l = 1; l <= 8; l++)
        {
            Transform root = Point(0, 0, 0, null);
            // The player starts at (level, 0, 0) and wave i's point is (level, 0, 10*(i+1)), so
            // level 3's second wave is (3, 0, 20); all eight levels share the one moves array.
            Manager.TotalLevel[l - 1] = new uh_LevelManager.Levels { Level = new uh_LevelManager.LevelSteps {
                CurrentLevel = root.gameObject,
                PlayerStartingPoint = Point(l, 0, 0, null),
                Enemies = waves.Select(count => Wave(root, count)).ToArray(),
                PlayerCanMove = moves,
                PlayerPosition = waves.Select((count, i) => Point(l, 0, 10 * (i + 1), null)).ToArray(),
                heliWaypoints = Point(0, 0, 0, root).gameObject.AddComponent<WaypointCircuit>() } };
        }

        GameObject player = new GameObject();
        player.AddComponent<NavMeshAgent>();
        Controller = new GameObject().AddComponent<GamePlayController>();
        Controller.EnemiesLeftText = new GameObject().AddComponent<Text>();
        Controller.LevelCompletePanel = new GameObject();
        // Starts hidden so State reports level complete no until LevelCompleted shows it.
        Controller.LevelCompletePanel.SetActive(false);
        GunSelection = new GameObject().AddComponent<GunSelectionScript>();
        GunSelection.Guns = new[] { new GameObject(), new GameObject() };
        Transform helicopter = Point(0, 0, 0, null);

        Manager.Player = player;
        Manager.ref_InputControl = player.AddComponent<InputControl>();
        Manager.heliWaypointTracker = helicopter.gameObject.AddComponent<WaypointProgressTracker>();
        Manager.helicopterParent = helicopter;
        // The helicopter seat is at (0, 20, 0), the position the tests expect for a player riding
        // it.
        Manager.playerPosition = Point(0, 20, 0, helicopter);
        managerObject.SetActive(true);
        // One frame runs Start and a first Update for every active script before the first state
        // line.
        Engine.Run(Engine.FrameTime);
        return State("start");
    }

    public static string Command(string line)
    {
        string[] words = line.Split(' ');
        // An argument counts only when the line has exactly two words; any other line falls
        // through and just reports the state.
        string argument = words.Length == 2 ? words[1] : "";
        if (words[0] == "gun" && int.TryParse(argument, out int gun) && gun >= 0 && gun < GunSelection.Guns.Length)
        {
            GunSelection.SelectGun(gun);
        }
        else if (line == "kill")
        {
            // Runs no frame, so any timer set here waits for a later wait or key command.
            Manager.EnemyDie();
        }
        else if (words[0] == "key" && argument == "N")
        {
            Engine.Run(Engine.FrameTime, KeyCode.N);
        }
        else if (words[0] == "wait" && float.TryParse(argument, out float seconds))
        {
            // Seconds round to 0.02 s frames: wait 2.9 runs 145 frames, and wait 0.1 runs 5.
            Engine.Run(seconds);
        }
        return State(line);
    }

    /// <summary>
    /// Wave is CurrentStep plus one over totalLevelStep, and alerted counts only enemies on objects
    /// active in the hierarchy.
    /// </summary>
    static string State(string command)
    {
        Transform player = Manager.Player.transform;
        return command + ": levels shown " + Shown(Manager.TotalLevel.Select(l => l.Level.CurrentLevel).ToArray())
            + ", wave " + (Manager.CurrentStep + 1) + "/" + Manager.totalLevelStep
            + ", waves shown " + Shown(Manager.TotalLevel[Manager.currentLevel].Level.Enemies)
            + ", enemies left " + Controller.EnemiesLeftText.text
            + ", alerted " + Object.FindObjectsOfType<TerroristController>().Count(t => t.isAlerted)
            + ", player at (" + player.position.x + ", " + player.position.y + ", " + player.position.z + ")"
            + (player.parent == Manager.helicopterParent ? " in helicopter" : "")
            + ", level complete " + (Controller.LevelCompletePanel.activeSelf ? "yes" : "no");
    }

    static string Shown(GameObject[] objects)
    {
        // One digit per object by its own active flag, so 01000000 means only the second level is
        // shown.
        return string.Concat(objects.Select(g => g.activeSelf ? "1" : "0"));
    }

    static GameObject Wave(Transform root, int enemies)
    {
        // A wave is a child of the level root with one enemy child per count, all at the origin; a
        // count of 0 gives an empty wave.
        Transform wave = Point(0, 0, 0, root);
        for (int i = 0; i < enemies; i++)
        {
            Point(0, 0, 0, wave).gameObject.AddComponent<TerroristController>();
        }
        return wave.gameObject;
    }

    static Transform Point(float x, float y, float z, Transform parent)
    {
        Transform point = new GameObject().transform;
        point.position = new Vector3(x, y, z);
        point.parent = parent;
        return point;
    }
}
