using System;
using System.Reflection;
using AW.Protobuf;
using Spine.Unity;
using UnityEngine;
using Xunit;

// The enemies (EnemyManager, EnemyBase and its subclasses) built on the engine stand-in.
[Collection("Engine")]
public class EnemyTests
{
    // scene 1's roots on level 1 at LevelHPRate 2; route 0 runs P0 (x 10) - P1 (x 5) - P2 (x 0), its enemies start
    // at x 10, and a survivor of 10 HP stands at P2, behind the attack point the enemies go for
    static SurvivorBase StartLevel()
    {
        Game.Level(2);
        EnemyManager.Instance.Init();
        ReplayManager.Instance.Init();
        Game.Route(new float[] { 10, 5, 0 }, new[,] { { 0, 1, 5 }, { 1, 2, 5 } });

        GameObject points = new GameObject("EnemyRoutePoints");
        Game.Child("Start", points, 10).AddComponent<EnemyStartPoint>();
        EnemyAttackPoint attack = Game.Child("Attack", points).AddComponent<EnemyAttackPoint>();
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
        EnemyManager.Instance.ProductEnemy(new ItemData { type = 1, routeIndex = 0, startIndex = 0 }, Game.Enemy());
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
    public void DamageToAllEnemiesHitsByItsDamageType()
    {
        StartLevel();
        NormalZombie zombie = SpawnZombie();
        zombie.HeadShootPoint = zombie.transform;
        EngineLoop.RunFrame();

        EnemyManager.Instance.SendDamageToAllEnemy(1000, DamageType.Burn);
        EngineLoop.RunFrame();

        Assert.Equal(EnemyHitType.BURNING, zombie.FinalBehitPart);
        Assert.Equal(0, EnemyManager.Instance.EnemyCount);
    }

    // with no survivor alive zombies stand idle: one shot there dies, the other walks once a survivor comes
    [Fact]
    public void IdleNormalZombieDiesWhenShotAndWalksWhenASurvivorComes()
    {
        SurvivorBase survivor = StartLevel();
        survivor.GetHit(100);
        SurvivorMananger.Instance.SurvivorDeath(survivor);
        NormalZombie shot = SpawnZombie();
        NormalZombie walker = SpawnZombie();
        EngineLoop.RunFrame();
        Assert.Equal("Idle1", Animation(shot, 0));
        Assert.Equal("Idle1", Animation(walker, 0));

        shot.GetHit(EnemyPart.BODY, 1000, shot.transform.position, Vector3.up);
        EngineLoop.RunFrame();
        Assert.Equal("Gun_Die", Animation(shot, 1));
        Assert.Equal(1, EnemyManager.Instance.EnemyCount);

        new GameObject("Survivor2").AddComponent<SurvivorBase>().Init(new SurvivorData { routeIndex = 0, startIndex = 2, endIndex = 1 });
        EngineLoop.RunFrame();
        EngineLoop.RunFrame();
        Assert.Equal("Move_Front_Laser", Animation(walker, 0));
        Assert.InRange(walker.transform.position.x, 5f, 9.99f);
    }

    [Fact]
    public void NormalZombieWalksItsRouteToTheSurvivorAndStandsToShoot()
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
        ZombieCrawler crawler = Game.Walker<ZombieCrawler>("ZombieCrawler");
        crawler.Init(new ItemData { type = 1, routeIndex = 0 }, Game.Enemy(), true);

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
