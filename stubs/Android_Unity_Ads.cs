// Stand-in for the ad and statistics SDK bridge (not rebuilt): each call writes one log line
// naming its id or tags. The rewarded video plays to its end at once and hands the reward on.
using UnityEngine;

public class Android_Unity_Ads
{
    public static Android_Unity_Ads m_Android_Unity_Ads = new Android_Unity_Ads();
    public static Main main;
    public static int ChaPing_Id, ShiPin_Id, time;
    public static bool _first;
    public static string qiandao1, qiandao2, pifuNo, pifuYes, kongtou;

    public static void ChaPingShow()
    {
        Debug.Log("Ads stand-in: interstitial " + ChaPing_Id);
    }

    public static void HengFuShow(int id)
    {
        Debug.Log("Ads stand-in: banner " + id + " shown");
    }

    public static void HengFuClose(int id)
    {
        Debug.Log("Ads stand-in: banner " + id + " closed");
    }

    public void TDstatisticsStart()
    {
        Debug.Log("Statistics stand-in: qiandao1=" + qiandao1 + " qiandao2=" + qiandao2 + " pifuNo=" + pifuNo + " pifuYes=" + pifuYes + " kongtou=" + kongtou);
    }

    public void ShiPinShow()
    {
        Debug.Log("Ads stand-in: rewarded video " + ShiPin_Id + " watched to its end");
        if (ShiPin_Id == 3)
        {
            DayliReward.ins.VideoEndReward();
        }
    }
}
