/*
 * Drives the main scene's shop, gold counter, test tool, level select and tutorial from a save
 * built by Game.Save. Start loads that save, Commands.Tap presses buttons by name and
 * Commands.Frames lets time pass. Each test then checks view text, GameDataManager values and the
 * JSON in the save file. Because these tests share the Engine collection, xUnit never runs them in
 * parallel with the other classes in that collection.
 */
using System.IO;
using UnityEngine;
using Xunit;

// The main scene's menus as the launcher joins them: shop, gold counter, test tool, level select and the shop's tutorial.
[Collection("Engine")]
public class ShopTests
{
    const string Pistol = Game.Pistol;
    /// <summary>
    /// An owned-weapon entry for weapon 10 with all four upgrade levels at 0. The upgrade test
    /// appends it to the pistol's entry.
    /// </summary>
    const string Ak47 = "{\"WeaponID\":10,\"LevelList\":[0,0,0,0]}";

    // Scene 0 on a save with these coins, equipped weapon and owned weapons, run to the main menu.
    static void Start(int coins, int choose, string weapons, int maxLevel = 1, int page = 1, bool shopTest = false)
    {
        Game.Start(Game.Save(coins, choose, weapons, maxLevel, page, "0,0,0"));
        // The flag is set on the GlobalManager that Game.Start leaves in place. Only the test-tool
        // test passes true, and it does so before tapping Mid_TestButton.
        GlobalManager.Instance.ShopTest = shopTest;
        // A hundred frames carry start-up through loading to the main menu.
        Commands.Frames(100);
    }

    static void OpenShop()
    {
        Assert.True(Commands.Tap("Mid_StartMissionsButton"));
        Commands.Frames(60);
    }

    static ShopView Shop
    {
        // The shop is read anew on every use, so after a second Start it gives the shop that is
        // then in the scene.
        get { return UIManager.Instance.ShopMenu.GetComponent<ShopView>(); }
    }

    static GameDataManager Data
    {
        get { return GameDataManager.Instance; }
    }

    [Fact]
    public void BrowsingShowsEachWeaponsNameAndPrice()
    {
        Start(0, 1, Pistol);
        OpenShop();
        Assert.Equal("Pistol 45", Shop.WeaponName.text);
        Assert.False(Shop.PrevPageButton.activeSelf);
        Assert.True(Commands.Tap("NextPageButton"));
        Commands.Frames(60);
        Assert.Equal("AK47", Shop.WeaponName.text);
        // With 0 gold the 800 price is shown and the enough marker stays hidden.
        Assert.Equal("800", Shop.PriceText.text);
        Assert.True(Shop.PriceObj.activeSelf);
        Assert.False(Shop.EnoughObj.activeSelf);
        Commands.Tap("NextPageButton");
        Commands.Frames(60);
        Assert.Equal("Spas", Shop.WeaponName.text);
        // The third weapon is the last page, so the next button is hidden.
        Assert.False(Shop.NextPageButton.activeSelf);
        Commands.Tap("PrevPageButton");
        Commands.Frames(60);
        Assert.Equal("AK47", Shop.WeaponName.text);
    }

    [Fact]
    public void BuyingPaysOwnsAndEquipsAndTooLittleGoldChangesNothing()
    {
        // the shop slides to the best weapon the gold buys
        Start(1000, 1, Pistol);
        OpenShop();
        Commands.Frames(60);
        Assert.Equal("AK47", Shop.WeaponName.text);
        Assert.True(Commands.Tap("BuyButton"));
        // 1000 - 800 leaves 200, and the same tap also equips weapon 10 and writes the save.
        Assert.Equal(200, Data.GetCoins());
        Assert.True(Data.CheckWeaponListByID(10));
        Assert.Equal(10, Data.SelfData.ChooseWeapon);
        Assert.Contains("\"WeaponID\": 10", File.ReadAllText(Game.SavePath));
        Assert.Equal("200", UIManager.Instance.UserInfoMenu.GetComponent<UserInfoView>().GlodCountText.text);

        Start(50, 1, Pistol);
        OpenShop();
        Commands.Tap("NextPageButton");
        Commands.Frames(60);
        Commands.Tap("BuyButton");
        // 50 is short of 800, so gold, ownership and the equipped pistol all stay as they were.
        Assert.Equal(50, Data.GetCoins());
        Assert.False(Data.CheckWeaponListByID(10));
        Assert.Equal(1, Data.SelfData.ChooseWeapon);
    }

    [Fact]
    public void UpgradesRiseToFourAndTooLittleGoldFlashesTheCounter()
    {
        Start(1400, 10, Pistol + "," + Ak47);
        OpenShop();
        for (int i = 0; i < 4; i++)
        {
            // Button "0" upgrades the first stat of weapon 10, and four taps spend all 1400 gold.
            Assert.True(Commands.Tap("0"));
        }
        Assert.Equal(4, Data.GetPlayerWeaponListByID(10)[0]);
        Assert.Equal(0, Data.GetCoins());
        // Carriage returns are dropped so the match holds with either line ending.
        Assert.Contains("\"LevelList\": [\n        4,", File.ReadAllText(Game.SavePath).Replace("\r", ""));
        Assert.False(Shop.ItemViews[0].BuyButton.activeSelf);
        Assert.True(Shop.ItemViews[0].MaxView.activeSelf);

        Assert.True(Commands.Tap("1"));
        Assert.Equal(0, Data.GetPlayerWeaponListByID(10)[1]);
        // With 0 gold the second stat stays at 0 and the counter's Flash flag is set instead.
        Assert.True(UIManager.Instance.UserInfoMenu.GetComponent<UserInfoView>().FlashAnim.GetBool("Flash"));

        Commands.Tap("PrevPageButton");
        Commands.Frames(60);
        Assert.True(Commands.Tap("EquipButton"));
        Assert.Equal(1, Data.SelfData.ChooseWeapon);
    }

    [Fact]
    public void StartPlaysTheLevelAfterTheHighestClearedOrTheLastOne()
    {
        Start(0, 1, Pistol);
        OpenShop();
        // With level 1 cleared, the shop offers level 2.
        Assert.Equal("2", Shop.LevelCountText.text);
        Assert.True(Commands.Tap("StartGameButton"));
        Assert.Equal(2, Data.currChooseLevel);
        Assert.StartsWith("0.000," + (int)ReplayActionType.GAMESTART + ",", ReplayManager.Instance.Record);
        Assert.Equal(StateID.S_LoadingScene, GameManager.Instance.FSM.CurrentState.ID);

        Start(0, 1, Pistol, 3);
        OpenShop();
        Commands.Tap("StartGameButton");
        // With 3 cleared and 3 levels in all, the next level would be 4, so the last one, 3, is
        // played.
        Assert.Equal(3, Data.currChooseLevel);
    }

    [Fact]
    public void TestToolChangesGoldLevelGroupReplayAndVolume()
    {
        Start(100, 1, Pistol, 1, 1, true);
        Assert.True(Commands.Tap("Mid_TestButton"));
        TestToolView view = UIManager.Instance.TestMenu.GetComponent<TestToolView>();
        // a second Init, as a menu may get, adds no second set of button handlers
        UIManager.Instance.TestMenu.Init();
        view.AddMoneyInputField.text = "50";
        Commands.Tap("Group2");
        Assert.Equal(150, Data.GetCoins());
        view.ChooseLevelInputField.text = "2";
        Commands.Tap("Group3");
        // Group3 sets the cleared level and saves it as MaxLevelCount.
        Assert.Contains("\"MaxLevelCount\": 2", File.ReadAllText(Game.SavePath));
        view.SetUserGroupInputField.text = "1";
        Commands.Tap("Group4");
        Assert.Equal(1, Data.GetUserGroup());
        Commands.Tap("ReplaySetButton");
        // The first tap turns replay on, and the tap after the text check turns it back off.
        Assert.True(GlobalManager.Instance.IsReplay);
        Assert.Equal("播放中", view.ReplaySetText.text);
        Commands.Tap("ReplaySetButton");
        view.AudioVolumSlider.value = 0.3f;
        Commands.Frames(1);
        Assert.Equal(0.3f, MyAudioManager.Instance.GetCurrVolume());
        view.ChooseLevelInputField.text = "0";
        Commands.Tap("Group3");
        Assert.Equal(0, Data.GetCoins());
        // Choosing level 0 resets the account: gold drops from 150 to 0 and the tutorial level is
        // due again.
        Assert.True(Data.GetNeedStartBeignnerLevel());
    }

    [Fact]
    public void LevelSelectPagesAndOpensOnlyUnlockedLevels()
    {
        Start(0, 1, Pistol, 1, 2);
        UIManager.Instance.ChangeUI(UIIndex.LevelSelect);
        Commands.Frames(2);
        LevelSelectView levels = UIManager.Instance.LevelSelect.GetComponent<LevelSelectView>();
        int items = levels.Items.Count;
        UIManager.Instance.LevelSelect.Init();
        Assert.Equal(items, levels.Items.Count);
        Assert.True(Commands.Tap("PrevPageButton"));
        Assert.Contains("\"CurrPage\": 1", File.ReadAllText(Game.SavePath));
        Assert.True(Commands.Tap("2"));
        // With one level cleared, button "2" is locked, so the state stays in the main scene.
        Assert.Equal(StateID.S_MainScene, GameManager.Instance.FSM.CurrentState.ID);
        Assert.True(Commands.Tap("1"));
        // Button "1" opens level 2 and starts loading.
        Assert.Equal(2, Data.currChooseLevel);
        Assert.Equal(StateID.S_LoadingScene, GameManager.Instance.FSM.CurrentState.ID);
    }

    [Fact]
    public void TutorialShowsBuyThenUpgradeThenStartAndComesBackWithTheShop()
    {
        Start(1000, 1, Pistol);
        OpenShop();
        NoviceGuidanceManager guide = NoviceGuidanceManager.Instance;
        // With 1000 gold and only the pistol owned, the tutorial opens on its buy step.
        Assert.Equal(NoviceGuidanceState.BUY_GUN, guide.GetCurrState());
        Commands.Key(KeyCode.Escape);
        Assert.True(UIManager.Instance.ShopMenu.gameObject.activeSelf);
        Assert.True(Commands.Tap("BugButton"));
        Assert.True(Data.CheckWeaponListByID(10));
        Assert.Equal(NoviceGuidanceState.LEVEL_UP, guide.GetCurrState());
        Assert.True(Commands.Tap("LevelUpButton0"));
        Assert.Equal(1, Data.GetPlayerWeaponListByID(10)[0]);
        // 1000 - 800 for the gun leaves 200, and the first upgrade uses it up.
        Assert.Equal(0, Data.GetCoins());
        Assert.Equal(NoviceGuidanceState.START_GAME, guide.GetCurrState());
        Assert.False(Shop.MapButton.activeSelf);

        // After leaving and reopening the shop, the start step is still shown and its Start button
        // loads the level.
        Commands.Key(KeyCode.Escape);
        OpenShop();
        Assert.True(Commands.Tap("StartGameButton"));
        Assert.Equal(StateID.S_LoadingScene, GameManager.Instance.FSM.CurrentState.ID);
    }
}
