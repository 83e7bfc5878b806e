using System;
using System.Linq;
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
        // The float array gives the x of P0 to P2, and each row links one point to the next,
        // making the route the comment above describes.
        Game.Route(new float[] { 10, 5, 0 }, new[,] { { 0, 1, 5 }, { 1, 2, 5 } });

        GameObject points = new GameObject("EnemyRoutePoints");
        Game.Child("Start", points, 10).AddComponent<EnemyStartPoint>();
        EnemyAttackPoint attack = Game.Child("Attack", points).AddComponent<EnemyAttackPoint>();
        attack.RoutePointID = 1;
        attack.WeightPoint = attack.transform;
        points.AddComponent<RoutePointManager>();

        SurvivorBase survivor = new GameObject("Survivor").AddComponent<SurvivorBase>();
        // Max and min HP are both 10, so SetHPPercent(1) leaves the survivor at full 10 HP. The
        // crawler test reads a claw's damage off this.
        survivor._maxHP = 10;
        survivor.MinHP = 10;
        survivor.SetHPPercent(1);
        // startIndex 2 places the survivor at P2, x 0.
        survivor.Init(new SurvivorData { routeIndex = 0, startIndex = 2, endIndex = 1 });
        attack.SurvivorOwner = survivor;
        return survivor;
    }

    // a NormalZombie made by EnemyManager from its prefab (ZombiePrefabs[0], type 1) on route 0
    static NormalZombie SpawnZombie()
    {
        GameObject prefab = new GameObject("NormalZombie");
        // A NormalZombie needs a Rigidbody2D and a SkeletonAnimation; Animation() below reads the
        // latter's tracks.
        prefab.AddComponent<Rigidbody2D>();
        prefab.AddComponent<SkeletonAnimation>();
        prefab.AddComponent<NormalZombie>();
        EnemyManager.Instance.ZombiePrefabs = new[] { prefab };
        EnemyManager.Instance.ProductEnemy(new ItemData { type = 1, routeIndex = 0, startIndex = 0 }, Game.Enemy());
        // Only the prefab is destroyed; the spawned copy stays. The newest enemy is read back as
        // the last index.
        UnityEngine.Object.DestroyImmediate(prefab);
        return EnemyManager.Instance.GetEnemyByIndex(EnemyManager.Instance.EnemyCount - 1) as NormalZombie;
    }

    static string Animation(EnemyBase enemy, int track)
    {
        Spine.TrackEntry entry = enemy.GetComponent<SkeletonAnimation>().AnimationState.GetCurrent(track);
        // An empty track gives null. Track 0 carries the idle, walk and shot animations and track
        // 1 the death, as the asserts read them.
        return entry == null ? null : entry.animation.name;
    }

    [Fact]
    public void EnemyManagerSpawnsEnemyOfItsItemWithLevelScaledHp()
    {
        StartLevel();

        NormalZombie zombie = SpawnZombie();

        Assert.NotNull(zombie);
        // 100 already includes the level HP rate of 2 set by StartLevel.
        Assert.Equal(100f, zombie.HP);
        Assert.Equal(1, EnemyManager.Instance.LevelTotalEnemyCount);
        // Spawned enemies are parented under the EnemyManager.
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
        // The three 10-point hits cost 28 of 100 HP, so the body, left arm and head rates sum to
        // 2.8.
        Assert.Equal(72f, zombie.HP, 3);

        // Record may still be null, so only the text added after this point is searched for the
        // death line.
        string before = ReplayManager.Instance.Record ?? string.Empty;
        zombie.GetHit(EnemyPart.RIGHT_ARM, 1000, zombie.transform.position, Vector3.up);
        // The death is processed on the next frame. The zombie then leaves EnemyCount but is
        // counted in TotalDeathEnemyCount.
        EngineLoop.RunFrame();

        Assert.True(zombie.IsDeath);
        Assert.Equal(EnemyHitType.ARMSHOOT, zombie.FinalBehitPart);
        Assert.Equal("Gun_Die", Animation(zombie, 1));
        Assert.Equal(0, EnemyManager.Instance.EnemyCount);
        Assert.Equal(1, EnemyManager.Instance.TotalDeathEnemyCount);
        // A death line holds the action type, the zombie's ID and its final hit type,
        // comma-separated.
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

        // Burn damage shows up as the BURNING hit type, and 1000 is more than the zombie's 100 HP.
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
        // The hit of 100 exceeds the survivor's 10 HP, and SurvivorDeath removes it, leaving no
        // survivor alive.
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
        // Only the shot zombie died, so the walker is the one enemy left.
        Assert.Equal(1, EnemyManager.Instance.EnemyCount);

        new GameObject("Survivor2").AddComponent<SurvivorBase>().Init(new SurvivorData { routeIndex = 0, startIndex = 2, endIndex = 1 });
        EngineLoop.RunFrame();
        EngineLoop.RunFrame();
        Assert.Equal("Move_Front_Laser", Animation(walker, 0));
        // The walker has left its start at x 10 but not yet passed P1 at x 5.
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
            // On every frame the zombie stays between the route's ends at x 0 and 10. The loop
            // gives up after 500 frames, and the assert that follows then fails.
            Assert.InRange(zombie.transform.position.x, 0f, 10f);
        }
        Assert.Equal("StandShot_Front_Laser", Animation(zombie, 0));
        // It stops level with or in front of the survivor, within one unit of it.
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
        // The survivor stands at x 0, so the crawler attacks from at most one unit away.
        Assert.InRange(crawler.transform.position.x, 0f, 1f);

        // the attack clip's event, as the Animator sends it
        ZombieCrawlerListener listener = crawler.animator.GetComponent<ZombieCrawlerListener>();
        // Attack is private and is reached by reflection, just as the clip's animation event would
        // call it.
        typeof(ZombieCrawlerListener).GetMethod("Attack", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(listener, null);

        // The survivor's MinHP falls from 10 to 7, so one claw takes 3.
        Assert.Equal(7f, survivor.MinHP);
    }

    // StartLevel with the survivor's head 1 above its feet, and the level's camera area (10 x 10 around x 0, y 5)
    // where the floaters are born, as the level's scene content holds it
    static SurvivorBase FloaterLevel()
    {
        SurvivorBase survivor = StartLevel();
        survivor._headPoint = Game.Child("Head", survivor.gameObject).transform;
        survivor._headPoint.position = new Vector3(0, 1, 0);
        LevelView view = new GameObject("Level").AddComponent<LevelView>();
        view.SpawnArea = Game.Child("SpawnArea", view.gameObject).AddComponent<SpwanPoint>();
        view.SpawnArea.transform.position = new Vector3(0, 5, 0);
        view.SpawnArea.Width = view.SpawnArea.Height = 10;
        // The private _view of the GameSceneManager singleton is set to this LevelView, so the
        // floaters find the spawn area.
        typeof(GameSceneManager).GetField("_view", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(GameSceneManager.Instance, view);
        return survivor;
    }

    // a FloaterZombie as its prefab holds it, of the given speed, on route 0
    static FloaterZombie Floater(float speed)
    {
        GameObject obj = new GameObject("FloaterZombie");
        obj.AddComponent<Rigidbody2D>();
        obj.AddComponent<BoxCollider2D>();
        obj.AddComponent<SkeletonAnimation>();
        FloaterZombie floater = obj.AddComponent<FloaterZombie>();
        floater.Ballon = Game.Child("Ballon", obj);
        EnemyData data = Game.Enemy();
        // Equal minimum and maximum speeds leave this one speed for the floater.
        data.MinSpeed = data.MaxSpeed = speed;
        floater.Init(new ItemData { type = 1, routeIndex = 0 }, data, true);
        return floater;
    }

    // runs frames until the floater's animation is `name`, at most `frames`; the longest move it made in a frame
    static float FlyUntil(FloaterZombie floater, string name, int frames)
    {
        float longest = 0;
        for (int i = 0; i < frames && Animation(floater, 0) != name; i++)
        {
            Vector3 from = floater.transform.position;
            EngineLoop.RunFrame();
            longest = Math.Max(longest, Vector3.Distance(from, floater.transform.position));
        }
        // If the animation is not reached within `frames`, the test fails here.
        Assert.Equal(name, Animation(floater, 0));
        return longest;
    }

    [Fact]
    public void FloaterZombieFliesAndPatrolsFasterAtAHigherSpeed()
    {
        FloaterLevel();
        FloaterZombie[] floaters = { Floater(1), Floater(3) };
        float[,] moved = new float[2, 2];
        int[,] frames = new int[2, 2];
        // The first frame is kept out of the measurement.
        EngineLoop.RunFrame();
        for (int f = 0; f < 600; f++)
        {
            Vector3[] from = { floaters[0].transform.position, floaters[1].transform.position };
            string[] was = { Animation(floaters[0], 0), Animation(floaters[1], 0) };
            EngineLoop.RunFrame();
            for (int i = 0; i < 2; i++)
            {
                // A frame during which the animation changed counts for neither state.
                if (Animation(floaters[i], 0) == was[i])
                {
                    int attacking = was[i] == "Attack" ? 1 : 0;
                    moved[i, attacking] += Vector3.Distance(from[i], floaters[i].transform.position);
                    frames[i, attacking]++;
                }
            }
        }
        // a frame's mean move, flying to the survivor (0) and patrolling while attacking it (1)
        for (int state = 0; state < 2; state++)
        {
            // Each state must occur at least once in the 600 frames. Otherwise 0 divided by 0
            // gives NaN, the comparison is false and the test fails.
            Assert.True(moved[1, state] / frames[1, state] > moved[0, state] / frames[0, state]);
        }
    }

    [Fact]
    public void FloaterZombieLeavesItsAttackFromWhereItIsForASurvivorOutOfReachOrNone()
    {
        SurvivorBase survivor = FloaterLevel();
        // A fixed seed makes the floater's random choices repeat from run to run.
        UnityEngine.Random.InitState(1);
        FloaterZombie floater = Floater(1);
        EngineLoop.RunFrame();
        // It reaches Attack without moving more than 0.2 in any one frame, so it never jumps.
        Assert.InRange(FlyUntil(floater, "Attack", 600), 0f, 0.2f);

        // the survivor goes out of reach: at the attack's end the floater flies after it from where it is
        survivor.transform.position = new Vector3(-12, 0, 0);
        // Leaving the attack starts from the current position with no jump, and Walk follows
        // within 60 frames.
        Assert.InRange(FlyUntil(floater, "Walk", 60), 0f, 0.2f);

        // the survivor dies while the floater flies to it: it reaches its attack, finds no survivor, and the attack ends
        survivor.GetHit(100);
        SurvivorMananger.Instance.SurvivorDeath(survivor);
        // The log gathered while this runs is then checked for any exception.
        string log = Game.Log(() =>
        {
            FlyUntil(floater, "Attack", 600);
            for (int i = 0; i < 60; i++)
            {
                EngineLoop.RunFrame();
            }
        });
        Assert.DoesNotContain("Exception", log);
    }

    [Fact]
    public void ZombieFloaterWhoseBalloonPopsLandsOnce()
    {
        StartLevel();
        GameObject obj = new GameObject("ZombieFloater");
        obj.AddComponent<Rigidbody2D>();
        obj.AddComponent<BoxCollider2D>();
        obj.AddComponent<EnemyController>();
        ZombieFloater floater = obj.AddComponent<ZombieFloater>();
        floater.animator = Game.Child("Animator", obj).AddComponent<Animator>();
        floater._Ragdoll = Game.Child("Ragdoll", obj);
        floater._Ragdoll.AddComponent<Ragdoll>();
        floater.SelfBody = Game.Child("Body", floater.animator.gameObject);
        floater.Balloon = Game.Child("Balloon", obj);
        floater.Rope = Game.Child("Rope", obj);
        foreach (GameObject part in new[] { floater.Balloon, floater.Rope })
        {
            part.AddComponent<SpriteRenderer>();
            part.AddComponent<BoxCollider2D>();
        }
        floater.HeadCollider = Game.Child("Head", floater.animator.gameObject).AddComponent<BoxCollider2D>();
        floater.Init(new ItemData { type = 1, routeIndex = 0 }, Game.Enemy(), true);
        GameObject ground = Game.Child("Ground", new GameObject("Level"), 20);
        // The ground stands at x 20 on layer 8, a 10 by 1 box under where the floater is placed.
        ground.layer = 8;
        ground.AddComponent<BoxCollider2D>().size = new Vector2(10, 1);
        EngineLoop.RunFrame();

        // A hit of 1 on the balloon part pops it.
        floater.GetHit(EnemyPart.BALLOON, 1, floater.transform.position, Vector3.up);
        floater.transform.position = new Vector3(20, 0.5f, 0);
        Transform particles = ParticlesManager.Instance.transform;
        int before = particles.Cast<Transform>().Count();
        for (int i = 0; i < 30; i++)
        {
            EngineLoop.RunFrame();
        }

        Assert.True(floater.IsDeath);
        // Over 30 frames exactly one particle object is added under ParticlesManager, so the
        // landing is handled once and not every frame.
        Assert.Equal(1, particles.Cast<Transform>().Count() - before);
    }

    [Fact]
    public void ZombieAtAStationCallsTheCranePlatformWithoutLoopSoundAndRidesIt()
    {
        StartLevel();
        // Level 1's PropActive list is left holding a single true.
        GameDataManager.Instance.GetLevelData(1).PropActive.Clear();
        GameDataManager.Instance.GetLevelData(1).PropActive.Add(true);
        GameObject crane = new GameObject("Crane");
        MovingCranePlatform platform = crane.AddComponent<MovingCranePlatform>();
        platform.NeedLoopAudio = false;
        platform.NeedChangeToStation = true;
        platform.RouteID = 1;
        platform.Speed = 5;
        platform.Anima = crane.AddComponent<Animator>();
        platform.Platform = Game.Child("Platform", crane).transform;
        platform.CatchArea = Game.Child("CatchArea", platform.Platform.gameObject).AddComponent<BoxCollider2D>();
        platform.CollisionArea = Game.Child("CollisionArea", platform.Platform.gameObject).AddComponent<BoxCollider2D>();
        // The station sits at x 20 and the one stop at the top at x 30.
        platform.StartPoint = Game.Child("Station", crane, 20).transform;
        platform.AllPoints = platform.StationPoints = new[] { Game.Child("Top", crane, 30).transform };
        EngineLoop.RunFrame();

        ZombieCrawler crawler = Game.Walker<ZombieCrawler>("ZombieCrawler");
        crawler.gameObject.AddComponent<BoxCollider2D>();
        // Route 1 matches the platform's RouteID of 1.
        crawler.Init(new ItemData { type = 1, routeIndex = 1 }, Game.Enemy(), true);
        // Riding is seen as the crawler being parented under the platform's CatchArea. The loop
        // allows at most 200 frames for that.
        for (int i = 0; i < 200 && crawler.transform.parent != platform.CatchArea.transform; i++)
        {
            EngineLoop.RunFrame();
        }

        Assert.Same(platform.CatchArea.transform, crawler.transform.parent);
    }
}
