/*
 * Builds the pieces of a level by hand as GameObjects with their components and children. It then
 * runs EngineLoop frames or calls methods directly and checks HP, counters, velocities and the
 * replay record. StartLevel loads level 1 with every prop shown, and BuildRoute makes a four-point
 * route group under RouteManager. Bullet, Shoot, Weapon and BuildFallSign put objects together in
 * the shape their prefabs have. AnimationEvent calls a private Player method by name in place of
 * the Animator.
 */
using System.Collections.Generic;
using System.Reflection;
using AW.Protobuf;
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The level's world (route graph, survivors, bullets, props, thrown objects) built on the engine stand-in.
[Collection("Engine")]
public class WorldTests
{
    // scene 1's roots on level 1, its props all shown
    static void StartLevel()
    {
        Game.Level();
        List<bool> props = GameDataManager.Instance.GetLevelData(1).PropActive;
        props.Clear();
        // The list is cleared and refilled in place, since props is the level data's own list; it
        // ends with three entries, all true.
        props.AddRange(new[] { true, true, true });
    }

    // a route group 0 -> 1 -> 3 (1 + 1) and 0 -> 2 -> 3 (5 + 1), under a RouteManager
    static RoutePoint[] BuildRoute()
    {
        // Each row of the second array is from, to and cost.
        return Game.Route(new float[4], new[,] { { 0, 1, 1 }, { 1, 3, 1 }, { 0, 2, 5 }, { 2, 3, 1 } });
    }

    // a bullet as its prefab holds it
    static GameObject Bullet()
    {
        GameObject bullet = new GameObject("Bullet");
        Game.Child("back", bullet);
        Game.Child("front", bullet);
        bullet.AddComponent<MG42Bullet>();
        return bullet;
    }

    static GameObject Shoot(Vector3 from)
    {
        GameObject bullet = Bullet();
        bullet.transform.position = from;
        bullet.GetComponent<MG42Bullet>().Init(120, 1, BulletType.MG42, 2);
        return bullet;
    }

    // a weapon in the player's hands, its points as the prefab holds them: it fires along +x
    static GameObject Weapon(string name, GameObject player)
    {
        GameObject weapon = Game.Child(name, player);
        foreach (string point in new[] { "shootPoint", "shootTargetPoint", "shellPoint", "shellTarget", "cartridgePoint" })
        {
            Game.Child(point, weapon, point == "shootTargetPoint" ? 1 : 0);
        }
        Game.Child("flashImage", weapon).AddComponent<BulletFlash>();
        return weapon;
    }

    // one of the player's animation events, as the Animator sends it
    static void AnimationEvent(Player player, string name, params object[] args)
    {
        // GetMethod looks up the private instance method by name. A wrong name makes it return
        // null, and Invoke then throws.
        typeof(Player).GetMethod(name, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(player, args);
    }

    static FallSign BuildFallSign(Vector3 pos)
    {
        GameObject sign = new GameObject("FallSign");
        // The sign is kept inactive until all its fields are set, so its start-up on activation
        // finds them filled.
        sign.SetActive(false);
        sign.transform.position = pos;
        sign.layer = 14;
        sign.AddComponent<BoxCollider2D>();
        FallSign fallSign = sign.AddComponent<FallSign>();
        fallSign.Self = Game.Child("Self", sign);
        fallSign.Smoke = Game.Child("Smoke", sign);
        fallSign.Smoke.SetActive(false);
        GameObject parts = Game.Child("Parts", sign);
        // Parts starts hidden, and a fallen sign shows it and hides Self.
        parts.SetActive(false);
        fallSign.Upper = Game.Child("Upper", parts);
        fallSign.Lower = Game.Child("Lower", parts);
        fallSign.Righter = Game.Child("Righter", parts);
        sign.SetActive(true);
        return fallSign;
    }

    [Fact]
    public void RouteIsFoundInGroupAndPointsAreFoundByTypeAndId()
    {
        EngineLoop.Clear();
        RoutePoint[] p = BuildRoute();

        // The route through point 1 costs 2 against 6 through point 2, so it is the one returned.
        Assert.Equal(new[] { p[0].gameObject, p[1].gameObject, p[3].gameObject }, RouteManager.Instance.FindWay(0, p[0].gameObject, p[3].gameObject));
        // Points can also be given by index, and from 2 the only way on is the edge to 3.
        Assert.Equal(new[] { p[2].gameObject, p[3].gameObject }, RouteManager.Instance.FindWay(0, 2, 3));
        Assert.Same(p[3], RouteManager.Instance.GetWayPointByIndex(0, 3));

        GameObject points = new GameObject("EnemyRoutePoints");
        EnemyStartPoint start = Game.Child("Start", points).AddComponent<EnemyStartPoint>();
        start.RoutePointID = 2;
        EnemyAttackPoint attack = Game.Child("Attack", points).AddComponent<EnemyAttackPoint>();
        attack.RoutePointID = 1;
        // Init gathers the child points so they can be looked up by type and route-point id.
        points.AddComponent<RoutePointManager>().Init();

        Assert.Same(start.transform, RoutePointManager.Instance.GetPoint(RoutePointType.EnemyStartPoint, 2));
        Assert.Same(attack.transform, RoutePointManager.Instance.GetPoint(RoutePointType.EnemyAttackPoint, 1));
        // A match on id alone is not enough, since id 1 belongs to an attack point.
        Assert.Null(RoutePointManager.Instance.GetPoint(RoutePointType.EnemyStartPoint, 1));
    }

    [Fact]
    public void SurvivorHitUntilDeathEmptiesHpBarAndAliveCount()
    {
        StartLevel();
        BuildRoute();

        GameObject obj = new GameObject("Survivor");
        obj.AddComponent<SkeletonAnimation>();
        NormalSurvivor survivor = obj.AddComponent<NormalSurvivor>();
        // The survivor runs along route group 0 from point 0 to point 3.
        survivor.Init(new SurvivorData { routeIndex = 0, startIndex = 0, endIndex = 3 });
        SurvivorCar car = new GameObject("Car").AddComponent<SurvivorCar>();
        car.Clips = new SpriteRenderer[0];
        car.Slider = new GameObject("Slider").transform;
        car.ColorSlider = new GameObject("ColorSlider").AddComponent<SpriteRenderer>();
        EngineLoop.RunFrame();

        survivor.GetHit(15);
        // A quarter left after 15 damage implies a pool of 20.
        Assert.Equal(0.25f, car.Slider.localScale.x, 3);
        Assert.Equal(1, SurvivorMananger.Instance.SurvivorsCount);

        survivor.GetHit(10);
        Assert.True(survivor.IsDeath);
        // The next 10 damage would take it to -5, but the bar and MinHP stop at 0.
        Assert.Equal(0f, car.Slider.localScale.x, 3);
        Assert.Equal(0, SurvivorMananger.Instance.SurvivorsCount);
        // The level UI's survivor count follows the death.
        Assert.Equal("0", GameUIManager.Instance.View.CurrSurvivorText.text);
        Assert.Equal(0f, survivor.MinHP);
    }

    [Fact]
    public void PlayerFiresFromTheMagazineRefillsItFromTheReserveAndSwapsWhenTheReserveIsSpent()
    {
        // pistol: damage 10 + 1 x 2, magazine (8 + 2 x 2) x 1.5; a reserve of 2 rounds; the second weapon is the AK47
        Game.Level(1, "{\"WeaponID\":1,\"LevelList\":[1,0,2,0]}");
        // The pistol's reserve is cut to 2 so that two reloads empty it.
        GameDataManager.Instance.GetWeaponDatazByID(1, out _).TotalAmmunitionCount = 2;
        BuildRoute();
        GameObject points = new GameObject("RoutePoints");
        Game.Child("Start", points).AddComponent<SurvivorStartPoint>().RoutePointID = 1;
        Game.Child("Attack", points).AddComponent<EnemyAttackPoint>().RoutePointID = 1;
        points.AddComponent<RoutePointManager>().Init();

        GameObject obj = new GameObject("Player");
        obj.SetActive(false);
        Player player = obj.AddComponent<Player>();
        player._animator = obj.AddComponent<Animator>();
        player.HitPoint = Game.Child("HitPoint", obj).transform;
        player.AimPointer = Game.Child("AimPointer", obj).transform;
        player.AimLine = Game.Child("AimLine", obj).transform;
        // Only slots 0 and 9 get weapons: the pistol and the AK47.
        player.weapons = new GameObject[10];
        player.ShootWeightPoints = new Transform[10];
        foreach (int i in new[] { 0, 9 })
        {
            player.weapons[i] = Weapon("Weapon" + (i + 1), obj);
            player.ShootWeightPoints[i] = player.weapons[i].transform;
        }
        player.bullet = new[] { Bullet() };
        GameObject shell = new GameObject("Shell");
        shell.AddComponent<Rigidbody2D>();
        shell.AddComponent<Shell>();
        player.shell = new[] { shell };
        // The player is activated only after every field is assigned.
        obj.SetActive(true);
        player.Init(new SurvivorData());
        Text magazine = GameUIManager.Instance.View.BattleTextFront;
        Assert.Equal("18", magazine.text);

        for (int i = 0; i < 3; i++)
        {
            AnimationEvent(player, "TakeOver");
            AnimationEvent(player, "Fire", 0);
            // Fifteen frames let the shot's bullet fly before the magazine is read.
            Commands.Frames(15);
            Assert.Equal("17", magazine.text);
            // Each reload draws one round from the reserve to take 17 back to 18. The third reload
            // finds the reserve empty, starts no reload and swaps weapons.
            player.Reload();
            if (i < 2)
            {
                Assert.True(player._animator.GetBool("reload"));
                AnimationEvent(player, "ReloadComplete");
                Commands.Frames(1);
                Assert.Equal("18", magazine.text);
            }
        }
        GameObject flying = GameObject.Find("Bullet(Clone)");
        // 10 + 1 x 2 = 12 damage from the pistol's upgraded level.
        Assert.Equal(12f, flying.GetComponent<MG42Bullet>().Damage);
        // The bullet has flown past the target point at x = 1.
        Assert.True(flying.transform.position.x > 1);

        Assert.True(player.weapons[9].activeSelf);
        Assert.False(player.weapons[0].activeSelf);
        Assert.True(player._animator.GetBool("ak47"));
        Assert.False(player._animator.GetBool("pistol"));

        // the AK47 keeps its own aim and spread in the frames after the swap: untouched, it aims level (0.25 x 1.004 - 0.0015)
        Commands.Frames(1);
        Assert.Equal(0.2495f, player._animator.GetFloat("up"), 4);
    }

    [Fact]
    public void BulletHitIsResolvedByItsTarget()
    {
        StartLevel();
        // The head is on layer 10 at x = 1, straight in the path of the bullet shot from the
        // origin.
        GameObject head = new GameObject("Head");
        head.transform.position = new Vector3(1, 0, 0);
        head.layer = 10;
        head.AddComponent<BoxCollider2D>();
        head.AddComponent<Rigidbody2D>();
        EnemyBase enemy = head.AddComponent<EnemyBase>();
        enemy.Init(new ItemData { routeIndex = -1 }, Game.Enemy(), false);
        FallSign sign = BuildFallSign(new Vector3(1, 5, 0));
        // The counters are read first so that only their rise is checked.
        int headShots = GameManager.Instance.headShotCount;
        int hits = GameManager.Instance.hitCount;

        GameObject toHead = Shoot(Vector3.zero);
        for (int i = 0; i < 3; i++)
        {
            // Three bullets fly along y = 5 toward the sign at (1, 5).
            Shoot(new Vector3(0, 5, 0));
        }
        EngineLoop.RunFrame();

        // Unity's == null is true for a destroyed object, so the bullet was removed on impact.
        Assert.True(toHead == null);
        // The same enemy set-up is left at 46 by the grenade's damage 4, so this head hit from a
        // damage-1 bullet took 2.
        Assert.Equal(48f, enemy.HP);
        Assert.Equal(headShots + 1, GameManager.Instance.headShotCount);
        // Four hits in all: one on the head and three on the sign.
        Assert.Equal(hits + 4, GameManager.Instance.hitCount);
        Assert.False(sign.Self.activeSelf);
        // After those three hits the sign has fallen, with Self hidden and Parts shown.
        Assert.True(sign.Upper.transform.parent.gameObject.activeSelf);
    }

    [Fact]
    public void PhysicsBulletPushesAPropAwayLessTheFartherItsMiddleIs()
    {
        StartLevel();
        Rigidbody2D[] props = new Rigidbody2D[2];
        for (int i = 0; i < 2; i++)
        {
            // a plank whose near edge is 2 ahead of its bullet and its middle 10 (i = 0) or 3 ahead
            GameObject plank = new GameObject("Plank");
            plank.transform.position = new Vector3(i == 0 ? 10 : 3, 5 * i, 0);
            plank.layer = 14;
            plank.AddComponent<BoxCollider2D>().size = new Vector2(i == 0 ? 16 : 2, 1);
            props[i] = plank.AddComponent<Rigidbody2D>();
            // Each bullet shares a row, y 0 or 5, with its own plank only.
            Shoot(new Vector3(0, 5 * i, 0)).GetComponent<MG42Bullet>().SetPhysicsInfo(0.4f, 5, 12);
        }
        EngineLoop.RunFrame();

        // the full push (0.4 x 100) up to 5 away, none at 12: at 10, 2/7 of it
        Assert.Equal(40f * 2 / 7, props[0].velocity.x, 3);
        // The second plank's middle, 3 ahead, is within 5, so it gets the whole 40.
        Assert.Equal(40f, props[1].velocity.x, 3);
    }

    [Fact]
    public void GrenadeExplodesOnContactAndHitsWhatIsInRange()
    {
        // a grenade (damage 4, range 5) flies along +x into a wall 2 ahead; an enemy and a sign are 3 off its path
        StartLevel();
        GameObject wall = new GameObject("Wall");
        wall.transform.position = new Vector3(2, 0, 0);
        wall.layer = 8;
        wall.AddComponent<BoxCollider2D>();
        GameObject body = new GameObject("Body");
        body.transform.position = new Vector3(2, 3, 0);
        body.AddComponent<Rigidbody2D>();
        EnemyBase enemy = body.AddComponent<EnemyBase>();
        enemy.Init(new ItemData { routeIndex = -1 }, Game.Enemy(), false);
        FallSign sign = BuildFallSign(new Vector3(2, -3, 0));

        GameObject obj = new GameObject("Grenade");
        Game.Child("back", obj);
        Game.Child("front", obj);
        obj.AddComponent<BoxCollider2D>();
        ThrowenGremadeBullet grenade = obj.AddComponent<ThrowenGremadeBullet>();
        grenade.Clipes = new GameObject[0];
        grenade.SmoothPar = Game.Child("Smoke", obj).transform;
        grenade.Init(120, 4, BulletType.MG42, 1);
        grenade.InitThrowenGremade(5, 1);
        // One frame carries the grenade into the wall at x = 2, where it explodes.
        EngineLoop.RunFrame();

        // The enemy about 3 off the contact point loses the grenade's 4 damage.
        Assert.Equal(46f, enemy.HP);
        // Its collider is off after the explosion.
        Assert.False(obj.GetComponent<Collider2D>().enabled);
        // the caller's own prop is left out
        Assert.Single(PropManager.Instance.FindProps(Vector3.zero, 5, null));
        // The one prop found is the sign at (2, -3), about 3.6 from the origin, so leaving it out
        // leaves nothing.
        Assert.Empty(PropManager.Instance.FindProps(Vector3.zero, 5, sign.gameObject));
    }

    [Fact]
    public void UsedPropAndShotDownThrowenObjAreRecordedForReplay()
    {
        StartLevel();
        FallSign sign = BuildFallSign(Vector3.zero);
        GameObject stone = new GameObject("Stone");
        ThrowenObj throwen = stone.AddComponent<ThrowenObj>();
        throwen.Init(Vector3.zero, new Vector3(5, 0, 0), 1);
        // Record may still be null here, so it falls back to empty and only what this test adds is
        // checked.
        string before = ReplayManager.Instance.Record ?? string.Empty;

        for (int i = 0; i < 3; i++)
        {
            // Three hits activate the sign.
            sign.GetHit(0);
        }
        throwen.GetHit(1);
        EngineLoop.RunFrame();

        string record = ReplayManager.Instance.Record.Substring(before.Length);
        // The prop line ends at the sign's id, while the thrown-object line carries more fields
        // after its id.
        Assert.Contains("," + (int)ReplayActionType.PROP_ACTIVE + "," + sign.ID + "\n", record);
        Assert.Contains("," + (int)ReplayActionType.THROWEN_ACTIVE + "," + throwen.ID + ",", record);
        Assert.True(sign.HasActive);
        Assert.Equal(100, PropManager.Instance.ActivalbePropActivePercent());
        Assert.Equal(100, ThrowenObjManager.Instance.TotalHitCountPercent());
        // Once shot down, the stone is destroyed within the frame.
        Assert.True(stone == null);
    }
}
