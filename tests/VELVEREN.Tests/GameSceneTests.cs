/*
 * Each fact starts a fresh run through StartLevel, then advances the engine frame by frame through
 * Commands. It checks GameManager's FSM state, the HUD view, the audio sources and the save file.
 * FramesUntil and Play both pump frames until a state is reached, capped at 600 so that a stuck
 * state fails an assertion rather than hanging. The level returned by GetLevelData(-1) is edited
 * in place after loading begins and before the wave runs. That is how the one shipped level also
 * covers route events, a time-limited titan and a loss.
 */
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using AW.Protobuf;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// Scene 1 as the launcher builds it, entered from the shop's start: the loader, GameManager's game states, the HUD,
// pause and settlement. The level prefab isn't shipped, so a test adds the survivor and enemy prefab a level would give.
[Collection("Engine")]
public class GameSceneTests
{
    // a later run on 250 coins: the main menu's start opens the shop, whose start loads level 1 (three needWait enemies, 2 s apart)
    static void StartLevel()
    {
        Game.Start(Game.Save());
        // 100 frames bring scene 0 to the main menu, so the two taps find their buttons.
        Commands.Frames(100);
        Commands.Tap("Mid_StartMissionsButton");
        Commands.Tap("MapButton");
    }

    static StateID State()
    {
        return GameManager.Instance.FSM.CurrentState.ID;
    }

    static void FramesUntil(StateID state)
    {
        // If the state is never reached, the assertion below reports the state actually reached
        // instead of looping forever.
        for (int i = 0; i < 600 && State() != state; i++)
        {
            Commands.Frames(1);
        }
        Assert.Equal(state, State());
    }

    // the level's enemy prefab and a survivor of 10 HP; then the frames to the wave's first enemy
    static SurvivorBase Play(GameObject prefab)
    {
        // Set before the gaming state, so every spawn of the wave uses this prefab.
        EnemyManager.Instance.ZombiePrefabs = new[] { prefab };
        SurvivorBase survivor = new GameObject("Survivor").AddComponent<SurvivorBase>();
        // Both HP fields are set to 10 so a living survivor exists; the last fact shows that with
        // none, the level ends as lost.
        survivor._maxHP = survivor.MinHP = 10;
        SurvivorMananger.Instance.Add(survivor);
        FramesUntil(StateID.S_Gaming);
        // One more frame after S_Gaming so the wave's first enemy is in place; the wave test
        // expects EnemyCount 1 right after.
        Commands.Frames(1);
        return survivor;
    }

    static string Playing(int source)
    {
        // The source index selects among the manager's AudioSource components: 0 holds the
        // background music and 1 and 2 the ambient layers; null means silent.
        AudioSource audio = MyAudioManager.Instance.GetComponents<AudioSource>()[source];
        return audio.isPlaying ? audio.clip.name : null;
    }

    [Fact]
    public void ShopStartLoadsSceneOneAndPreparesTheLevel()
    {
        StartLevel();
        AW.Protobuf.LevelData level = GameDataManager.Instance.GetLevelData(-1);
        // Set while still loading, so level preparation picks the ambient up as A_Rain and
        // A_Rain_2.
        level.Ambient = "Rain";
        Assert.Equal(StateID.S_LoadingScene, State());
        Slider bar = GameObject.Find("SliderItem").GetComponent<Slider>();

        Commands.Frames(2);
        // Two frames in, the bar is only partway, between 0.5 and 0.99, and loading hasn't ended.
        Assert.InRange(bar.value, 0.5f, 0.99f);
        Assert.Equal(StateID.S_LoadingScene, State());
        FramesUntil(StateID.S_BeforGaming);

        Assert.Null(GameObject.Find("LevelLoading"));
        Assert.True(GameManager.Instance.HasReturnFormGameScene);
        Assert.Equal("GameScene1_BG", Playing(0));
        Assert.Equal("A_Rain", Playing(1));
        Assert.Equal("A_Rain_2", Playing(2));
        Assert.Equal("Level 1-1", GameUIManager.Instance.View.LevelTipsText.text);
        // Exactly one wave marker is active, matching level 1's single wave.
        Assert.Single(System.Array.FindAll(GameUIManager.Instance.View.GameWaveSliderItemItems, item => item.gameObject.activeSelf));

        Commands.Frames(1);
        // Replay recording starts one frame after S_BeforGaming, not on entering it.
        Assert.True(ReplayManager.Instance.IsStartPlay);
    }

    [Fact]
    public void PauseStopsTimeResumeRestoresItRetryReloadsAndHomeOpensTheShop()
    {
        StartLevel();
        FramesUntil(StateID.S_BeforGaming);
        GameSceneUIView view = GameUIManager.Instance.View;
        // OnApplicationPause is non-public, so it is called through reflection to act as the app
        // going to the background.
        MethodInfo applicationPause = typeof(GameUIManager).GetMethod("OnApplicationPause", BindingFlags.NonPublic | BindingFlags.Instance);

        applicationPause.Invoke(GameUIManager.Instance, new object[] { true });
        Assert.Equal(0f, Time.timeScale);
        Assert.True(view.PauseUIRoot.activeSelf);
        Assert.False(view.GameUIRoot.activeSelf);
        Assert.Null(Playing(0));
        // P resumes from the pause menu and restarts the background music that pausing stopped.
        Commands.Key(KeyCode.P);
        Assert.Equal(1f, Time.timeScale);
        Assert.False(view.PauseUIRoot.activeSelf);
        Assert.Equal("GameScene1_BG", Playing(0));
        Assert.True(Commands.Tap("BtnPause"));
        Assert.Equal(0f, Time.timeScale);
        Assert.True(Commands.Tap("PauseResume"));
        Assert.Equal(1f, Time.timeScale);
        Commands.Key(KeyCode.Escape);
        Assert.Equal(0f, Time.timeScale);

        // Retry sets time scale back to 1 at once and stops recording; the scene reloads, so the
        // view below is a new object.
        Assert.True(Commands.Tap("PauseRetry"));
        Assert.Equal(1f, Time.timeScale);
        Assert.False(ReplayManager.Instance.IsStartPlay);
        FramesUntil(StateID.S_BeforGaming);
        Assert.NotSame(view, GameUIManager.Instance.View);
        Commands.Frames(1);
        Assert.True(ReplayManager.Instance.IsStartPlay);

        // Escape reopens the pause menu so PauseHome can be tapped; the shop menu shows two frames
        // after the main scene state is entered.
        Commands.Key(KeyCode.Escape);
        Assert.True(Commands.Tap("PauseHome"));
        Assert.Equal(StateID.S_MainScene, State());
        Assert.False(ReplayManager.Instance.IsStartPlay);
        Commands.Frames(2);
        Assert.True(UIManager.Instance.ShopMenu.gameObject.activeSelf);
    }

    [Fact]
    public void WavesSpawnInOrderWaitForTheKillsAndTheWinIsSettledAndSaved()
    {
        StartLevel();
        // survivor 1 moves to route point 3 once two enemies are dead
        GameDataManager.Instance.GetLevelData(-1).LevelEvent.Add("1_1_2_3");
        // Four points all at x 0 with a single edge from 0 to 3 of distance 1, so route[3] is a
        // point the level event can send the survivor to.
        RoutePoint[] route = Game.Route(new float[4], new[,] { { 0, 3, 1 } });
        foreach (AW.Protobuf.ItemData item in GameDataManager.Instance.GetLevelData(-1).Waves[0].Items)
        {
            item.routeIndex = -1;
        }
        GameObject prefab = new GameObject("Zombie");
        prefab.AddComponent<Rigidbody2D>();
        prefab.AddComponent<EnemyBase>();
        SurvivorBase survivor = Play(prefab);
        // Enemies come 2 s apart: the second appears between frames 100 and 130, the third between
        // frames 220 and 250.
        Assert.Equal(1, EnemyManager.Instance.EnemyCount);
        Commands.Frames(100);
        Assert.Equal(1, EnemyManager.Instance.EnemyCount);
        Commands.Frames(30);
        Assert.Equal(2, EnemyManager.Instance.EnemyCount);
        Commands.Frames(90);
        Assert.Equal(2, EnemyManager.Instance.EnemyCount);
        Commands.Frames(30);
        Assert.Equal(3, EnemyManager.Instance.EnemyCount);
        Commands.Frames(200);
        // Each item needs its kill, so with all three enemies alive the game is still in S_Gaming
        // 200 frames later.
        Assert.Equal(StateID.S_Gaming, State());

        // three kills in a row, a head shot among them, then a miss ends the combo; four shots were fired
        ScoreManager score = ScoreManager.Instance;
        score.GetShoot(EnemyPart.HEAD, 1);
        score.GetShoot(EnemyPart.BODY, 1);
        score.GetShoot(EnemyPart.BODY, 1);
        score.GetShoot(EnemyPart.NONE, -1);
        // Set by hand to 4 shots against 3 hits, which is the 75% hit rate the reward below is
        // computed from.
        GameManager.Instance.shootCount = 4;
        // The miss resets the running combo to 0, but maxComboCount keeps the 3 it reached.
        Assert.Equal(0, score.ComboCount);
        Assert.Equal(3, GameManager.Instance.maxComboCount);
        Assert.Equal(1, GameManager.Instance.headShotCount);
        Assert.Equal(3, GameManager.Instance.hitCount);
        // Counted down so that removing an enemy never shifts the indexes still to be read.
        for (int i = 2; i >= 0; i--)
        {
            EnemyBase enemy = EnemyManager.Instance.GetEnemyByIndex(i);
            enemy.GetHit(EnemyPart.BODY, 1000, enemy.transform.position, Vector3.up, 1, DamageType.Burn);
            // The second death meets the level event's condition and moves the survivor to
            // route[3]; the third clears the wave and wins.
            EnemyManager.Instance.EnemyDeath(enemy);
        }
        Commands.Frames(1);
        Assert.Same(route[3], survivor.EndPoint);
        Assert.True(GameManager.Instance.isWin);
        Assert.Equal(StateID.S_GameEnd, State());
        FramesUntil(StateID.S_Settlement);
        Commands.Frames(2);

        GameSceneUIView view = GameUIManager.Instance.View;
        Assert.Equal("Mission 1 Completed", view.SettlementTitle.text);
        Assert.True(view.KillCountSet.activeSelf && view.SurvivorHPSet.activeSelf && view.HitRateSet.activeSelf);
        // base 100 / 2 on the first clear = 50, kills 50, HP 100%: 25, hit rate 75%: 18, extra 50
        Assert.Equal("193", view.RewardText.text);
        Assert.True(view.SettlementNext.activeSelf);
        Assert.False(view.SettlementRetry.activeSelf);
        string save = File.ReadAllText(Game.SavePath);
        // The 250 starting coins plus the 193 reward give 443.
        Assert.Contains("\"Coins\": 443", save);
        Assert.Contains("\"MaxLevelCount\": 1", save);
        // The first clear stores grade 3 in level 1's slot.
        Assert.Equal(3, GameDataManager.Instance.SelfData.LevelGradeList[0]);

        Assert.True(Commands.Tap("SettlementNext"));
        // Next picks level 2, goes back to the main scene and sets time scale back to 1.
        Assert.Equal(2, GameDataManager.Instance.currChooseLevel);
        Assert.Equal(StateID.S_MainScene, State());
        Assert.Equal(1f, Time.timeScale);
    }

    [Fact]
    public void ATimeLimitedTitanLeavesWhenItsTimeIsUpAndTheWaveGoesOn()
    {
        StartLevel();
        // level 1's wave: a titan with no LimitTime, then, 2 s later, one with a LimitTime of 2 s
        List<ItemData> items = GameDataManager.Instance.GetLevelData(-1).Waves[0].Items;
        // Drops the third item, leaving two titans.
        items.RemoveAt(2);
        items[1].LimitTime = 2;
        // The walking enemy spawns from an EnemyStartPoint under a RoutePointManager, built here
        // as a level prefab would give it.
        GameObject points = new GameObject("EnemyRoutePoints");
        Game.Child("Start", points).AddComponent<EnemyStartPoint>();
        points.AddComponent<RoutePointManager>();
        Play(Game.Walker<ZombieAbominationNazi>("ZombieAbominationNazi").gameObject);
        EnemyBase stays = EnemyManager.Instance.GetEnemyByIndex(0);
        // By frame 120 the second titan is in; its 2 s limit runs out between 115 and 125 frames
        // later, and it is removed.
        Commands.Frames(120);
        Assert.Equal(2, EnemyManager.Instance.EnemyCount);
        EnemyBase leaves = EnemyManager.Instance.GetEnemyByIndex(1);
        Commands.Frames(115);
        Assert.Equal(2, EnemyManager.Instance.EnemyCount);
        Commands.Frames(10);
        Assert.Equal(1, EnemyManager.Instance.EnemyCount);
        Assert.Same(stays, EnemyManager.Instance.GetEnemyByIndex(0));
        Assert.True(leaves == null);
        // Leaving counts in TotalDeathEnemyCount, so the wave can still end once the other titan
        // dies.
        Assert.Equal(1, EnemyManager.Instance.TotalDeathEnemyCount);
        Commands.Frames(300);
        Assert.Same(stays, EnemyManager.Instance.GetEnemyByIndex(0));
        // The titan without a limit stays, and the wave waits on it.
        Assert.Equal(StateID.S_Gaming, State());

        // No EnemyDeath call here: the lethal hit alone brings the win within one frame.
        stays.GetHit(EnemyPart.BODY, 1000, stays.transform.position, Vector3.up, 1, DamageType.Burn);
        Commands.Frames(1);
        Assert.True(GameManager.Instance.isWin);
        Assert.Equal(StateID.S_GameEnd, State());
    }

    [Fact]
    public void WithNoSurvivorLeftTheLevelIsLostSettledWithoutProgressAndRetried()
    {
        StartLevel();
        // No survivor was added, so the level is lost with no input at all.
        FramesUntil(StateID.S_GameEnd);
        Assert.False(GameManager.Instance.isWin);
        Assert.Equal("Mission Failed", GameUIManager.Instance.View.WaveTipsText.text);
        FramesUntil(StateID.S_Settlement);
        Commands.Frames(2);

        GameSceneUIView view = GameUIManager.Instance.View;
        Assert.Equal("Mission 1 Failed", view.SettlementTitle.text);
        // A loss hides the HP and hit-rate rows, pays 0, and leaves MaxLevelCount and the coins as
        // saved.
        Assert.False(view.SurvivorHPSet.activeSelf || view.HitRateSet.activeSelf);
        Assert.Equal("0", view.RewardText.text);
        Assert.False(view.SettlementNext.activeSelf);
        Assert.Equal(0, GameDataManager.Instance.SelfData.MaxLevelCount);
        Assert.Equal(250, GameDataManager.Instance.SelfData.Coins);

        // neither Escape nor going to the background resumes the ended game
        Commands.Key(KeyCode.Escape);
        // After the end, Escape leaves time stopped and the HUD hidden, and the pause menu stays
        // closed.
        Assert.Equal(0f, Time.timeScale);
        Assert.False(view.GameUIRoot.activeSelf);
        typeof(GameUIManager).GetMethod("OnApplicationPause", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(GameUIManager.Instance, new object[] { true });
        Assert.False(view.PauseUIRoot.activeSelf);

        // Retry reloads the same level: currChooseLevel stays 1 and a new view is built.
        Assert.True(Commands.Tap("SettlementRetry"));
        Assert.Equal(1f, Time.timeScale);
        Assert.False(ReplayManager.Instance.IsStartPlay);
        FramesUntil(StateID.S_BeforGaming);
        Assert.NotSame(view, GameUIManager.Instance.View);
        Assert.Equal(1, GameDataManager.Instance.currChooseLevel);
    }
}
