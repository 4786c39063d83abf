/*
 * Declares Inspector enums for banner position, game genre and account, and an ad manager
 * component holding Google and Apple ad IDs, store links, banner position, account, genre and test
 * settings. Its ad operations are static, so other screens call them without a reference;
 * VehicleSelection calls ShowAdmobInterstitial and InitializeAdmobInterstitial this way.
 */
using System;
using UnityEngine;
using GoogleMobileAds.Api;

public enum AMPosition
    {
        Bottom, Top,
    }
public enum GameType
    {
    Action, Adventure, Arcade, Card, Casino, Fighting, Puzzle, Racing, Shooter, Sports, Strategy, Trivia, Word
    }
public enum AccountName
    {
        VellaNo_ComputersLTD, VellaNoCreativeLTD, ValvaZa, DalviZo
    }

    public class TsAdsManager : MonoBehaviour
    {
        /// <summary>
        /// Header and Space only group and space these fields in the Inspector; they do not change
        /// how the values are stored.
        /// </summary>
        [Header("Google Ad Id's")]
        public string PSBannerID = string.Empty;
        [Space(8)]
        public string PSInterstitialID = string.Empty;
        [Space(8)]
        public string PSUnityID = string.Empty;
        [Space(20)]
        public string GooglePackage = string.Empty;
        [Header("Apple Ad Id's")]
        [Space(8)]
        public string APBannerID = string.Empty;
        [Space(8)]
        public string APInterstitialID = string.Empty;
        [Space(8)]
        public string APUnityID = string.Empty;
        [Space(8)]
        public string AppleURL = string.Empty;
        [Space(20)]
        public AMPosition BannerPosition;
        [Space(20)]
        public AccountName GameAccount;
        [Space(20)]
        public GameType GameGenre;
        public bool IOSBannerTest;

        private static string AMBannerLoc;
        private static string AMInterstitialLoc;
        private static string AndroidUnityIDLoc;
        private static string IOSUnityIDLoc;
        private static string AppleUrlLoc;
        private static string BannerPosLoc;
        private static string GooglePackageLoc;
        private static string AccountNameLoc;
        private static string GameGenreLoc;
        private static bool BannerTestLoc;
        public bool testMode;
        public static bool test;
        public static string testID;

        public static bool FirstTimeFlag;

        /// <summary>
        /// Google's public AdMob test ad unit IDs for banner, interstitial and rewarded video; they
        /// serve test ads instead of live ones.
        /// </summary>
        private string bannerTestID = "ca-app-pub-3940256099942544/6300978111";
        private string interstitialTestID = "ca-app-pub-3940256099942544/1033173712";
        private string rewardedVideoTestID = "ca-app-pub-3940256099942544/5224354917";

        /// <summary>
        /// Static, so one banner and one interstitial are shared by every instance and by the
        /// static methods.
        /// </summary>
        public static BannerView banner;
        public static InterstitialAd interstitial;
        // Use this for initialization
        void Start()
        {

        }

        private static void InitializeAdmobBanner()
        {
        }

        public static void InitializeAdmobInterstitial()
        {
        }

        public static void ShowAdmobInterstitial()
        {
        }
        private static AdRequest createAdRequest()
        {
            return null;

        }

        public static void VisibleAdmob()
        {
        }

        public static void HideAdmob()
        {
        }

        public void InitializeUnityAds()
        {
        }

        public static void ShowUnityAd()
        {
        }

        private void InitializeChartboost()
        {
            
        }

        public static void ShowChartboost()
        {
        }
        
    }
