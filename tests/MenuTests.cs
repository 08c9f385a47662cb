/*
 * Checks the Menu scene's Main component: start-up from saved data, the logo and internet check,
 * the profile form, avatar buying, windows and shop tabs, loading into the Game or Tutorial scene,
 * the no-ads purchase, and a key that wipes data. Each test fills PlayerPrefs or GlobalData before
 * Load, because the scene reads them on its first frame. It then calls Main.ins methods and steps
 * frames with Run so that window animations and coroutines finish before the asserts. Log gathers
 * the text written by the scene and its ad and game center calls, and several checks match lines
 * in it.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MenuTests : SceneTest
{
    [Fact]
    public void LaunchShowsSavedProgressAndPlaysTheLogoBeforeTheInternetCheck()
    {
        // The flag is saved as the sprite name the scene must show, and ExpPlayer is saved as the
        // string 0.25, which must become the bar's fill amount.
        PlayerPrefs.SetString("Nickname", "Ann");
        PlayerPrefs.SetString("NumberFlag", "ru");
        PlayerPrefs.SetInt("Coin", 120);
        PlayerPrefs.SetInt("Diamond", 7);
        PlayerPrefs.SetInt("AvatarNumber", 3);
        PlayerPrefs.SetInt("LevelPlayer", 4);
        PlayerPrefs.SetString("ExpPlayer", "0.25");
        // Saved NoADSPurchaser and pifushipin values of 1 must hide their buttons at launch.
        PlayerPrefs.SetInt("NoADSPurchaser", 1);
        PlayerPrefs.SetInt("pifushipin", 1);
        Load("Menu");

        Assert.Equal("Ann", Text("NicknameMain"));
        Assert.Equal("ru", Get<Image>("FlagImageMain").sprite.name);
        Assert.Equal("4", Text("LevelMain"));
        Assert.Equal(0.25f, Get<Image>("ExpBar").fillAmount);
        Assert.Equal("120", Text("CoinMain"));
        Assert.Equal("7", Text("GemsMain"));
        Assert.Equal(3, GlobalData.AvatarNumber);
        Assert.False(Shown("NoADSButton"));
        Assert.False(Shown("pifuShipin"));
        Assert.True(Shown("dayrewarded"));
        // The first visit counts one session and saves a season.
        Assert.Equal(1, PlayerPrefs.GetInt("SessionCount"));
        Assert.Equal("Autumn", PlayerPrefs.GetString("Season"));

        // Changes made directly to GlobalData must reach the labels within 0.1 seconds of frames,
        // with no reload.
        GlobalData.Coin = 200;
        GlobalData.Diamond = 9;
        Run(0.1f);
        Assert.Equal("200", Text("CoinMain"));
        Assert.Equal("9", Text("GemsMain"));
        // The logo ends between about 2.6 and 2.9 seconds after load. After 1 + 6 + 150 frames the
        // internet check is still hidden, and 18 frames later it shows.
        Run(2.5f);
        Assert.False(Scenes.Find("CheckInternetWindow").activeSelf);
        Run(0.3f);
        Assert.True(Shown("CheckInternetWindow"));
    }

    [Fact]
    public void LaterVisitsSkipTheLogoAndAReturnFromAMatchGoesStraightToLoading()
    {
        // When isFirstGame is false, the logo is skipped, the internet check opens at once and no
        // session is counted.
        GlobalData.isFirstGame = false;
        Load("Menu");
        Assert.False(Shown("StartLogoWindow"));
        Assert.True(Shown("CheckInternetWindow"));
        Assert.Equal(0, PlayerPrefs.GetInt("SessionCount"));

        GlobalData.TutorialStage = 3;
        // A set isLoading flag, as after a match, sends the scene straight to the loading
        // animation and clears the flag; the Game scene is loaded within 2.7 seconds.
        GlobalData.isLoading = true;
        Load("Menu");
        Assert.False(Shown("StartLogoWindow"));
        Assert.False(Shown("CheckInternetWindow"));
        Assert.False(Shown("MainWindow"));
        Assert.True(Shown("LoadingAnim"));
        Assert.False(GlobalData.isLoading);
        Run(2.7f);
        Assert.Equal("Game", Engine.sceneName);
    }

    [Fact]
    public void ProfileSavesNicknameAndFlagThenOpensTheMainWindowAndTheDailyReward()
    {
        GlobalData.TutorialStage = 3;
        Load("Menu");
        Run(0.6f);
        // The calendar and main window are hidden and the profile form is shown by hand, so that
        // StartMain's effect on each can be seen.
        Scenes.Find("Dayrewarded").SetActive(false);
        Scenes.Find("MainWindow").SetActive(false);
        Scenes.Find("StartMainWindow").SetActive(true);

        // With no name typed, StartMain keeps the form open and saves no nickname.
        Main.ins.StartMain();
        Run(1.1f);
        Assert.True(Shown("StartMainWindow"));
        Assert.False(PlayerPrefs.HasKey("Nickname"));

        Get<InputField>("NameInput").text = "Bob";
        Main.ins.OpenSelectedFlagWindow(true);
        Run(0.6f);
        Assert.True(Shown("SelectFlagWindow"));
        // SelectFlag takes the picked Image, copies its sprite (here de) to FlagSelected and
        // returns to the form.
        Main.ins.SelectFlag(Get<Image>("de"));
        Run(0.6f);
        Assert.Equal("de", Get<Image>("FlagSelected").sprite.name);
        Assert.True(Shown("StartMainWindow"));

        // With a name, a flag and tutorial step 8, StartMain saves both and opens MainWindow and
        // the calendar, and it shows the tutorial message.
        Get<TutorialManager>("TutorialManager").step = 8;
        Main.ins.StartMain();
        Run(1.1f);
        Assert.Equal("Bob", PlayerPrefs.GetString("Nickname"));
        Assert.Equal("de", PlayerPrefs.GetString("NumberFlag"));
        Assert.Equal("Bob", Text("NicknameMain"));
        Assert.True(Shown("MainWindow"));
        Assert.False(Shown("StartMainWindow"));
        Assert.True(Shown("Dayrewarded"));
        Assert.StartsWith("很好！", Text("TutorialMessage"));
        Assert.True(Shown("TutorialMessage"));

        // OpenEditorCharaters reopens the profile form in place of the main window.
        Main.ins.OpenEditorCharaters("");
        Run(0.6f);
        Assert.True(Shown("StartMainWindow"));
        Assert.False(Shown("MainWindow"));
    }

    [Fact]
    public void SelectAvatarChecksTheLevelBuysWithCoinsAndSelectsAnOwnedAvatarForFree()
    {
        PlayerPrefs.SetInt("LevelPlayer", 15);
        PlayerPrefs.SetInt("Coin", 1000);
        Load("Menu");
        Main.ins.OpenSelectedAvatarWindow(true);
        Run(0.6f);
        Assert.True(Shown("SelectAvatarWindow"));

        // At level 15, avatar 4 is refused: no coins are spent and it stays unowned.
        Main.ins.SelectAvatar(4);
        Assert.Equal(1000, GlobalData.Coin);
        Assert.Equal(0, GlobalData.isOpenedAvatars[4]);

        // Avatar 3 costs 250 coins, so 1000 becomes 750. It is saved as owned and selected, its
        // lock child is hidden, and only its cell is highlighted.
        Main.ins.SelectAvatar(3);
        Assert.Equal(750, PlayerPrefs.GetInt("Coin"));
        Assert.Equal(1, PlayerPrefs.GetInt("isOpenedAvatars3"));
        Assert.Equal(3, PlayerPrefs.GetInt("avatarSelectedNumber"));
        Assert.Equal("avatar3", Get<Image>("AvatarMain").sprite.name);
        Assert.True(Get<Image>("AvatarCell3").enabled);
        Assert.False(Get<Image>("AvatarCell0").enabled);
        Assert.False(Scenes.Find("AvatarCell3").transform.GetChild(1).gameObject.activeSelf);
        Assert.Equal(Color.white, Scenes.Find("AvatarCell3").transform.GetChild(0).GetComponent<Image>().color);

        GlobalData.LevelPlayer = 30;
        // Even at level 30, avatar 6 is refused, and coins, ownership and the saved choice stay
        // unchanged.
        Main.ins.SelectAvatar(6);
        Assert.Equal(750, GlobalData.Coin);
        Assert.Equal(0, GlobalData.isOpenedAvatars[6]);
        Assert.Equal(3, PlayerPrefs.GetInt("avatarSelectedNumber"));

        // Going to avatar 1 and back to the owned 3 spends nothing, keeps 3 saved, and leaves only
        // cell 3 highlighted.
        Main.ins.SelectAvatar(1);
        Main.ins.SelectAvatar(3);
        Assert.Equal(750, GlobalData.Coin);
        Assert.Equal(3, PlayerPrefs.GetInt("avatarSelectedNumber"));
        Assert.True(Get<Image>("AvatarCell3").enabled);
        Assert.False(Get<Image>("AvatarCell1").enabled);
    }

    [Fact]
    public void WindowsOpenAndCloseAndClosingMissionsOrTheChestMovesTheTutorialOn()
    {
        Load("Menu");
        Run(0.6f);
        var tutorial = Get<TutorialManager>("TutorialManager");
        // Opens a window with open(true) and checks that it replaces MainWindow, then closes it
        // with open(false) and checks MainWindow is back; each step waits 0.6 seconds for
        // animations.
        void OpensOverMain(Action<bool> open, string window)
        {
            open(true);
            Run(0.6f);
            Assert.True(Shown(window));
            Assert.False(Shown("MainWindow"));
            open(false);
            Run(0.6f);
            Assert.False(Shown(window));
            Assert.True(Shown("MainWindow"));
        }

        OpensOverMain(Main.ins.OpenSetting, "SettingWindow");
        OpensOverMain(Main.ins.OpenLeaderboard, "LeaderboardWindow");
        OpensOverMain(Main.ins.OpenDayrewarded, "Dayrewarded");
        // Those three open and close cycles must log a banner closing and an interstitial call.
        Assert.Contains("banner 1 closed", Log);
        Assert.Contains("interstitial 1001", Log);

        // Each shop opener must show its own tab and none of the other two, with MainWindow
        // hidden.
        string[] tabs = { "GeneralTab", "CoinsTab", "GemsTab" };
        Action[] openers = { Main.ins.OpenShop, Main.ins.OpenPurchaserCoin, Main.ins.OpenPurchaserGem };
        for (int i = 0; i < 3; i++)
        {
            openers[i]();
            Run(0.6f);
            Assert.Equal(new[] { tabs[i] }, tabs.Where(Shown));
            Assert.False(Shown("MainWindow"));
        }
        Main.ins.CloseShop();
        Run(0.6f);
        Assert.False(Shown("ShopWindow"));

        // At tutorial step 4, closing the mission window moves the step to 5, hides the pointer
        // and shows the next message.
        tutorial.step = 4;
        OpensOverMain(Main.ins.OpenMission, "MissionWindow");
        Run(0.5f);
        Assert.Equal(5, tutorial.step);
        Assert.False(Shown("TutorialPointer"));
        Assert.StartsWith("顺便说一下", Text("TutorialMessage"));

        // At step 2, closing the reward chest window does the same and moves the step to 3.
        tutorial.step = 2;
        Scenes.Find("TutorialPointer").SetActive(true);
        OpensOverMain(Main.ins.OpenRewardChest, "RewardWindow");
        Run(0.5f);
        Assert.Equal(3, tutorial.step);
        Assert.False(Shown("TutorialPointer"));
        Assert.StartsWith("现在打开", Text("TutorialMessage"));

        Main.ins.OpenVideoTimerReward(true);
        Run(0.6f);
        Assert.True(Shown("VideoTimerRewardWindow"));
        Main.ins.OpenVideoTimerReward(false);
        Run(0.6f);
        Assert.False(Shown("VideoTimerRewardWindow"));

        // show_select opens select_window with no frames run.
        Main.ins.show_select();
        Assert.True(Shown("select_window"));
    }

    [Fact]
    public void StartLoadingShowsTheBannerFillsTheBarInTwoSecondsThenLoadsTheGame()
    {
        GlobalData.TutorialStage = 3;
        Load("Menu");
        // At stage 3, StartLoading logs the banner at once. MainAnim closes within 0.6 seconds and
        // the loading animation shows. After 1.6 seconds the bar is about half full and Menu is
        // still loaded; Game is loaded by 3.2 seconds.
        Main.ins.StartLoading();
        Assert.Contains("banner 0 shown", Log);
        Run(0.6f);
        Assert.Equal("Close", Get<Animator>("MainAnim").state);
        Assert.True(Shown("LoadingAnim"));
        Run(1);
        Assert.InRange(Get<Image>("LoadingBar").fillAmount, 0.45f, 0.55f);
        Assert.Equal("Menu", Engine.sceneName);
        Run(1.6f);
        Assert.Equal("Game", Engine.sceneName);
    }

    [Fact]
    public void LoadingOpensTheTutorialAtStageZeroAndNothingAtStagesOneAndTwo()
    {
        // Stage 0 must load the Tutorial scene; stages 1 and 2 must stay in Menu after 3.2
        // seconds.
        foreach (var (stage, scene) in new[] { (0, "Tutorial"), (1, "Menu"), (2, "Menu") })
        {
            GlobalData.TutorialStage = stage;
            Load("Menu");
            Main.ins.StartLoading();
            Run(3.2f);
            Assert.Equal(scene, Engine.sceneName);
        }
    }

    [Fact]
    public void NoADSPurchaseHidesTheNoADSButtons()
    {
        Load("Menu");
        Assert.True(Scenes.Find("NoADSButton").activeSelf);
        // NoADSPurchase hides both the main and the shop no-ads buttons, with no frames run.
        Main.ins.NoADSPurchase();
        Assert.False(Scenes.Find("NoADSButton").activeSelf);
        Assert.False(Scenes.Find("NoADSShopButton").activeSelf);
    }

    [Fact]
    public void TheDKeyDeletesAllSavedData()
    {
        PlayerPrefs.SetInt("Coin", 5);
        Load("Menu");
        // Pressing D must remove every saved key, including Year, which the scene writes at start.
        // The keys must also be gone from the file on disk, and the message must be logged.
        Engine.PressKey(KeyCode.D);
        Run(0.1f);
        Assert.False(PlayerPrefs.HasKey("Coin"));
        Assert.False(PlayerPrefs.HasKey("Year"));
        Assert.DoesNotContain("Coin=", System.IO.File.ReadAllText(PlayerPrefs.FileName));
        Assert.Contains("Delete all data", Log);
    }

    [Fact]
    public void TheGameCenterButtonReachesTheGameCenter()
    {
        Load("Menu");
        // The game center button must reach the update_game_center call, which is seen in the log.
        Main.ins.on_click_game_center();
        Assert.Contains("update_game_center", Log);
    }
}
