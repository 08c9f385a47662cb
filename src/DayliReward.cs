/*
 * Runs two reward systems on one component: a seven-day login run and a timed chest. Awake loads
 * the chest state from PlayerPrefs, Start counts the days since the saved start date and rebuilds
 * the chest deadline, and Update repaints the day panel and drives the chest countdown every
 * frame. Player presses reach ShowReward and GetReward for daily claims, and OpenVideoReward,
 * VideoEndReward and GetRewarded for the chest. Claim flags, the start date and the chest deadline
 * are written to PlayerPrefs as they change, so they survive a restart.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System;

public class DayliReward : MonoBehaviour
{
    public GameObject obj;
    public ParticleSystem[] Particles;
    public GameObject RewardWindow;
    public GameObject ButtonEffect;

    public GameObject Vdio;
    public Shop_Manager m_Shop_Manager;

    private DateTime currentDate; //новая дата
    /// <summary>
    /// Layout is [0] day, [1] month, [2] year; SaveDate is the only method here that fills it.
    /// </summary>
    public int[] savedDate = new int[3]; // сохраненная дата
    /// <summary>
    /// Whole days since the start date; it indexes OpenedDays and picks the reward in GetReward.
    /// </summary>
    private int countDay;

    /// <summary>
    /// Mirrored to the keys OpenedDays0 to OpenedDays6.
    /// </summary>
    public int[] OpenedDays = new int[7]; // если 1 награда получена

    private Main main;

    [Header("RewardedChest")]
    public GameObject MainWindow; //Сундук
    public GameObject RewardedVideoWindow; //Окно просмота видео
    public GameObject RewardedWindow; //Окно награды
    public Animator RewardAnim; 
    public Text TimeText;

    private DateTime newRewardedTime;
    /// <summary>
    /// Layout is [0] hour, [1] minute, [2] second, [3] day, [4] month, [5] year of the chest
    /// deadline.
    /// </summary>
    private int[] savedTime = new int[6]; //сохраненное время
    private int countHour;//часов которые осталось ждать
    private int countMinute;
    private int countSecond;

    /// <summary>
    /// Incremented each time a wait completes, so waits grow longer; every value from 4 up uses 20
    /// hours.
    /// </summary>
    private int countReward; // сколько времени ждать (по записям в общем счет) | 0=5 сек | 1=5 минут | 2=30 минут | 3=2 часа | 4=20 часов |
    private int isAddTime; //время ожидания уже добавлено? | 1 - нужно добавить время 
    /// <summary>
    /// Set to 1 by RewardedManager when the deadline passes and cleared by GetRewardCorountine when
    /// the chest is claimed.
    /// </summary>
    private int isWaitRewarded; //Жду награду | 1 = карточка готова

    private bool isReadyOpenChest; //Готов получить награду?

    private int rewardCount = 1;

    public static DayliReward ins;

    private void Awake()
    {
        // The last instance to wake becomes the shared one.
        ins = this;
        // Loading in Awake makes isAddTime and savedTime ready before Start rebuilds the deadline
        // from them.
        LoadData();
        main = GetComponent<Main>();
    }

    // Start is called before the first frame update
    void Start()
    {
        Main.ins.SetDay();
        // The flag defaults to 1 and SaveDate sets it to 2, so the start date is recorded only on
        // the first launch.
        if (PlayerPrefs.GetInt("isFirstStart", 1) == 1)
        {
            SaveDate();
        }
        currentDate = new DateTime(savedDate[2], savedDate[1], savedDate[0]);
        // Days counts whole 24-hour spans: a start date of midnight on day D and a current time of
        // 10:00 on day D+2 give 2.
        countDay = DateTime.Now.Subtract(currentDate).Days;

        // A gap of more than 1000 days is treated as day 0.
        if (countDay > 1000)
        {
            countDay = 0;
        }

        if (isAddTime == 1)
        {
            // Rebuilt from the saved date and time, so a wait that crosses a month boundary keeps
            // its month.
            newRewardedTime = new DateTime(savedTime[5], savedTime[4], savedTime[3], savedTime[0], savedTime[1], savedTime[2]);
        }

        // The window opens automatically only on days 0 to 6, when today's reward key is still
        // below 1 and the global first-start flag is not 1.
        if (countDay <= 6 && PlayerPrefs.GetInt("OpenedDays" + countDay) < 1 && GlobalData.isFirstStart != 1)
        {
            main.OpenDayrewarded(true); //опен окна наград
        }
    }
    /// <summary>
    /// Marks today as the first day of the run; called on the first launch and when ShowReward
    /// restarts a broken run.
    /// </summary>
    private void SaveDate()
    {
        //первое нажатие на кнопку - сохр дату 1го нажатия
        PlayerPrefs.SetInt("isFirstStart", 2);

        savedDate[0] = DateTime.Now.Day;
        PlayerPrefs.SetInt("Day", savedDate[0]);

        savedDate[1] = DateTime.Now.Month;
        PlayerPrefs.SetInt("Month", savedDate[1]);

        savedDate[2] = DateTime.Now.Year;
        PlayerPrefs.SetInt("Year", savedDate[2]);
    }




    // Update is called once per frame
    void Update()
    {
        if (RewardWindow.activeSelf)
        {
            // The slots are repainted on every frame while the window is open.
            DaysManager(); //1 2 3 4 5 6 7 дни

            if (ButtonEffect.activeSelf)
            {
                ButtonEffect.SetActive(false); //выкл подсвету на кнопе наград
            }
        }

        RewardedManager();

        if (RewardAnim.gameObject.activeInHierarchy)
        {
            RewardAnim.SetBool("isComplite", isWaitRewarded == 1);
        }
    }





    /// <summary>
    /// Slot i is child i of Panel. Today's slot turns white with children 3 and 4 shown if it is
    /// unclaimed; claimed slots turn gray with those children hidden; other slots keep their look.
    /// </summary>
    private void DaysManager()
    {
        for (int i = 0; i < 7; i++)
        {
            if (i == countDay && OpenedDays[countDay] == 0)
            {
                RewardWindow.transform.Find("Panel").GetChild(i).GetComponent<Image>().color = Color.white;
                RewardWindow.transform.Find("Panel").GetChild(i).GetChild(3).gameObject.SetActive(true);
                RewardWindow.transform.Find("Panel").GetChild(i).GetChild(4).gameObject.SetActive(true);
            }
            else if (OpenedDays[i] != 0)
            {
                RewardWindow.transform.Find("Panel").GetChild(i).GetComponent<Image>().color = Color.gray;
                RewardWindow.transform.Find("Panel").GetChild(i).GetChild(3).gameObject.SetActive(false);
                RewardWindow.transform.Find("Panel").GetChild(i).GetChild(4).gameObject.SetActive(false);
            }
        }
    }
    /// <summary>
    /// Days past 6 never open the window. If yesterday was not claimed, the start date is moved to
    /// today and the claims are cleared, which restarts the seven-day run on day 0.
    /// </summary>
    public void ShowReward() // отк окна с наградами
    {
        if (countDay <= 6)
        {
            // For example, on countDay 3 with OpenedDays[2] still 0, the run restarts.
            if (countDay != 0 && OpenedDays[countDay - 1] == 0)
            {
                SaveDate();
                countDay = 0;
                for (int i = 0; i < 7; i++)
                {
                    OpenedDays[i] = 0;
                    PlayerPrefs.SetInt("OpenedDays" + i, 0);
                }
            }
            // The window opens only if today's slot is unclaimed and the tutorial has reached
            // stage 3.
            if (OpenedDays[countDay] == 0 && GlobalData.TutorialStage >= 3)
            {
                RewardWindow.SetActive(true);
            }
        }
    }
    /// <summary>
    /// Marks today claimed and saves the flag, then grants by countDay: 0 a type-0 chest, 1 a skin
    /// through the shop plus the video panel, 2 350 coins, 3 a type-2 chest, 4 10 diamonds, 5 a
    /// type-4 chest, 6 skin 8.
    /// </summary>
    public void GetReward() //2 получить награду
    {
        OpenedDays[countDay] = 1;
        PlayerPrefs.SetInt("OpenedDays" + countDay, 1);
        switch (countDay)
        {
            case 0:
                GlobalData.ChestCount[0]++;
                PlayerPrefs.SetInt("ChestCount" + 0, GlobalData.ChestCount[0]);
                Android_Unity_Ads.qiandao2 = "";
                Android_Unity_Ads.pifuNo = "";
                Android_Unity_Ads.pifuYes = "";
                Android_Unity_Ads.kongtou = "";
                Android_Unity_Ads.qiandao1 = "1";
                Android_Unity_Ads.m_Android_Unity_Ads.TDstatisticsStart();
                // The tutorial message appears only at stage 0, step 1.
                if (GlobalData.TutorialStage == 0 && GlobalData.Tutorial_step == 1)
                {
                   FindObjectOfType<TutorialManager>().ShowMessage("该自我介绍了。写下你的昵称并选择你的国旗。在未来，你可以通过点击主菜单中的头像来更改你的数据。", 0.5f);
                }
                break;
            case 1:
                // 更换皮肤
                m_Shop_Manager.VidoAddskin();
                obj.SetActive(false);
                Vdio.SetActive(true);
                break;
            case 2:
                GlobalData.Coin += 350;
                PlayerPrefs.SetInt("Coin", GlobalData.Coin);
                break;
            case 3:
                GlobalData.ChestCount[2]++;
                PlayerPrefs.SetInt("ChestCount" + 2, GlobalData.ChestCount[2]);
                break;
            case 4:
                GlobalData.Diamond += 10;
                PlayerPrefs.SetInt("Diamond", GlobalData.Diamond);
                break;
            case 5:
                GlobalData.ChestCount[4]++;
                PlayerPrefs.SetInt("ChestCount" + 4, GlobalData.ChestCount[4]);
                break;
            case 6:
                GlobalData.isOpenedSkins[8] = 1;
                PlayerPrefs.SetInt("isOpenedSkins8", 1);
                break;
        }
        StartCoroutine(CloseRewardWindow());
        // Showing MainWindow lets RewardedManager start the chest countdown on the next Update.
        MainWindow.SetActive(true);
    }

    /// <summary>
    /// Waits 0.5 s, plays Close, gives it 0.3 s, then hides the window. ButtonEffect is turned back
    /// on only after the window is hidden, because Update turns it off while the window is active.
    /// </summary>
    private IEnumerator CloseRewardWindow()
    {
        yield return new WaitForSeconds(0.5f);
        RewardWindow.GetComponent<Animator>().Play("Close");

        yield return new WaitForSeconds(0.3f);
        RewardWindow.SetActive(false);
        ButtonEffect.SetActive(true);
    }

    

    /// <summary>
    /// Works only while MainWindow is active. The remaining time is the negated parts of now minus
    /// the deadline: with 1:30:15 left, the difference is -1:30:15, which shows as 1:30:15. Only
    /// the hours part is used, so whole days are dropped.
    /// </summary>
    private void RewardedManager()
    {
        if (MainWindow.activeSelf)
        {
            countHour = -DateTime.Now.Subtract(newRewardedTime).Hours;
            countMinute = -DateTime.Now.Subtract(newRewardedTime).Minutes;
            countSecond = -DateTime.Now.Subtract(newRewardedTime).Seconds;

            isReadyOpenChest = isWaitRewarded == 1;

            // Shows the ready label once isWaitRewarded is 1; otherwise shows the countdown.
            TimeText.text = isWaitRewarded == 1 ? ("得到奖励") : (countHour + ":" + countMinute.ToString("00") + ":" + countSecond.ToString("00")); // Вывод 

            if (isWaitRewarded == 0)
            {
                // With no wait pending, a new deadline is picked from countReward: for example,
                // countReward 2 gives now plus 30 minutes.
                if (isAddTime == 0)
                {
                    newRewardedTime = countReward == 0 ? DateTime.Now.AddSeconds(5) :
                                  countReward == 1 ? DateTime.Now.AddMinutes(5) :
                                  countReward == 2 ? DateTime.Now.AddMinutes(30) :
                                  countReward == 3 ? DateTime.Now.AddHours(2) :
                                  DateTime.Now.AddHours(20);

                    // Each part is saved so that Start can rebuild the deadline after a restart.
                    savedTime[0] = newRewardedTime.Hour;
                    PlayerPrefs.SetInt("Hour", savedTime[0]);

                    savedTime[1] = newRewardedTime.Minute;
                    PlayerPrefs.SetInt("Minute", savedTime[1]);

                    savedTime[2] = newRewardedTime.Second;
                    PlayerPrefs.SetInt("Second", savedTime[2]);

                    savedTime[3] = newRewardedTime.Day;
                    PlayerPrefs.SetInt("DayReward", savedTime[3]);

                    savedTime[4] = newRewardedTime.Month;
                    PlayerPrefs.SetInt("MonthReward", savedTime[4]);

                    savedTime[5] = newRewardedTime.Year;
                    PlayerPrefs.SetInt("YearReward", savedTime[5]);

                    isAddTime = 1;
                    PlayerPrefs.SetInt("isAddTime", 1);
                }
                else
                {
                    // Once the deadline is reached, the next wait is made longer and the chest is
                    // flagged ready. No new wait starts until GetRewardCorountine clears both
                    // flags.
                    if (DateTime.Now.Subtract(newRewardedTime) >= TimeSpan.Zero)
                    {
                        countReward++;
                        PlayerPrefs.SetInt("countReward", countReward);

                        isWaitRewarded = 1;
                        PlayerPrefs.SetInt("isWaitRewarded", 1);
                    }
                }
            }
        }
    }
    public void OpenVideoReward()
    {
        // isReadyOpenChest is refreshed only by RewardedManager, so it reflects a completed wait
        // seen while MainWindow was active.
        if (isReadyOpenChest)
        {
            RewardedVideoWindow.SetActive(true);
        }
    }
    public void VideoEndReward()
    {
        RewardedVideoWindow.SetActive(false);
        RewardedWindow.SetActive(true);
    }
    public void GetRewarded() //нажатие на кнопку
    {
        StartCoroutine(GetRewardCorountine());
    }
    /// <summary>
    /// Grants a type-0 chest, then clears and saves both flags so the next RewardedManager frame
    /// starts the next wait, and finally plays the Click and Close animations before hiding the
    /// window.
    /// </summary>
    private IEnumerator GetRewardCorountine()
    {
        // Needs Particles to hold at least two elements.
        Particles[1].transform.position = Vector2.zero;
        RewardedWindow.GetComponent<Animator>().Play("Click");
        GlobalData.ChestCount[0]++;
        PlayerPrefs.SetInt("ChestCount" + 0, GlobalData.ChestCount[0]);
        FindObjectOfType<MissionManager>().CheckNewReward();

        isWaitRewarded = 0;
        PlayerPrefs.SetInt("isWaitRewarded", 0);
        isAddTime = 0;
        PlayerPrefs.SetInt("isAddTime", 0);

        yield return new WaitForSeconds(0.5f);
        RewardedWindow.GetComponent<Animator>().Play("Close");

        yield return new WaitForSeconds(0.5f);
        RewardedWindow.SetActive(false);

    }

    public void ShiPing()
    {
        Android_Unity_Ads.ShiPin_Id = 3;
        Android_Unity_Ads.m_Android_Unity_Ads.ShiPinShow();

    }

    /// <summary>
    /// Hides obj one second after it is started.
    /// </summary>
    public IEnumerator Wait()
    {
        yield return new WaitForSeconds(1);
        obj.SetActive(false);


    }
    public void CloseVideoReward()
    {
        StartCoroutine(CloseVideoRewardCorountine());
    }
    private IEnumerator CloseVideoRewardCorountine()
    {
        // Close gets 0.5 s to play before the window is hidden.
        RewardedVideoWindow.GetComponent<Animator>().Play("Close");
        yield return new WaitForSeconds(0.5f);
        RewardedVideoWindow.SetActive(false);
    }

    /// <summary>
    /// Each key is read only if it exists, so missing keys leave the fields at 0. A missing month
    /// or year defaults to the current one.
    /// </summary>
    private void LoadData()
    {

        //save time check
        if (PlayerPrefs.HasKey("isAddTime"))
        {
            isAddTime = PlayerPrefs.GetInt("isAddTime");
        }

        if (PlayerPrefs.HasKey("isWaitRewarded"))
        {
            isWaitRewarded = PlayerPrefs.GetInt("isWaitRewarded");
        }


        if (PlayerPrefs.HasKey("Hour"))
        {
            savedTime[0] = PlayerPrefs.GetInt("Hour");
        }


        if (PlayerPrefs.HasKey("Minute"))
        {
            savedTime[1] = PlayerPrefs.GetInt("Minute");
        }

        if (PlayerPrefs.HasKey("Second"))
        {
            savedTime[2] = PlayerPrefs.GetInt("Second");
        }

        if (PlayerPrefs.HasKey("DayReward"))
        {
            savedTime[3] = PlayerPrefs.GetInt("DayReward");
        }

        // A wait saved without its month and year is taken to end in the current month.
        savedTime[4] = PlayerPrefs.GetInt("MonthReward", DateTime.Now.Month);
        savedTime[5] = PlayerPrefs.GetInt("YearReward", DateTime.Now.Year);

        if (PlayerPrefs.HasKey("countReward"))
        {
            countReward = PlayerPrefs.GetInt("countReward");
        }
    }
}
