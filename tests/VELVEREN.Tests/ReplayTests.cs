/*
 * Tests the replay path. A game started from the shop records a header line and then input lines.
 * WriterFile saves the record after a level-status line, and SetReplayBuffer reads such text back
 * into a temporary save and loads the level. Playback then applies recorded touches, prop
 * activations and obstacle hits at their game times. StartMain routes scene loads into
 * loadedScenes, so a test sees which scene was requested without loading it; the playback facts
 * put Scenes.Load back.
 */
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using AW.Protobuf;
using UnityEngine;
using Xunit;

// Replay (ReplayManager, ReplayData): record a game, write it, load it back and start it, play it back.
[Collection("Engine")]
public class ReplayTests
{
    /// <summary>
    /// Static because StartMain passes its Add as the scene loader; it is cleared on each start.
    /// </summary>
    static readonly List<int> loadedScenes = new List<int>();

    // line 0: LEVEL_STATUS (as the stored recordings begin), line 1: GAMESTART of level 2 with weapon 3 at levels 1,2,3,4, seed 777
    static string Recording(LevelStatus status, string lines = "")
    {
        return ReplayManager.Instance.GetLastRecordString(status) + "0.000,1,0,0,2,3,1,2,3,4,777,1920,1080\n" + lines;
    }

    // the main scene on a save whose pistol has upgrades 0,1,0,2, run to the main menu; scene loads are only noted
    static void StartMain()
    {
        loadedScenes.Clear();
        // The upgrades 0,1,0,2 come back in the recorded header checked below.
        Game.Start(Game.Save(weapons: "{\"WeaponID\":1,\"LevelList\":[0,1,0,2]}"), loadedScenes.Add);
        Commands.Frames(100);
    }

    // frames until the game's own clock has passed t, then one more so that the replay's Update reads it
    static void PlayUntil(float t)
    {
        for (int i = 0; i < 600 && GameManager.Instance.GameTime < t; i++)
        {
            EngineLoop.RunFrame();
        }
        Assert.True(GameManager.Instance.GameTime >= t);
        EngineLoop.RunFrame();
    }

    [Fact]
    public void ShopStartRecordsTheGameAndWriterFileWritesIt()
    {
        StartMain();
        Assert.True(Commands.Tap("Mid_StartMissionsButton"));
        Assert.True(Commands.Tap("MapButton"));
        // Only scene 1 was requested, and the loader noted it without building it.
        Assert.Equal(new List<int> { 1 }, loadedScenes);
        GameDataManager data = GameDataManager.Instance;
        // Header: time 0.000, line type 1, 0, the user group, level 1, weapon 1 with upgrades
        // 0,1,0,2, the seed and a 1920x1080 screen.
        Assert.Equal(string.Format("0.000,1,0,{0},1,1,0,1,0,2,{1},1920,1080\n", data.SelfData.UserGroup, data.GetRandomSeed()), ReplayManager.Instance.Record);

        ReplayManager.Instance.StartPlay();
        // (480, 270) on 1920x1080 is (0.25, 0.25); each frame logs a type 3 touch line (1 for
        // down, 0 for up) and then a type 2 position line.
        Input.mousePosition = new Vector3(480, 270, 0);
        Input.SetMouseButton(0, true);
        Commands.Frames(1);
        Input.SetMouseButton(0, false);
        Commands.Frames(1);
        Assert.EndsWith("\n0.000,3,1\n0.000,2,0.25000,0.25000\n0.000,3,0\n0.000,2,0.25000,0.25000\n", ReplayManager.Instance.Record);

        string temp = Path.Combine(Path.GetTempPath(), "VELVERENReplayData");
        Directory.CreateDirectory(Path.Combine(temp, "Resources", "Framework"));
        string prefix = DataManager.ReplayTextPathPrefix;
        // Sends WriterFile's output to the temporary folder; the finally block restores the prefix
        // and removes the folder even when an assertion fails.
        DataManager.ReplayTextPathPrefix = temp + "/Resources/";
        try
        {
            // written as a stored recording: the level's status line first, as SetReplayBuffer reads it
            ReplayManager.Instance.WriterFile();
            string written = Path.Combine(temp, "Resources", "Framework", "Replay.txt");
            // isWin is still false, so the fail status line comes first; setting it switches the
            // line to finish.
            Assert.Equal(ReplayManager.Instance.GetLastRecordString(LevelStatus.LevelState_fail) + ReplayManager.Instance.Record, File.ReadAllText(written));
            GameManager.Instance.isWin = true;
            ReplayManager.Instance.WriterFile();
            Assert.StartsWith(ReplayManager.Instance.GetLastRecordString(LevelStatus.LevelState_finish), File.ReadAllText(written));
        }
        finally
        {
            DataManager.ReplayTextPathPrefix = prefix;
            Directory.Delete(temp, true);
        }
    }

    // HP_CHECK is played back on the player: another survivor's hit is not recorded as one
    [Fact]
    public void OnlyThePlayersHitIsRecordedAsHpCheck()
    {
        StartMain();
        // Init starts a fresh record holding only its header line, so any hit line would add a
        // second line.
        ReplayManager.Instance.Init();
        // This survivor isn't the player, so its hit adds nothing to the record.
        new GameObject("Survivor").AddComponent<SurvivorBase>().GetHit(1);
        Assert.DoesNotContain("\n", ReplayManager.Instance.Record.TrimEnd('\n'));
    }

    [Fact]
    public void SetReplayBufferStartsTheRecordedLevelOnATemporarySave()
    {
        StartMain();
        // The recording asks for level 2, weapon 3 with upgrades 1,2,3,4 and seed 777, and these
        // replace the loaded save's values.
        ReplayManager.Instance.SetReplayBuffer(Recording(LevelStatus.LevelState_fail));
        GameDataManager data = GameDataManager.Instance;
        Assert.True(GlobalManager.Instance.IsReplay);
        Assert.Equal(2, data.currChooseLevel);
        Assert.Equal(777, data.GetRandomSeed());
        Assert.Equal(3, data.SelfData.ChooseWeapon);
        Assert.Equal(new List<int> { 1, 2, 3, 4 }, data.GetPlayerWeaponListByID(3));
        // The temporary save holds only the recorded weapon.
        Assert.Single(data.SelfData.WeaponList);
        Assert.Equal(StateID.S_LoadingScene, GameManager.Instance.FSM.CurrentState.ID);
        // The scene load is requested one frame later, not inside SetReplayBuffer.
        EngineLoop.RunFrame();
        Assert.Equal(new List<int> { 1 }, loadedScenes);
        // Turning replay off goes back to the real save, where weapon 1 is chosen.
        GlobalManager.Instance.IsReplay = false;
        Assert.Equal(1, data.SelfData.ChooseWeapon);
    }

    [Fact]
    public void FailOnlySkipsAFinishedRecordingAndAnEmptyOneLogsItsError()
    {
        StartMain();
        // With IsReplayFailOnly set, a finished recording is skipped: no replay flag, still the
        // main scene, and no load even a frame later.
        GlobalManager.Instance.IsReplayFailOnly = true;
        ReplayManager.Instance.SetReplayBuffer(Recording(LevelStatus.LevelState_finish));
        Assert.False(GlobalManager.Instance.IsReplay);
        Assert.Equal(StateID.S_MainScene, GameManager.Instance.FSM.CurrentState.ID);
        EngineLoop.RunFrame();
        Assert.Empty(loadedScenes);

        // Game.Log captures the console, so the error written for an empty buffer can be checked.
        Assert.Contains("Error: read replay data fault!", Game.Log(() => ReplayManager.Instance.SetReplayBuffer("")));
    }

    [Fact]
    public void PlaybackPlaysEachLineAtItsTimeOnItsTarget()
    {
        StartMain();
        // Real scene loads here, since playback needs scene 1's objects.
        EngineLoop.SceneLoader = Scenes.Load;
        // At 1 s a touch down at (0.25, 0.75), at 2 s a type 6 line on id 0 (the prop), and at 3 s
        // a type 9 line on id 1 (the obstacle).
        ReplayManager.Instance.SetReplayBuffer(Recording(LevelStatus.LevelState_fail,
            "1.000,3,1\n1.000,2,0.25000,0.75000\n2.000,6,0\n3.000,9,1,0\n"));
        for (int i = 0; i < 600 && GameManager.Instance.FSM.CurrentState.ID != StateID.S_BeforGaming; i++)
        {
            EngineLoop.RunFrame();
        }
        SurvivorBase survivor = new GameObject("Survivor").AddComponent<SurvivorBase>();
        survivor._maxHP = survivor.MinHP = 10;
        SurvivorMananger.Instance.Add(survivor); // the level goes on while it lives, and its clock with it
        PropBase prop = new GameObject("Prop").AddComponent<PropBase>();
        PropManager.Instance.Add(prop);
        GameObject obsObject = new GameObject("Obs");
        // Kept inactive while HitArea is assigned, so the obstacle already has it when
        // SetActive(true) wakes it.
        obsObject.SetActive(false);
        SimpleObs obs = obsObject.AddComponent<SimpleObs>();
        obs.HitArea = new GameObject("HitArea");
        obsObject.SetActive(true);
        EngineLoop.RunFrame(); // the obstacle starts: PropManager gives ids 0 (prop) and 1 (obstacle); the game starts the playback
        Assert.True(ReplayManager.Instance.IsStartPlay);
        PlayUntil(0.5f);
        // No touch before 1 s, since the first input line isn't due yet.
        Assert.Equal(0, InputHelper.touchCount);
        PlayUntil(1f);
        Assert.Equal(1, InputHelper.touchCount);
        Assert.Equal(new Vector2(0.25f, 0.75f), InputHelper.MousePos01);
        Assert.False(prop.HasActive);
        PlayUntil(2f);
        Assert.True(prop.HasActive);
        Assert.False(obs.IsDeath);
        PlayUntil(3f);
        Assert.True(obs.IsDeath);
        Assert.Equal(0, InputHelper.touchCount);
    }

    // a phone with a comma decimal separator, and a touch past 1000 s of game time: the recording reads back and plays at its time
    [Fact]
    public void ARecordingUnderACommaCulturePastAThousandSecondsPlaysBack()
    {
        CultureInfo culture = CultureInfo.CurrentCulture;
        // de-DE writes decimals with a comma, the same character that separates a record's fields;
        // the round trip below must still return the seed and the touch time.
        CultureInfo.CurrentCulture = new CultureInfo("de-DE");
        try
        {
            StartMain();
            EngineLoop.SceneLoader = Scenes.Load;
            Commands.Tap("Mid_StartMissionsButton");
            Commands.Tap("MapButton");
            GameDataManager.Instance.GetLevelData(-1).TimeBeforeStart = 2000; // the clock runs before the level starts
            int seed = GameDataManager.Instance.GetRandomSeed();
            for (int i = 0; i < 600 && !ReplayManager.Instance.IsStartPlay; i++)
            {
                EngineLoop.RunFrame();
            }
            // Speeds the game clock so that 1000 s pass within PlayUntil's 600-frame cap.
            Time.timeScale = 200;
            PlayUntil(1000);
            // (480, 810) on the 1920x1080 screen is (0.25, 0.75).
            Input.mousePosition = new Vector3(480, 810, 0);
            Input.SetMouseButton(0, true);
            Commands.Frames(1);
            // The game time at which the press was recorded, past 1000 s.
            float touched = GameManager.Instance.GameTime;
            Commands.Frames(4);
            Input.SetMouseButton(0, false);
            Commands.Frames(1);

            // The record, led by its status line, is fed back in as a replay.
            ReplayManager.Instance.SetReplayBuffer(ReplayManager.Instance.GetLastRecordString(LevelStatus.LevelState_fail) + ReplayManager.Instance.Record);
            Assert.Equal(seed, GameDataManager.Instance.GetRandomSeed());
            for (int i = 0; i < 600 && !ReplayManager.Instance.IsStartPlay; i++)
            {
                EngineLoop.RunFrame();
            }
            // Raised again for the replayed game, for the same 600-frame cap.
            Time.timeScale = 200;
            PlayUntil(998);
            Assert.Equal(0, InputHelper.touchCount);
            PlayUntil(touched);
            Assert.Equal(1, InputHelper.touchCount);
            Assert.Equal(new Vector2(0.25f, 0.75f), InputHelper.MousePos01);
        }
        finally
        {
            // Restored in finally so later tests run under the process's own culture.
            CultureInfo.CurrentCulture = culture;
        }
    }
}
