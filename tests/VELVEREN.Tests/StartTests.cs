/*
 * Boots the game from a save string, or from no save at all, and follows start-up through loading
 * into the main scene. On a first run it goes straight on to level loading instead. The Start
 * helper clears loadedScenes and hands its Add to Game.Start, so each test reads only what reached
 * that callback during its own start. Later tests drive the main menu and the quit dialog with
 * Commands.Key and Commands.Tap.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

// The start, as the launcher joins GameManager and UIManager: start-up, first run, main menu and quit.
[Collection("Engine")]
public class StartTests
{
    static readonly List<int> loadedScenes = new List<int>();

    static void Start(string save)
    {
        loadedScenes.Clear();
        Game.Start(save, loadedScenes.Add);
    }

    [Fact]
    public void StartUpFillsTheLoadingBarReadsTheDataAndReachesTheMainScene()
    {
        Start(Game.Save());
        Commands.Frames(2);
        ResourceLoadingView loading = UIManager.Instance.ResourceLoadingMenu.GetComponent<ResourceLoadingView>();
        float early = loading.SliderImage.fillAmount;
        // Two frames in, the bar is only partly filled, neither empty nor full.
        Assert.True(early > 0 && early < 1);
        Commands.Frames(100);
        Assert.True(loading.SliderImage.fillAmount > early);
        Assert.False(string.IsNullOrEmpty(loading.SliderText.text));
        // The shipped data holds three levels.
        Assert.Equal(3, GameDataManager.Instance.GetTotalLevelCount());
        Assert.True(File.Exists(Game.SavePath));
        // Start-up passes through S_BeforeStart on its way to S_MainScene.
        Assert.Equal(StateID.S_BeforeStart, GameManager.Instance.FSM.PreState);
        Assert.Equal(StateID.S_MainScene, GameManager.Instance.FSM.CurrentState.ID);
    }

    [Fact]
    public void EachUserGroupOfTheABTestReadsItsOwnLevelFile()
    {
        // the shipped data with {"ABTest":3}: device "a" (ASCII sum 97) falls in group 1, device "b" (98) in group 2
        string data = Path.Combine(Path.GetTempPath(), "VELVERENGroups");
        if (Directory.Exists(data))
        {
            // A folder left by an earlier run is removed so the copy starts empty.
            Directory.Delete(data, true);
        }
        Directory.CreateDirectory(Path.Combine(data, "ReadWritePath", "Config"));
        foreach (string file in Directory.GetFiles(Path.Combine(Scenes.FindAssets(), "StreamingAssets")))
        {
            File.Copy(file, Path.Combine(data, Path.GetFileName(file)), true);
        }
        File.WriteAllText(Path.Combine(data, "ReadWritePath", "Config", "Engine.cfg"), "{\"ABTest\":3}");
        Application.streamingAssetsPath = data;
        try
        {
            foreach (string[] deviceAndABID in new[] { new[] { "a", "B" }, new[] { "b", "C" } })
            {
                // Each pass sets the device id before restarting. Device "a" should then get level
                // data with ABID "B", and device "b" ABID "C".
                SystemInfo.deviceUniqueIdentifier = deviceAndABID[0];
                Start(Game.Save());
                Commands.Frames(100);
                Assert.Equal(3, GameDataManager.Instance.GetTotalLevelCount());
                Assert.Equal(deviceAndABID[1], GameDataManager.Instance.GetLevelData(1).ABID);
                Assert.Equal(StateID.S_MainScene, GameManager.Instance.FSM.CurrentState.ID);
            }
        }
        finally
        {
            // Both settings are put back even when an assertion fails, so later tests do not read
            // the copied folder or run as device "b".
            Application.streamingAssetsPath = null;
            SystemInfo.deviceUniqueIdentifier = System.Environment.MachineName;
        }
    }

    [Fact]
    public void FirstRunStartsTheTutorialLevel()
    {
        // A null save starts the game with no save data, which is the first run.
        Start(null);
        Commands.Frames(100);
        GameDataManager data = GameDataManager.Instance;
        // Once the tutorial level is chosen, the tutorial flag is cleared and written to the save.
        Assert.False(data.GetNeedStartBeignnerLevel());
        Assert.Contains("\"NeedStartBeginnerLevel\": false", File.ReadAllText(Game.SavePath));
        Assert.Equal(1, data.currChooseLevel);
        Assert.Equal(1, data.SelfData.ChooseWeapon);
        Assert.NotEmpty(data.GetPlayerWeaponListByID(1));
        Assert.StartsWith("0.000," + (int)ReplayActionType.GAMESTART + ",", ReplayManager.Instance.Record);
        Assert.Equal(StateID.S_LoadingScene, GameManager.Instance.FSM.CurrentState.ID);
        // Only scene 1, the level scene, reaches the load callback.
        Assert.Equal(new List<int> { 1 }, loadedScenes);
    }

    [Fact]
    public void LaterRunShowsTheMainMenuAndItsStartOpensTheShop()
    {
        Start(Game.Save());
        Commands.Frames(100);
        Assert.True(UIManager.Instance.MainMenu.gameObject.activeSelf);
        Assert.True(Commands.Tap("Mid_StartMissionsButton"));
        Assert.False(UIManager.Instance.MainMenu.gameObject.activeSelf);
        Assert.True(UIManager.Instance.ShopMenu.gameObject.activeSelf);
        // Game.Save() with no arguments gives 250 gold.
        Assert.Equal("250", UIManager.Instance.UserInfoMenu.GetComponent<UserInfoView>().GlodCountText.text);
    }

    [Fact]
    public void EscapeAsksBeforeQuittingAndConfirmQuits()
    {
        Start(Game.Save());
        Commands.Frames(100);
        QuitConfirmMenu confirm = UIManager.Instance.QuitConfirmMenu;
        Commands.Key(KeyCode.Escape);
        Assert.True(confirm.gameObject.activeSelf);
        Commands.Key(KeyCode.Escape);
        // A second Escape closes the dialog again.
        Assert.False(confirm.gameObject.activeSelf);
        Commands.Key(KeyCode.P);
        Assert.True(Commands.Tap("CancleButton"));
        Assert.False(confirm.gameObject.activeSelf);
        Assert.True(UIManager.Instance.MainMenu.gameObject.activeSelf);
        bool quit = false;
        System.Action onQuit = () => quit = true;
        // The handler is removed right after the tap, so it does not stay on the static event for
        // later tests.
        Application.quitting += onQuit;
        Commands.Key(KeyCode.Escape);
        Commands.Tap("ConfirmButton");
        Application.quitting -= onQuit;
        Assert.True(quit);
    }
}
