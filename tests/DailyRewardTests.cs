/*
 * Drives the Menu scene through the seven-day reward calendar and the timed chest. SceneTest wipes
 * saved data, writes a start date some days back and steps frames before each check reads
 * PlayerPrefs keys and which objects are shown. The calendar takes its start from the Day, Month
 * and Year keys together with isFirstStart, and records claimed days in keys OpenedDays0 to
 * OpenedDays6. Tests write those keys before Load, so the scene sees them on its first frame.
 * Rewards are claimed through DayliReward.ins, and several asserts depend on Run stepping enough
 * frames for delayed windows to open or close.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class DailyRewardTests : SceneTest
{
    [Fact]
    public void FirstLaunchSavesTodayAndADateTwoDaysBackOffersDayTwo()
    {
        // No start date is saved here, so the scene starts as on a first launch; it must store
        // today and move isFirstStart to 2, the same value SaveStartDate writes.
        Load("Menu");
        Run(0.6f);
        Assert.DoesNotContain("Exception", Log);
        Assert.Equal(DateTime.Today.Day, PlayerPrefs.GetInt("Day"));
        Assert.Equal(DateTime.Today.Month, PlayerPrefs.GetInt("Month"));
        Assert.Equal(DateTime.Today.Year, PlayerPrefs.GetInt("Year"));
        Assert.Equal(2, PlayerPrefs.GetInt("isFirstStart"));
        Assert.True(Shown("Dayrewarded"));

        Reset();
        // A start two days back with days 0 and 1 claimed must keep that start date rather than
        // reset it, and offer slot 2.
        SaveStartDate(2);
        PlayerPrefs.SetInt("OpenedDays0", 1);
        PlayerPrefs.SetInt("OpenedDays1", 1);
        Load("Menu");
        Run(0.6f);
        Assert.True(Shown("Dayrewarded"));
        Assert.Equal(DateTime.Today.AddDays(-2).Day, PlayerPrefs.GetInt("Day"));
        // The Panel's children are the day slots by index. The offered slot is white with children
        // 3 and 4 active, and a claimed slot is gray with both hidden. A later slot is expected
        // not to be white.
        var slots = Scenes.Find("Panel").transform;
        Assert.Equal(Color.white, slots.GetChild(2).GetComponent<Image>().color);
        Assert.True(slots.GetChild(2).GetChild(3).gameObject.activeSelf && slots.GetChild(2).GetChild(4).gameObject.activeSelf);
        Assert.Equal(Color.gray, slots.GetChild(1).GetComponent<Image>().color);
        Assert.False(slots.GetChild(1).GetChild(3).gameObject.activeSelf || slots.GetChild(1).GetChild(4).gameObject.activeSelf);
        Assert.NotEqual(Color.white, slots.GetChild(3).GetComponent<Image>().color);
    }

    [Fact]
    public void EachCalendarDayGivesItsRewardThenClosesAndShowsTheTimedChest()
    {
        // keys[d] and values[d] are the key and value that day d's reward is expected to save; on
        // wiped data, day 2 must leave Coin at exactly 350.
        string[] keys = { "ChestCount0", "isOpenedSkins7", "Coin", "ChestCount2", "Diamond", "ChestCount4", "isOpenedSkins8" };
        int[] values = { 1, 1, 350, 1, 10, 1, 1 };
        for (int day = 0; day < 7; day++)
        {
            Reset();
            GlobalData.Tutorial_step = 1;
            // Day d is reached by dating the start d days back and marking every earlier day
            // claimed, so for d = 3 the keys OpenedDays0 to OpenedDays2 are 1.
            SaveStartDate(day);
            for (int i = 0; i < day; i++)
            {
                PlayerPrefs.SetInt("OpenedDays" + i, 1);
            }
            Load("Menu");
            Run(0.6f);
            Assert.True(Shown("Dayrewarded"));

            // A claim must save the reward and mark that day at once and show the timed chest
            // window straight away; the calendar hides only within the next 0.9 seconds.
            DayliReward.ins.GetReward();
            Assert.Equal(values[day], PlayerPrefs.GetInt(keys[day]));
            Assert.Equal(1, PlayerPrefs.GetInt("OpenedDays" + day));
            Assert.True(Shown("VideoTimerRewardWindow"));
            Run(0.9f);
            Assert.False(Shown("Dayrewarded"));
            if (day == 0)
            {
                // Day 0, with Tutorial_step set to 1 above, must also log the qiandao pair and
                // show the expected tutorial message.
                Assert.Contains("qiandao1=1 qiandao2= ", Log);
                Assert.StartsWith("该自我介绍了", Text("TutorialMessage"));
            }
            if (day == 1)
            {
                // Day 1's skin must also reach GlobalData.isOpenedSkins[7], switch obj off and
                // Vdio on, and leave pifuShipin hidden.
                Assert.Equal(1, GlobalData.isOpenedSkins[7]);
                Assert.False(Shown("pifuShipin"));
                Assert.False(Scenes.Find("obj").activeSelf);
                Assert.True(Scenes.Find("Vdio").activeSelf);
            }
        }
    }

    [Fact]
    public void ShowRewardRestartsAMissedRunAndOpensOnlyFromTutorialStageThree()
    {
        // Dates the start daysBack days ago with only day 0 claimed, sets the tutorial stage, and
        // hides any calendar the load opened, so that ShowReward alone decides what opens.
        void ShowRewardAfterDayZero(int daysBack, int stage)
        {
            Reset();
            SaveStartDate(daysBack);
            PlayerPrefs.SetInt("OpenedDays0", 1);
            GlobalData.TutorialStage = stage;
            Load("Menu");
            Run(0.6f);
            Scenes.Find("Dayrewarded").SetActive(false);
            DayliReward.ins.ShowReward();
        }

        // Two days back with only day 0 claimed means day 1 was missed, so the run restarts: today
        // becomes the start and OpenedDays0 is cleared, and the next claim pays day 0's chest
        // again.
        ShowRewardAfterDayZero(2, 3);
        Assert.Equal(DateTime.Today, new DateTime(PlayerPrefs.GetInt("Year"), PlayerPrefs.GetInt("Month"), PlayerPrefs.GetInt("Day")));
        Assert.True(Shown("Dayrewarded"));
        Assert.Equal(0, PlayerPrefs.GetInt("OpenedDays0"));
        DayliReward.ins.GetReward();
        Assert.Equal(1, PlayerPrefs.GetInt("ChestCount0"));

        // One day back leaves no gap. At stage 2 ShowReward opens nothing; at stage 3 it opens and
        // keeps yesterday as the start.
        ShowRewardAfterDayZero(1, 2);
        Assert.False(Shown("Dayrewarded"));
        GlobalData.TutorialStage = 3;
        DayliReward.ins.ShowReward();
        Assert.True(Shown("Dayrewarded"));
        Assert.Equal(DateTime.Today.AddDays(-1).Day, PlayerPrefs.GetInt("Day"));
    }

    [Fact]
    public void DaysPastSixOpenNothingAndOverAThousandCountAsDayZero()
    {
        // Seven days back is past the last slot (day 6), so nothing opens at launch.
        SaveStartDate(7);
        Load("Menu");
        Run(0.6f);
        Assert.False(Shown("Dayrewarded"));

        Reset();
        // A start 1500 days back is treated as day 0, so a claim marks OpenedDays0 and gives its
        // chest.
        SaveStartDate(1500);
        Load("Menu");
        DayliReward.ins.GetReward();
        Assert.Equal(1, PlayerPrefs.GetInt("OpenedDays0"));
        Assert.Equal(1, PlayerPrefs.GetInt("ChestCount0"));
    }

    [Fact]
    public void TheTimedChestTurnsReadyAndItsVideoRewardGivesAChestAndStartsALongerWait()
    {
        // A wait saved by an earlier run, which ran out at the end of last month.
        var end = DateTime.Today.AddDays(-DateTime.Today.Day);
        // The saved end is 23:59:59 on the last day of last month, since today minus today's day
        // number gives that date; on the 14th, for example, it subtracts 14 days. The wait is
        // therefore over, and within six frames the ready text shows and isWaitRewarded and
        // countReward become 1.
        PlayerPrefs.SetInt("isAddTime", 1);
        PlayerPrefs.SetInt("Hour", 23);
        PlayerPrefs.SetInt("Minute", 59);
        PlayerPrefs.SetInt("Second", 59);
        PlayerPrefs.SetInt("DayReward", end.Day);
        PlayerPrefs.SetInt("MonthReward", end.Month);
        PlayerPrefs.SetInt("YearReward", end.Year);
        Load("Menu");
        Scenes.Find("VideoTimerRewardWindow").SetActive(true);
        Run(0.1f);
        Assert.Equal("得到奖励", Text("TimeText"));
        Assert.Equal(1, PlayerPrefs.GetInt("isWaitRewarded"));
        Assert.Equal(1, PlayerPrefs.GetInt("countReward"));

        // The video path has two steps: OpenVideoReward shows its window, then ShiPing logs
        // rewarded video 3 and swaps that window for RewardedWindow.
        DayliReward.ins.OpenVideoReward();
        Assert.True(Shown("RewardedVideoWindow"));
        DayliReward.ins.ShiPing();
        Assert.Contains("rewarded video 3", Log);
        Assert.False(Shown("RewardedVideoWindow"));
        Assert.True(Shown("RewardedWindow"));

        // With isCompliteMission[1] at 1, GetRewarded gives a chest, shows NewRewardMarker and
        // restarts the wait. After 1.1 seconds the timer must read four or five minutes, such as
        // 0:04:58.
        GlobalData.isCompliteMission[1] = 1;
        DayliReward.ins.GetRewarded();
        Run(1.1f);
        Assert.Equal(1, PlayerPrefs.GetInt("ChestCount0"));
        Assert.True(Scenes.Find("NewRewardMarker").activeSelf);
        Assert.False(Shown("RewardedWindow"));
        Assert.Equal(1, PlayerPrefs.GetInt("isAddTime"));
        Assert.Matches("^0:0[45]:[0-5][0-9]$", Text("TimeText"));

        // With the flag back at 0, GetRewarded hides the marker.
        GlobalData.isCompliteMission[1] = 0;
        DayliReward.ins.GetRewarded();
        Assert.False(Scenes.Find("NewRewardMarker").activeSelf);

        Scenes.Find("RewardedVideoWindow").SetActive(true);
        DayliReward.ins.CloseVideoReward();
        Run(0.6f);
        Assert.False(Shown("RewardedVideoWindow"));
    }

    [Fact]
    public void OtherScriptsCanStartTheDaysAndTheWait()
    {
        GlobalData.TutorialStage = 3;
        SaveStartDate(0);
        Load("Menu");
        Run(0.6f);
        Scenes.Find("Dayrewarded").SetActive(false);
        Scenes.Find("MainWindow").SetActive(false);
        // These calls stand in for other scripts starting day zero at stage 3. MainWindow shows at
        // once and the calendar opens within 0.6 seconds. obj is on at that point and off 0.5
        // seconds later.
        Main.ins.StartCoroutine(Main.ins.StartDaysCorountine());
        DayliReward.ins.StartCoroutine(DayliReward.ins.Wait());
        Assert.True(Shown("MainWindow"));
        Run(0.6f);
        Assert.True(Shown("Dayrewarded"));
        Assert.True(Scenes.Find("obj").activeSelf);
        Run(0.5f);
        Assert.False(Scenes.Find("obj").activeSelf);
    }
}
