/// <summary>
/// Holds static state shared across scenes, because static fields keep their values while the app
/// runs. Some fields carry gameplay state between scripts. CharacterSelection writes
/// activeCharacter, DialogScript reads activeLevel, and EnemyAI increments enemyDeadCount, so
/// per-level counters and flags keep their values until code resets them. The string fields named
/// car1, car2, removeAds and unlockedLevels are used as PlayerPrefs keys, so renaming their values
/// breaks saved progress. The two count arrays have 15 entries, the same count as the level texts.
/// Ad identifiers and store link strings are built once from the package-name fields.
/// </summary>
public static class GameConstants {

    public static int activeLevel = 1;
    public static int activeMode = 1;
    public static int parkingCount = 0;
    public static int carDestructionCount = 0;
    public static int rateUsCount = 0;
	public static int privacyCount = 0;
    public static int activeCar = 1;
    public static int activeCharacter = 1;
	public static string AdmobRewardedVideoID = "YOUR_ADMOB_ANDROID_REWARDED_VIDEO_ID";
	public static string AdmobIOSRewardedVideoID = "YOUR_ADMOB_IOS_REWARDED_VIDEO_ID";
	public static string UnityAndroidAdID = "YOUR_UNITY_ADS_ANDROID_GAME_ID";
	public static string UnityIOSAdID = "YOUR_UNITY_ADS_IOS_GAME_ID";
	public static int[] riderCount = { 1,1,2,1,2,2,3,2,3,2,3,1,4,5,5 };
	public static int[] exitterCount = { 1,1,2,1,2,2,3,2,3,2,3,1,4,5,5 };
    public static string unlockedLevels = "unlockedLevels";
    public static string rateUs = "rateUs";
    public static string removeAds = "removeAds";
    public static string tutorial = "tutorial";
    public static string car1 = "car1";
    public static string car2 = "car2";
	public static string privacy = "privacy";
	public static string packageName = "com.example.game";
	public static string marketingPackageName1 = "com.example.othergame1";
	public static string marketingPackageName2 = "com.example.othergame2";
	public static string marketingPackageName3 = "com.example.othergame3";

    public static string moreAppsLink = "https://play.google.com/store/apps/developer?id=Example+Studio";
    public static string rateUsLink = "https://play.google.com/store/apps/details?id=" + packageName;
	public static string marketingLink1 = "https://play.google.com/store/apps/details?id=" + marketingPackageName1;
	public static string marketingLink2 = "https://play.google.com/store/apps/details?id=" + marketingPackageName2;
	public static string marketingLink3 = "https://play.google.com/store/apps/details?id=" + marketingPackageName3;




    public static bool isLevelComplete = false;
    public static bool isLevelFail = false;
    public static int enemyDeadCount = 0;
    public static bool firstObjectiveCleared = false;
    public static bool secondObjectiveCleared = false;
    public static bool pauseCheck = false;
    public static bool isThrowing = false;
    public static bool isHadu = false;
    public static bool isRocket = false;
    public static bool policyPanelOn = false;
}
