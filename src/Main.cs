/*
 * Runs the menu scene: Awake stores the static ins reference and copies saved progress from
 * PlayerPrefs into GlobalData and dayManager, and Start uses those values to fill the main window,
 * the avatar grid and the ad buttons. Each frame, Update refreshes the coin and gem labels and
 * advances the loading bar. When the bar fills, it loads the Game or Tutorial scene depending on
 * GlobalData.TutorialStage. Window changes go through coroutines that play BlackPanel "Close",
 * wait 0.5 s, swap which windows are active, then play "Open". Avatar purchases, the chosen name
 * and the chosen flag are written back to PlayerPrefs as they change.
 */
using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

#pragma warning disable 0108

public class Main : MonoBehaviour
{
    [Header("Windows")]
    public GameObject StartLogoWindow;
    /// <summary>
    /// Dayrewarded is the window toggled by OpenDayrewardedCorountine. The lowercase dayrewarded is
    /// a separate object that SetDay, StartMain and Update switch on. Update hides pifuShipin once
    /// the "pifushipin" key is nonzero.
    /// </summary>
    public GameObject CheckInternetWindow, StartMainWindow, MainWindow, SettingWindow, SelectFlagWindow, SelectAvatarWindow, ShopWindow, LeaderboardWindow, MissionWindow, RewardWindow, Dayrewarded, dayrewarded, pifuShipin, VideoTimerRewardWindow;
    [Header("The first start window")]
    public InputField NameInput;
    public Image FlagSelected;
    /// <summary>
    /// Entries are matched by sprite name, both against the saved GlobalData.nameFlag and against
    /// the sprite of the flag image the player clicks.
    /// </summary>
    public List<Sprite> AllFalgSprite;

    [Header("Main window")]
    public Image FlagImageMain;
    /// <summary>
    /// TextManager rewrites CoinMain, CoinSelectAvatars and GemsMain every frame. NicknameMain and
    /// LevelMain are set only in Start and StartMainCorountine.
    /// </summary>
    public Text NicknameMain, CoinMain, CoinSelectAvatars, GemsMain, LevelMain;
    /// <summary>
    /// Filled directly from GlobalData.ExpPlayer, so that value is shown as a 0–1 fraction of the
    /// bar.
    /// </summary>
    public Image ExpBar;

    [Header("Loading game")]
    public Image LoadingBar;
    public Animator MainAnim, LoadingAnim;

    [Header("Avatars")]
    public Sprite[] AllAvatars;
    public Image[] AvatarsImage;
    /// <summary>
    /// Only the selected slot's Image is enabled. Child 0 of each slot is tinted white or gray, and
    /// child 1 is hidden once the avatar is bought.
    /// </summary>
    [Space(5)] public Image[] AvatarGridImage;

    [Header("No ADS Buttons")]
    public GameObject[] NoADSButtons;

    /// <summary>
    /// LoadData writes into savedDate and OpenedDays during Awake, so this reference must already
    /// be assigned when the scene loads.
    /// </summary>
    [Space(10)] public DayliReward dayManager;
    public Animator BlackPanel;

    /// <summary>
    /// Holds the flag picked on the start window until StartMainCorountine copies it to
    /// GlobalData.nameFlag and saves it.
    /// </summary>
    private string nameFlag = "us";
    private bool isLoading;
    private float timeProgress = 2f;
    private int _stepsLoading, countLoadedPlayer;
    /// <summary>
    /// Index i is avatar i. For example, avatar 4 needs player level 20 and costs 350 coins. The
    /// first three cost nothing, and InitAvatars reads levelAvatars for every grid slot, so the
    /// grid can have at most seven slots.
    /// </summary>
    private int[] priceAvatars = { 0, 0, 0, 250, 350, 650, 1000 }, levelAvatars = { 1, 5, 10, 15, 20, 25, 30 };
    /// <summary>
    /// Restored from the "avatarSelectedNumber" key in LoadData, and 0 for a new player.
    /// </summary>
    private int avatarSelectedNumber;

    /// <summary>
    /// Assigned in Awake, so it points at the most recently awakened Main.
    /// </summary>
    public static Main ins;
    public vivoGameCenter vivoGameCenter;

    public GameObject select_window; //审核版主页面设置
    public bool isTest; //不播放Logo动画直接进入游戏

    void Awake()
    {
        // LoadData runs here, before any Start, so Start's UI setup and InitAvatars read the saved
        // values rather than the defaults.
        ins = this;

        Application.targetFrameRate = 60;
        LoadData();
        GlobalData.RoundNumber = "_round_" + GlobalData.RoundCount;
    }

    void Start()
    {
        //VIVO插屏广告
        Android_Unity_Ads.ChaPing_Id = 1002;
        Android_Unity_Ads.ChaPingShow();

        // Compares the stored day-of-year with today's; this block can only clear _first, never
        // set it.
        if (Android_Unity_Ads.time != DateTime.Today.DayOfYear)
        {
            if(Android_Unity_Ads._first)
            {
                Android_Unity_Ads._first = !Android_Unity_Ads._first;
            }
            
        }
        Android_Unity_Ads.main = this;
        // On a first game, this counts the session and writes "Season" = "Autumn", which MapChange
        // reads to choose its map. SessionCount is saved on every Start, changed or not.
        if (GlobalData.isFirstGame)
        {
            GlobalData.SessionCount += 1;
            PlayerPrefs.SetString("Season", "Autumn");
            Debug.Log("调用了....Autumn");
        }
        PlayerPrefs.SetInt("SessionCount", GlobalData.SessionCount);

        // Depends on avatarSelectedNumber from LoadData; a saved index beyond AvatarGridImage or
        // AllAvatars would fail here.
        InitAvatars();

        // StartCoroutine runs StartLogoCorountine immediately up to its first yield, so the
        // coroutine reads GlobalData.isLoading before the block below clears it.
        if (!isTest)
        {
            StartCoroutine(StartLogoCorountine());
        }

        // List.Find returns null when no sprite name matches the saved flag, leaving the image
        // without a sprite.
        FlagImageMain.sprite = AllFalgSprite.Find(x => x.name == GlobalData.nameFlag);
        NicknameMain.text = GlobalData.Nickname;
        LevelMain.text = GlobalData.LevelPlayer.ToString();
        ExpBar.fillAmount = GlobalData.ExpPlayer;

        // Jumps straight into the loading bar instead of showing the main window. The flag is
        // cleared so that a later Start of this scene does not repeat it.
        if (GlobalData.isLoading)
        {
            MainWindow.SetActive(false);
            LoadingAnim.gameObject.SetActive(true);
            isLoading = true;
            GlobalData.isLoading = false;
        }

        // Refills the name field once the tutorial has reached stage 3 or beyond.
        if (GlobalData.TutorialStage >= 3)
        {
            NameInput.text = GlobalData.Nickname;
        }

        // Buttons show only while NoADSPurchaser is 0; any other value hides them all.
        for (int i = 0; i < NoADSButtons.Length; i++)
        {
            if (GlobalData.NoADSPurchaser == 0)
            {
                NoADSButtons[i].SetActive(true);
            }
            else
            {
                NoADSButtons[i].SetActive(false);
            }
        }
    }

    void TextManager()
    {

        CoinMain.text = GlobalData.Coin.ToString();
        CoinSelectAvatars.text = GlobalData.Coin.ToString();
        GemsMain.text = GlobalData.Diamond.ToString();
    }

    void Update()
    {
        // Both keys read as 0 when missing. These checks only ever switch dayrewarded on and
        // pifuShipin off; neither is reversed here.
        int dayRewardedSaved = PlayerPrefs.GetInt("dayrewarded");
        int pifuShipinSaved = PlayerPrefs.GetInt("pifushipin");
        // LoadingManager runs before TextManager each frame, so the loading bar advances even
        // while the labels are being rewritten.
        LoadingManager();
        TextManager();

        // Pressing D clears every PlayerPrefs key, but the values already held in GlobalData stay
        // in memory until LoadData runs in a later Awake.
        if (Input.GetKeyDown(KeyCode.D))
        {
            PlayerPrefs.DeleteAll();
            print("Delete all data");
        }

        if (dayRewardedSaved != 0)
        {
            dayrewarded.SetActive(true);
        }

        if (pifuShipinSaved != 0)
        {
            pifuShipin.SetActive(false);
        }
    }

    void LoadData()
    {
        // Each key overwrites its field only when present, so a new player keeps the defaults
        // already in GlobalData and dayManager.
        if (PlayerPrefs.HasKey("SessionCount"))
        {
            GlobalData.SessionCount = PlayerPrefs.GetInt("SessionCount");
        }
        if (PlayerPrefs.HasKey("isReadyShowLevelUp"))
        {
            GlobalData.isReadyShowLevelUp = PlayerPrefs.GetInt("isReadyShowLevelUp");
        }
        if (PlayerPrefs.HasKey("Day"))
        {
            // savedDate holds the saved date as day, month, year at indices 0, 1 and 2.
            dayManager.savedDate[0] = PlayerPrefs.GetInt("Day");
        }
        if (PlayerPrefs.HasKey("Month"))
        {
            dayManager.savedDate[1] = PlayerPrefs.GetInt("Month");
        }
        if (PlayerPrefs.HasKey("Year"))
        {
            dayManager.savedDate[2] = PlayerPrefs.GetInt("Year");
        }
        if (PlayerPrefs.HasKey("Nickname"))
        {
            GlobalData.Nickname = PlayerPrefs.GetString("Nickname");
        }
        if (PlayerPrefs.HasKey("NumberFlag"))
        {
            // The flag is stored under "NumberFlag" but holds a sprite name string, not a number.
            GlobalData.nameFlag = PlayerPrefs.GetString("NumberFlag");
        }
        if (PlayerPrefs.HasKey("Coin"))
        {
            GlobalData.Coin = PlayerPrefs.GetInt("Coin");
        }
        if (PlayerPrefs.HasKey("Diamond"))
        {
            GlobalData.Diamond = PlayerPrefs.GetInt("Diamond");
        }
        if (PlayerPrefs.HasKey("AvatarNumber"))
        {
            GlobalData.AvatarNumber = PlayerPrefs.GetInt("AvatarNumber");
        }
        if (PlayerPrefs.HasKey("LevelPlayer"))
        {
            GlobalData.LevelPlayer = PlayerPrefs.GetInt("LevelPlayer");
        }
        if (PlayerPrefs.HasKey("ExpPlayer"))
        {
            GlobalData.ExpPlayer = PlayerPrefs.GetFloat("ExpPlayer");
        }
        if (PlayerPrefs.HasKey("avatarSelectedNumber"))
        {
            avatarSelectedNumber = PlayerPrefs.GetInt("avatarSelectedNumber");
        }
        if (PlayerPrefs.HasKey("SelectedSkin"))
        {
            GlobalData.SelectedSkin = PlayerPrefs.GetInt("SelectedSkin");
        }
        if (PlayerPrefs.HasKey("NoADSPurchaser"))
        {
            GlobalData.NoADSPurchaser = PlayerPrefs.GetInt("NoADSPurchaser");
        }
        if (PlayerPrefs.HasKey("LeadboardKills"))
        {
            GlobalData.LeadboardKills = PlayerPrefs.GetInt("LeadboardKills");
        }
        if (PlayerPrefs.HasKey("TutorialStage"))
        {
            GlobalData.TutorialStage = PlayerPrefs.GetInt("TutorialStage");
        }
        if (PlayerPrefs.HasKey("Tutorial_step"))
        {
            GlobalData.Tutorial_step = PlayerPrefs.GetInt("Tutorial_step");
        }

        // Array entries are keyed by name plus index, for example "isOpenedAvatars3". The loop
        // length comes from the in-memory array, so saved keys beyond it are ignored.
        for (int i = 0; i < GlobalData.isOpenedAvatars.Length; i++)
        {
            if (PlayerPrefs.HasKey("isOpenedAvatars" + i))
            {
                GlobalData.isOpenedAvatars[i] = PlayerPrefs.GetInt("isOpenedAvatars" + i);
            }
        }

        for (int i = 0; i < GlobalData.isOpenedSkins.Length; i++)
        {
            if (PlayerPrefs.HasKey("isOpenedSkins" + i))
            {
                GlobalData.isOpenedSkins[i] = PlayerPrefs.GetInt("isOpenedSkins" + i);
            }
        }

        for (int i = 0; i < dayManager.OpenedDays.Length; i++)
        {
            if (PlayerPrefs.HasKey("OpenedDays" + i))
            {
                dayManager.OpenedDays[i] = PlayerPrefs.GetInt("OpenedDays" + i);
            }
        }

        for (int i = 0; i < GlobalData.ChestCount.Length; i++)
        {
            if (PlayerPrefs.HasKey("ChestCount" + i))
            {
                GlobalData.ChestCount[i] = PlayerPrefs.GetInt("ChestCount" + i);
            }
        }

        for (int i = 0; i < GlobalData.isOpenedChest.Length; i++)
        {
            if (PlayerPrefs.HasKey("isOpenedChest" + i))
            {
                GlobalData.isOpenedChest[i] = PlayerPrefs.GetInt("isOpenedChest" + i);
            }
        }        

        if (PlayerPrefs.HasKey("CountDayliStars"))
        {
            GlobalData.CountDayliStars = PlayerPrefs.GetInt("CountDayliStars");
        }

        if (PlayerPrefs.HasKey("CountWeekStars"))
        {
            GlobalData.CountWeekStars = PlayerPrefs.GetInt("CountWeekStars");
        }

        if (PlayerPrefs.HasKey("isGetMission"))
        {
            GlobalData.isGetMission = PlayerPrefs.GetInt("isGetMission");
        }

        // isCompliteMission is read with the same index, so it must be at least as long as
        // MissionValue.
        for (int i = 0; i < GlobalData.MissionValue.Length; i++)
        {
            if (PlayerPrefs.HasKey("MissionValue" + i))
            {
                GlobalData.MissionValue[i] = PlayerPrefs.GetInt("MissionValue" + i);
            }
            if (PlayerPrefs.HasKey("isCompliteMission" + i))
            {
                GlobalData.isCompliteMission[i] = PlayerPrefs.GetInt("isCompliteMission" + i);
            }
        }
    }

    /// <summary>
    /// Only hides the buttons; NoADSPurchaser is neither changed nor saved here.
    /// </summary>
    public void NoADSPurchase()
    {
        for (int i = 0; i < NoADSButtons.Length; i++)
        {
            NoADSButtons[i].SetActive(false);
        }
    }

    /// <summary>
    /// On a first game without pending loading, this waits 2.75 s with the logo window still shown,
    /// then adds CheckInternetWindow on top. Otherwise it hides the logo at once and shows
    /// CheckInternetWindow only when not loading.
    /// </summary>
    IEnumerator StartLogoCorountine()
    {
        if (GlobalData.isFirstGame)
        {
            if (!GlobalData.isLoading)
            {
                yield return new WaitForSeconds(2.75f);
                CheckInternetWindow.SetActive(true);
            }
            else
            {
                StartLogoWindow.SetActive(false);
            }
        }
        else
        {
            if (!GlobalData.isLoading)
            {
                StartLogoWindow.SetActive(false);
                CheckInternetWindow.SetActive(true);
            }
            else
            {
                StartLogoWindow.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Once the bar is full, this starts StartGameCorountine once and stops the loading.
    /// </summary>
    void LoadingManager()
    {
        if (isLoading)
        {
            // Time.deltaTime makes the fill rate independent of frame rate. For example, at 60 fps
            // each frame adds about 0.0083.
            LoadingBar.fillAmount += Time.deltaTime * 0.5f;

            if (LoadingBar.fillAmount >= 1)
            {
                isLoading = false;
                StartCoroutine(StartGameCorountine());
            }
        }
    }

    /// <summary>
    /// The fade closes first so that the scene switch happens behind the black panel. A
    /// TutorialStage of 1 or 2 matches neither branch, so no scene is loaded.
    /// </summary>
    IEnumerator StartGameCorountine()
    {
        BlackPanel.Play("Close");
        yield return new WaitForSeconds(0.5f);

        if (GlobalData.TutorialStage >= 3)
        {
            SceneManager.LoadScene("Game");
        }
        else if (GlobalData.TutorialStage == 0)
        {
            SceneManager.LoadScene("Tutorial");
        }       
    }

    public void show_select()
    {
        select_window.SetActive(true);
    }

    public void StartLoading()
    {
        // HengFuShow(0) runs immediately, while the coroutine is still waiting out the fade.
        StartCoroutine(StartLoadingCorountine());
        Android_Unity_Ads.HengFuShow(0);
    }
    /// <summary>
    /// Setting isLoading last means LoadingManager only starts filling the bar after the 0.5 s
    /// close animation.
    /// </summary>
    IEnumerator StartLoadingCorountine()
    {
        MainAnim.Play("Close");
        yield return new WaitForSeconds(0.5f);
        LoadingAnim.gameObject.SetActive(true);
        isLoading = true;
    }

    /// <summary>
    /// An empty name does nothing. Otherwise the name is saved, and if the tutorial is at step 8,
    /// its final message is shown.
    /// </summary>
    public void StartMain()
    {
        if (NameInput.text != "")
        {
            StartCoroutine(StartMainCorountine());
            if (FindObjectOfType<TutorialManager>().step == 8)
            {
                FindObjectOfType<TutorialManager>().ShowMessage("很好！现在你已经得到了充分的指导，准备好了一场真正的战斗。别忘了多来提高你的战斗力，战场上见！", 1f);
                // Setting the "dayrewarded" key as well keeps Update re-enabling this object in
                // later sessions.
                dayrewarded.SetActive(true);
                PlayerPrefs.SetInt("dayrewarded", 1);
            }
        }
    }
    public void SetDay()
    {
        dayrewarded.SetActive(true);

        PlayerPrefs.SetInt("dayrewarded", 1);
    }
    public void OpenSelectedFlagWindow(bool open)
    {
        StartCoroutine(SelectFlagCorountine(open));
    }

    public void OpenSelectedAvatarWindow(bool open)
    {
        StartCoroutine(SelectAvatarCorountine(open));
    }

    /// <summary>
    /// The clicked image's sprite name is looked up in AllFalgSprite, so a clicked sprite that is
    /// not in the list leaves FlagSelected null. The choice is not saved until StartMainCorountine
    /// runs.
    /// </summary>
    public void SelectFlag(Image image)
    {
        FlagSelected.sprite = AllFalgSprite.Find(x => x.name == image.sprite.name);
        FlagImageMain.sprite = FlagSelected.sprite;
        nameFlag = AllFalgSprite.Find(x => x.name == image.sprite.name).name;

        StartCoroutine(SelectFlagCorountine(false));
    }

    /// <summary>
    /// Nothing happens below the required level. An owned avatar is just selected. An unowned one
    /// is bought only if coins cover the price. For example, at level 16 with 300 coins, avatar 3
    /// (level 15, price 250) is unlocked and coins drop to 50.
    /// </summary>
    public void SelectAvatar(int number)
    {
        if (GlobalData.LevelPlayer >= levelAvatars[number])
        {
            if (GlobalData.isOpenedAvatars[number] == 1)
            {
                avatarSelectedNumber = number;
                PlayerPrefs.SetInt("avatarSelectedNumber", avatarSelectedNumber);
                foreach (var item in AvatarsImage)
                {
                    item.sprite = AllAvatars[number];
                }
                foreach (var item in AvatarGridImage)
                {
                    item.enabled = false;
                }
                AvatarGridImage[number].enabled = true;
            }
            else
            {
                if (GlobalData.Coin >= priceAvatars[number])
                {
                    GlobalData.isOpenedAvatars[number] = 1;
                    PlayerPrefs.SetInt("isOpenedAvatars" + number, GlobalData.isOpenedAvatars[number]);

                    avatarSelectedNumber = number;
                    PlayerPrefs.SetInt("avatarSelectedNumber", avatarSelectedNumber);
                    foreach (var item in AvatarsImage)
                    {
                        item.sprite = AllAvatars[number];
                    }
                    foreach (var item in AvatarGridImage)
                    {
                        item.enabled = false;
                    }
                    AvatarGridImage[number].enabled = true;

                    // Hides the slot's second child as soon as the avatar is bought, without
                    // waiting for InitAvatars.
                    AvatarGridImage[number].transform.GetChild(1).gameObject.SetActive(false);                

                    GlobalData.Coin -= priceAvatars[number];
                    // The coin total is saved right after the deduction, so a purchase persists
                    // even if the scene ends before any other save.
                    PlayerPrefs.SetInt("Coin", GlobalData.Coin);
                }
            }
        }

        // Runs on every call, including failed ones, so the grid tints always match the current
        // level and ownership.
        InitAvatars();
    }

    /// <summary>
    /// Re-applies the selected avatar everywhere and recolours each slot. Child 0 turns white only
    /// when the level requirement is met and the avatar is owned; otherwise it is gray.
    /// </summary>
    void InitAvatars()
    {
        foreach (var item in AvatarsImage)
        {
            item.sprite = AllAvatars[avatarSelectedNumber];
        }
        foreach (var item in AvatarGridImage)
        {
            item.enabled = false;
        }
        AvatarGridImage[avatarSelectedNumber].enabled = true;

        for (int i = 0; i < AvatarGridImage.Length; i++)
        {
            if (GlobalData.LevelPlayer >= levelAvatars[i])
            {
                if (GlobalData.isOpenedAvatars[i] == 1)
                {
                    AvatarGridImage[i].transform.GetChild(0).GetComponent<Image>().color = Color.white;

                    // Only slots above index 2 have their second child hidden here.
                    if (i > 2)
                    {
                        AvatarGridImage[i].transform.GetChild(1).gameObject.SetActive(false);
                    }
                }
                else
                {
                    AvatarGridImage[i].transform.GetChild(0).GetComponent<Image>().color = Color.gray;
                }
            }
            else
            {
                AvatarGridImage[i].transform.GetChild(0).GetComponent<Image>().color = Color.gray;
            }
        }
    }

    /// <summary>
    /// Name and flag are stored in GlobalData and PlayerPrefs before the fade starts, so they are
    /// saved even if the transition is interrupted.
    /// </summary>
    IEnumerator StartMainCorountine()
    {
        GlobalData.Nickname = NameInput.text;
        PlayerPrefs.SetString("Nickname", NameInput.text);
        NicknameMain.text = GlobalData.Nickname;

        GlobalData.nameFlag = nameFlag;
        PlayerPrefs.SetString("NumberFlag", nameFlag);

        BlackPanel.Play("Close");
        yield return new WaitForSeconds(0.5f);
        StartMainWindow.SetActive(false);
        MainWindow.SetActive(true);
        BlackPanel.Play("Open");

        InitAvatars();

        yield return new WaitForSeconds(0.5f);
        // The extra half second lets the "Open" animation run before the daily reward is shown.
        dayManager.ShowReward();
    }

    /// <summary>
    /// Swaps between the flag picker and the start window; SelectFlag also calls this with false to
    /// return after a pick.
    /// </summary>
    IEnumerator SelectFlagCorountine(bool open)
    {
        if (open)
        {
            BlackPanel.Play("Close");
            yield return new WaitForSeconds(0.5f);
            SelectFlagWindow.SetActive(true);
            StartMainWindow.SetActive(false);
            BlackPanel.Play("Open");
        }
        else
        {
            BlackPanel.Play("Close");
            yield return new WaitForSeconds(0.5f);
            SelectFlagWindow.SetActive(false);
            StartMainWindow.SetActive(true);
            BlackPanel.Play("Open");
        }
    }

    /// <summary>
    /// Same swap as the flag picker, but for the avatar window.
    /// </summary>
    IEnumerator SelectAvatarCorountine(bool open)
    {
        if (open)
        {
            BlackPanel.Play("Close");
            yield return new WaitForSeconds(0.5f);
            SelectAvatarWindow.SetActive(true);
            StartMainWindow.SetActive(false);
            BlackPanel.Play("Open");
        }
        else
        {
            BlackPanel.Play("Close");
            yield return new WaitForSeconds(0.5f);
            SelectAvatarWindow.SetActive(false);
            StartMainWindow.SetActive(true);
            BlackPanel.Play("Open");
        }
    }

    public void OpenSetting(bool isOpen)
    {
        StartCoroutine(OpenSettingCorountine(isOpen));
    }

    IEnumerator OpenSettingCorountine(bool isOpen)
    {
        if (isOpen)
        {
            BlackPanel.Play("Close");
            yield return new WaitForSeconds(0.5f);
            SettingWindow.SetActive(true);
            MainWindow.SetActive(false);
            BlackPanel.Play("Open");
        }
        else
        {
            BlackPanel.Play("Close");
            yield return new WaitForSeconds(0.5f);
            SettingWindow.SetActive(false);
            MainWindow.SetActive(true);
            BlackPanel.Play("Open");
        }
    }

    /// <summary>
    /// Returns from the settings or main window to the start window, where the name, flag and
    /// avatar can be edited again. StartMain then leads back to the main window.
    /// </summary>
    public void OpenEditorCharaters(string name_screen)
    {
        StartCoroutine(OpenEditorCorountine());
    }

    IEnumerator OpenEditorCorountine()
    {
        BlackPanel.Play("Close");
        yield return new WaitForSeconds(0.5f);
        SettingWindow.SetActive(false);
        MainWindow.SetActive(false);
        StartMainWindow.SetActive(true);
        BlackPanel.Play("Open");
    }

    public void OpenShop()
    {
        StartCoroutine(OpenShopCorountine());
    }

    IEnumerator OpenShopCorountine()
    {
        BlackPanel.Play("Close");
        yield return new WaitForSeconds(0.5f);
        MainWindow.SetActive(false);
        ShopWindow.SetActive(true);
        // Tab 0 is opened here. OpenPurchaserGem uses tab 2, and OpenPurchaserCoin uses tab 1.
        ShopWindow.GetComponent<Shop_Manager>().SelectWindow(0);
        BlackPanel.Play("Open");
    }

    public void CloseShop()
    {
        StartCoroutine(CloseShopCorountine());
    }

    IEnumerator CloseShopCorountine()
    {
        BlackPanel.Play("Close");
        yield return new WaitForSeconds(0.5f);
        MainWindow.SetActive(true);
        ShopWindow.SetActive(false);
        BlackPanel.Play("Open");
    }

    public void OpenPurchaserGem()
    {
        StartCoroutine(OpenPurchaserGemCorountine());
    }

    IEnumerator OpenPurchaserGemCorountine()
    {
        BlackPanel.Play("Close");
        yield return new WaitForSeconds(0.5f);
        MainWindow.SetActive(false);
        ShopWindow.SetActive(true);
        ShopWindow.GetComponent<Shop_Manager>().SelectWindow(2);
        BlackPanel.Play("Open");
    }

    public void OpenPurchaserCoin()
    {
        StartCoroutine(OpenPurchaserCoinCorountine());
    }

    IEnumerator OpenPurchaserCoinCorountine()
    {
        BlackPanel.Play("Close");
        yield return new WaitForSeconds(0.5f);
        MainWindow.SetActive(false);
        ShopWindow.SetActive(true);
        ShopWindow.GetComponent<Shop_Manager>().SelectWindow(1);
        BlackPanel.Play("Open");
    }

    public void OpenLeaderboard(bool isOpen)
    {
        StartCoroutine(OpenLeaderboardCorountine(isOpen));
    }

    IEnumerator OpenLeaderboardCorountine(bool isOpen)
    {
        if (isOpen)
        {
            BlackPanel.Play("Close");
            yield return new WaitForSeconds(0.5f);
            MainWindow.SetActive(false);
            LeaderboardWindow.SetActive(true);
            BlackPanel.Play("Open");
        }
        else
        {
            BlackPanel.Play("Close");
            yield return new WaitForSeconds(0.5f);
            MainWindow.SetActive(true);
            LeaderboardWindow.SetActive(false);
            BlackPanel.Play("Open");
        }
    }

    /// <summary>
    /// Public and without a fade: it shows the main window directly, then the daily reward after
    /// 0.5 s.
    /// </summary>
    public IEnumerator StartDaysCorountine()
    {
        MainWindow.SetActive(true);
        yield return new WaitForSeconds(0.5f);
        dayManager.ShowReward();
    }

    public void OpenVideoTimerReward(bool isOpen)
    {
        StartCoroutine(OpenVideoTimerRewardCorountine(isOpen));
    }

    IEnumerator OpenVideoTimerRewardCorountine(bool isOpen)
    {
        // Opening leaves MainWindow as it is and only adds the video timer window. Closing
        // re-activates MainWindow.
        if (isOpen)
        {
            BlackPanel.Play("Close");
            yield return new WaitForSeconds(0.5f);
            VideoTimerRewardWindow.SetActive(true);
            BlackPanel.Play("Open");
        }
        else
        {
            BlackPanel.Play("Close");
            yield return new WaitForSeconds(0.5f);
            MainWindow.SetActive(true);
            VideoTimerRewardWindow.SetActive(false);
            BlackPanel.Play("Open");
        }
    }

    public void OpenDayrewarded(bool isOpen)
    {
        StartCoroutine(OpenDayrewardedCorountine(isOpen));
    }

    IEnumerator OpenDayrewardedCorountine(bool isOpen)
    {
        if (isOpen)
        {
            // HengFuClose(1) and the ChaPing call with id 1001 run before the fade, not after it.
            Android_Unity_Ads.HengFuClose(1);
            Android_Unity_Ads.ChaPing_Id = 1001;
            Android_Unity_Ads.ChaPingShow();

            BlackPanel.Play("Close");
            yield return new WaitForSeconds(0.5f);
            MainWindow.SetActive(false);
            Dayrewarded.SetActive(true);
            BlackPanel.Play("Open");
        }
        else
        {
            BlackPanel.Play("Close");
            yield return new WaitForSeconds(0.5f);
            MainWindow.SetActive(true);
            Dayrewarded.SetActive(false);
            BlackPanel.Play("Open");
            MainWindow.SetActive(true);
        }
    }

    public void OpenMission(bool isOpen)
    {
        StartCoroutine(OpenMissionCorountine(isOpen));
        // The tutorial check runs immediately when the player closes the window, while the
        // coroutine is still mid-fade. During tutorial stage 0, closing missions moves the
        // tutorial from step 4 to step 5.
        if (isOpen == false)
        {
            if (GlobalData.TutorialStage == 0)
            {
                if (FindObjectOfType<TutorialManager>().step == 4)
                {
                    FindObjectOfType<TutorialManager>().ShowMessage("顺便说一下，别忘了去“商店”，在那里你可以买到很酷的皮肤，用水晶换硬币", 1f);
                    FindObjectOfType<TutorialManager>().OtherObj[0].SetActive(false);
                    FindObjectOfType<TutorialManager>().step = 5;
                }
            }
        }
    }

    IEnumerator OpenMissionCorountine(bool isOpen)
    {
        if (isOpen)
        {

            /*启动任务*/
            Android_Unity_Ads.ChaPing_Id = 1001;
            Android_Unity_Ads.ChaPingShow();

            BlackPanel.Play("Close");
            yield return new WaitForSeconds(0.5f);
            MainWindow.SetActive(false);
            MissionWindow.SetActive(true);
            BlackPanel.Play("Open");
        }
        else
        {
            BlackPanel.Play("Close");
            yield return new WaitForSeconds(0.5f);
            MainWindow.SetActive(true);
            MissionWindow.SetActive(false);
            BlackPanel.Play("Open");
        }
    }

    public void OpenRewardChest(bool isOpen)
    {
        StartCoroutine(OpenRewardChestCorountine(isOpen));
        // Closing the reward chest during tutorial stage 0 moves the tutorial from step 2 to step
        // 3 and points the player to the mission window.
        if (isOpen == false)
        {
            if (GlobalData.TutorialStage == 0)
            {
                if (FindObjectOfType<TutorialManager>().step == 2)
                {
                    FindObjectOfType<TutorialManager>().ShowMessage("现在打开“任务”窗口，看看你今天有什么战斗任务", 1f);
                    FindObjectOfType<TutorialManager>().OtherObj[0].SetActive(false);
                    FindObjectOfType<TutorialManager>().step = 3;
                }
            }
        }
    }

    IEnumerator OpenRewardChestCorountine(bool isOpen)
    {
        if (isOpen)
        {

            Android_Unity_Ads.ChaPing_Id = 1001;
            Android_Unity_Ads.ChaPingShow();

            BlackPanel.Play("Close");
            yield return new WaitForSeconds(0.5f);
            MainWindow.SetActive(false);
            RewardWindow.SetActive(true);
            BlackPanel.Play("Open");
        }
        else
        {
            BlackPanel.Play("Close");
            yield return new WaitForSeconds(0.5f);
            MainWindow.SetActive(true);
            RewardWindow.SetActive(false);
            BlackPanel.Play("Open");
        }
    }

    public void on_click_game_center()
    {
        // Forwards the button press to the assigned vivoGameCenter component.
        this.vivoGameCenter.update_game_center();
    }
}
