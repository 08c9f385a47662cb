/// <summary>
/// Game-wide state shared by the scenes. Main.LoadData fills it from PlayerPrefs; a missing key
/// keeps the default here.
/// </summary>
public static class GlobalData
{
    public static bool isFirstGame = true; // the first menu visit of a run plays the logo
    public static bool isLoading;
    public static int isFirstStart;
    public static int SessionCount, RoundCount, isReadyShowLevelUp, Coin, Diamond, AvatarNumber, SelectedSkin, NoADSPurchaser, LeadboardKills;
    public static int LevelPlayer = 1;
    public static float ExpPlayer;
    public static string RoundNumber, Nickname, nameFlag;
    public static int TutorialStage, Tutorial_step;
    public static int CountDayliStars, CountWeekStars, isGetMission;

    public static int[] isOpenedAvatars = { 1, 1, 1, 0, 0, 0, 0 }; // avatars 0-2 are free
    public static int[] isOpenedSkins = new int[9];
    public static int[] ChestCount = new int[5];
    public static int[] isOpenedChest = new int[5];
    public static int[] MissionValue = new int[3];
    public static int[] isCompliteMission = new int[3];
}
