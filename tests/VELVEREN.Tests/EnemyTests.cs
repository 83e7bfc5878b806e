using System;
using System.IO;
using System.Reflection;
using AW.Protobuf;
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The enemies (EnemyManager, EnemyBase and its subclasses) built on the engine stand-in.
[Collection("Engine")]
public class EnemyTests
{
    // HP 50 (x LevelHPRate 2), speed 5, attack 3
    static EnemyData Data()
    {
        return new EnemyData { type = 1, MaxHp = 50, MinSpeed = 5, MaxSpeed = 5, BaseSpeed = 1, Attack = 3 };
    }

    static GameObject Child(string name, GameObject parent, float x = 0)
    {
        GameObject obj = new GameObject(name);
        obj.transform.parent = parent.transform;
        obj.transform.position = new Vector3(x, 0, 0);
        return obj;
    }

    // a level (LevelHPRate 2) with its game UI and managers; route 0 runs P0 (x 10) - P1 (x 5) - P2 (x 0), its enemies start
    // at x 10, and a survivor of 10 HP stands at P2, behind the attack point the enemies go for
    static SurvivorBase StartLevel()
    {
        EngineLoop.Clear();
        AllLevelData all = new AllLevelData();
        all.Levels.Add(new LevelData { LevelHPRate = 2, DistanceCount = 100 });
        GameDataManager data = UnityAllScenesSingleton<GameDataManager>.Instance;
        typeof(GameDataManager).GetField("levelsData", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(data, all);
        data.currChooseLevel = 1;
        typeof(GameManager).GetMethod("InitFSM", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(GameManager.Instance, null);
        Application.dataPath = Scenes.FindAssets();
        Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "VELVERENEnemyTests");
        Directory.CreateDirectory(Application.persistentDataPath);
        data.InitPlayerData();
        ReplayManager.Instance.Init();

        GameObject ui = new GameObject("GameUI");
        ui.SetActive(false);
        GameUIManager gameUI = ui.AddComponent<GameUIManager>();
        gameUI.View = Child("View", ui).AddComponent<GameSceneUIView>();
        gameUI.View.HitDamageText = Child("HitDamage", ui).AddComponent<Text>();
        gameUI.View.TotalSurvivorText = Child("Total", ui).AddComponent<Text>();
        gameUI.View.CurrSurvivorText = Child("Curr", ui).AddComponent<Text>();
        gameUI.View.BossWarning = Child("BossWarning", ui);
        gameUI.View.BossWarning.SetActive(false);
        typeof(GameUIManager).GetField("_Instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, gameUI);

        GameObject camera = new GameObject("Main Camera");
        camera.tag = "MainCamera";
        camera.AddComponent<Camera>();
        new GameObject("ParticlesManager").AddComponent<ParticlesManager>();
        new GameObject("EnemyManager").AddComponent<EnemyManager>().Init();
        new GameObject("SurvivorMananger").AddComponent<SurvivorMananger>();

        GameObject route = new GameObject("RouteManager");
        GameObject group = Child("Route0", route);
        RoutePoint[] p = new RoutePoint[3];
        for (int i = 0; i < p.Length; i++)
        {
            p[i] = Child("P" + i, group, 10 - 5 * i).AddComponent<RoutePoint>();
        }
        for (int i = 0; i < 2; i++)
        {
            p[i].ways.Add(p[i + 1]); p[i].waysDist.Add(5);
            p[i + 1].ways.Add(p[i]); p[i + 1].waysDist.Add(5);
        }
        group.AddComponent<RouteGroup>();
        route.AddComponent<RouteManager>();

        GameObject points = new GameObject("EnemyRoutePoints");
        Child("Start", points, 10).AddComponent<EnemyStartPoint>();
        EnemyAttackPoint attack = Child("Attack", points).AddComponent<EnemyAttackPoint>();
        attack.RoutePointID = 1;
        attack.WeightPoint = attack.transform;
        points.AddComponent<RoutePointManager>();

        SurvivorBase survivor = new GameObject("Survivor").AddComponent<SurvivorBase>();
        survivor._maxHP = 10;
        survivor.MinHP = 10;
        survivor.SetHPPercent(1);
        survivor.Init(new SurvivorData { routeIndex = 0, startIndex = 2, endIndex = 1 });
        attack.SurvivorOwner = survivor;
        return survivor;
    }

    // a NormalZombie made by EnemyManager from its prefab (ZombiePrefabs[0], type 1) on route 0
    static NormalZombie SpawnZombie()
    {
        GameObject prefab = new GameObject("NormalZombie");
        prefab.AddComponent<Rigidbody2D>();
        prefab.AddComponent<SkeletonAnimation>();
        prefab.AddComponent<NormalZombie>();
        EnemyManager.Instance.ZombiePrefabs = new[] { prefab };
        EnemyManager.Instance.ProductEnemy(new ItemData { type = 1, routeIndex = 0, startIndex = 0 }, Data());
        UnityEngine.Object.DestroyImmediate(prefab);
        return EnemyManager.Instance.GetEnemyByIndex(EnemyManager.Instance.EnemyCount - 1) as NormalZombie;
    }

    static string Animation(EnemyBase enemy, int track)
    {
        Spine.TrackEntry entry = enemy.GetComponent<SkeletonAnimation>().AnimationState.GetCurrent(track);
        return entry == null ? null : entry.animation.name;
    }

    [Fact]
    public void EnemyManagerSpawnsEnemyOfItsItemWithLevelScaledHp()
    {
        StartLevel();

        NormalZombie zombie = SpawnZombie();

        Assert.NotNull(zombie);
        Assert.Equal(100f, zombie.HP);
        Assert.Equal(1, EnemyManager.Instance.LevelTotalEnemyCount);
        Assert.Same(EnemyManager.Instance.transform, zombie.transform.parent);
    }

    [Fact]
    public void PartsLoseHpByTheirRatesAndDeathIsCountedAndRecorded()
    {
        StartLevel();
        NormalZombie zombie = SpawnZombie();
        EngineLoop.RunFrame();

        zombie.GetHit(EnemyPart.BODY, 10, zombie.transform.position, Vector3.up);
        zombie.GetHit(EnemyPart.LEFT_ARM, 10, zombie.transform.position, Vector3.up);
        zombie.GetHit(EnemyPart.HEAD, 10, zombie.transform.position, Vector3.up);
        Assert.Equal(72f, zombie.HP, 3);

        string before = ReplayManager.Instance.Record ?? string.Empty;
        zombie.GetHit(EnemyPart.RIGHT_ARM, 1000, zombie.transform.position, Vector3.up);
        EngineLoop.RunFrame();

        Assert.True(zombie.IsDeath);
        Assert.Equal(EnemyHitType.ARMSHOOT, zombie.FinalBehitPart);
        Assert.Equal("Gun_Die", Animation(zombie, 1));
        Assert.Equal(0, EnemyManager.Instance.EnemyCount);
        Assert.Equal(1, EnemyManager.Instance.TotalDeathEnemyCount);
        string death = "," + (int)ReplayActionType.ZOMBIE_DEATH + "," + zombie.ID + "," + (int)EnemyHitType.ARMSHOOT + ",";
        string line = Array.Find(ReplayManager.Instance.Record.Substring(before.Length).Split('\n'), l => l.Contains(death));
        Assert.NotNull(line);
        Assert.EndsWith(",1,0,0", line);
    }

    [Fact]
    public void NormalZombieWalksItsRouteToTheSurvivorAndAttacks()
    {
        SurvivorBase survivor = StartLevel();
        NormalZombie zombie = SpawnZombie();

        EngineLoop.RunFrame();
        Assert.Equal("Move_Front_Laser", Animation(zombie, 0));
        Assert.InRange(zombie.transform.position.x, 5f, 10f);

        for (int i = 0; i < 500 && Animation(zombie, 0) != "StandShot_Front_Laser"; i++)
        {
            EngineLoop.RunFrame();
            Assert.InRange(zombie.transform.position.x, 0f, 10f);
        }
        Assert.Equal("StandShot_Front_Laser", Animation(zombie, 0));
        Assert.InRange(zombie.transform.position.x - survivor.transform.position.x, 0f, 1f);
    }

    [Fact]
    public void CrawlerWalksToTheSurvivorAndItsAttackEventClawsIt()
    {
        SurvivorBase survivor = StartLevel();
        GameObject obj = new GameObject("ZombieCrawler");
        obj.AddComponent<Rigidbody2D>();
        obj.AddComponent<EnemyController>();
        ZombieCrawler crawler = obj.AddComponent<ZombieCrawler>();
        crawler.animator = Child("Animator", obj).AddComponent<Animator>();
        crawler.HeadCollider = Child("Head", obj).AddComponent<BoxCollider2D>();
        crawler.BodyCollider = Child("Body", obj).AddComponent<BoxCollider2D>();
        crawler.Init(new ItemData { type = 1, routeIndex = 0 }, Data(), true);

        for (int i = 0; i < 500 && !crawler.animator.GetBool("attack"); i++)
        {
            EngineLoop.RunFrame();
        }
        Assert.True(crawler.animator.GetBool("attack"));
        Assert.InRange(crawler.transform.position.x, 0f, 1f);

        // the attack clip's event, as the Animator sends it
        ZombieCrawlerListener listener = crawler.animator.GetComponent<ZombieCrawlerListener>();
        typeof(ZombieCrawlerListener).GetMethod("Attack", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(listener, null);

        Assert.Equal(7f, survivor.MinHP);
    }
}
