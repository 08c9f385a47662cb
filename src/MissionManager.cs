using System;
using UnityEngine;

/// <summary>
/// Missions: marks the missions button while a completed mission's reward is not taken.
/// </summary>
public class MissionManager : MonoBehaviour
{
    public GameObject NewRewardMarker;

    public void CheckNewReward()
    {
        NewRewardMarker.SetActive(Array.IndexOf(GlobalData.isCompliteMission, 1) >= 0);
    }
}
