using System;
using System.IO;
using AW.Protobuf;
using UnityEngine;

// The tests' start, as the launcher does it: scene 0 from a save, and scene 1's roots for a level's parts.
public static class Game
{
    /// <summary>
    /// Weapon 1 with all four upgrade levels at 0, as one element of a save's WeaponList.
    /// </summary>
    public const string Pistol = "{\"WeaponID\":1,\"LevelList\":[0,0,0,0]}";

    public static string SavePath
    {
        get { return Path.Combine(Application.persistentDataPath, "UserData.json"); }
    }

    // a later run's UserData.json
    public static string Save(int coins = 250, int choose = 1, string weapons = Pistol, int maxLevel = 0, int page = 1, string grades = "")
    {
        // weapons and grades are pasted into the JSON arrays as written, so they must already be
        // comma-separated JSON elements.
        return "{\"ID\":\"me\",\"ChooseWeapon\":" + choose + ",\"ChooseSecondWeapon\":10,\"CurrPage\":" + page + ",\"Coins\":" + coins + ",\"MaxLevelCount\":"
            + maxLevel + ",\"NeedStartBeginnerLevel\":false,\"WeaponList\":[" + weapons + "],\"LevelGradeList\":[" + grades + "]}";
    }

    // Scene 0 on a new save folder holding `save` (none when null); scene loads go to `loader`, else the launcher's.
    public static void Start(string save, Action<int> loader = null)
    {
        EngineLoop.Clear();
        Application.dataPath = Scenes.FindAssets();
        // The path is fixed and shared by every test. Tests in the "Engine" collection run one at
        // a time, so deleting and recreating the folder keeps each start from reading an earlier
        // test's save.
        Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "VELVERENTests");
        if (Directory.Exists(Application.persistentDataPath))
        {
            Directory.Delete(Application.persistentDataPath, true);
        }
        Directory.CreateDirectory(Application.persistentDataPath);
        if (save != null)
        {
            File.WriteAllText(SavePath, save);
        }
        // Only later loads go through loader. Scene 0 below is always built by Scenes.Load.
        EngineLoop.SceneLoader = loader ?? Scenes.Load;
        Scenes.Load(0);
    }

    // Started to the main menu on a save owning `weapons`, level 1 (the shipped one, its HP rate set) chosen, and scene 1's roots built; the level isn't shipped.
    public static void Level(float hpRate = 1, string weapons = Pistol)
    {
        Start(Save(weapons: weapons));
        Commands.Frames(100);
        // The HP rate is changed after scene 0 has run and before scene 1 is built, so the level
        // is prepared with it.
        GameDataManager.Instance.GetLevelData(1).LevelHPRate = hpRate;
        Scenes.Load(1);
    }

    // an enemy's data: HP 50 (x LevelHPRate), speed 5, attack 3
    public static EnemyData Enemy()
    {
        // MinSpeed equals MaxSpeed, so every spawn has speed 5. With LevelHPRate 1.5 the HP would
        // be 50 x 1.5 = 75.
        return new EnemyData { type = 1, MaxHp = 50, MinSpeed = 5, MaxSpeed = 5, BaseSpeed = 1, Attack = 3 };
    }

    // a walking zombie as its prefab holds it: a body, its controller, an Animator and the head and body colliders
    public static T Walker<T>(string name) where T : WalkingZombie
    {
        GameObject obj = new GameObject(name);
        obj.AddComponent<Rigidbody2D>();
        obj.AddComponent<EnemyController>();
        T zombie = obj.AddComponent<T>();
        zombie.animator = Child("Animator", obj).AddComponent<Animator>();
        zombie.HeadCollider = Child("Head", obj).AddComponent<BoxCollider2D>();
        zombie.BodyCollider = Child("Body", obj).AddComponent<BoxCollider2D>();
        return zombie;
    }

    // what the game writes to the console (Debug.Log's stand-in) while action runs
    public static string Log(Action action)
    {
        TextWriter console = Console.Out;
        StringWriter log = new StringWriter();
        Console.SetOut(log);
        try
        {
            action();
        }
        finally
        {
            // Console.Out is restored even when action throws, so later tests do not write into
            // this log.
            Console.SetOut(console);
        }
        return log.ToString();
    }

    public static GameObject Child(string name, GameObject parent, float x = 0)
    {
        GameObject obj = new GameObject(name);
        obj.transform.parent = parent.transform;
        // This sets the world position, so x is absolute even when the parent is moved.
        obj.transform.position = new Vector3(x, 0, 0);
        return obj;
    }

    // route group 0 under a RouteManager: point i at x xs[i], each edge {a, b, distance} both ways
    public static RoutePoint[] Route(float[] xs, int[,] edges)
    {
        GameObject route = new GameObject("RouteManager");
        GameObject group = Child("Route0", route);
        RoutePoint[] p = new RoutePoint[xs.Length];
        for (int i = 0; i < p.Length; i++)
        {
            p[i] = Child("P" + i, group, xs[i]).AddComponent<RoutePoint>();
        }
        // Each row {a, b, distance} is added at both ends, keeping ways[k] and waysDist[k]
        // aligned. For example {0, 3, 1} gives P0 ways [P3] with distance [1], and P3 ways [P0]
        // with distance [1].
        for (int i = 0; i < edges.GetLength(0); i++)
        {
            RoutePoint a = p[edges[i, 0]], b = p[edges[i, 1]];
            a.ways.Add(b); a.waysDist.Add(edges[i, 2]);
            b.ways.Add(a); b.waysDist.Add(edges[i, 2]);
        }
        group.AddComponent<RouteGroup>();
        route.AddComponent<RouteManager>();
        return p;
    }
}
