/*
 * Keeps one AdMob rewarded-video loader alive across scenes: the first instance becomes
 * RewardedVideo.instance and later copies destroy their objects. Start attaches the load and
 * reward handlers and requests an ad two seconds later. showAdmobRewardedVideo plays the ad if it
 * has loaded, and otherwise falls back to GamePlayManager.ShowRewardedAd. A granted reward moves
 * the player to the next level and returns to level selection.
 */
using System;
using UnityEngine;
using GoogleMobileAds.Api;

public class RewardedVideo : MonoBehaviour
{
    RewardBasedVideoAd rewardBasedVideoAd;
    public static RewardedVideo instance;
    bool oneTimeCheck;


    private void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
        else if (instance != this)
        {
            Destroy(gameObject);
        }
        DontDestroyOnLoad(gameObject);
    }
    void Start()
    {
        rewardBasedVideoAd = RewardBasedVideoAd.Instance;
        // Only the request is delayed; the handlers below are attached at once, so they are in
        // place before any load result arrives.
        Invoke("RequestRewardBasedVideo",2f);
        // Called when an ad request failed to load.
        this.rewardBasedVideoAd.OnAdFailedToLoad += this.HandleRewardBasedVideoFailedToLoad;
        // Called when an ad request has successfully loaded.
        this.rewardBasedVideoAd.OnAdLoaded += this.HandleOnAdLoaded;
        // Called when the user should be rewarded for watching a video.
        this.rewardBasedVideoAd.OnAdRewarded += this.HandleRewardBasedVideoRewarded;
       
    }

    public void RequestRewardBasedVideo()
    {
        AdRequest request = new AdRequest.Builder().Build();
        this.rewardBasedVideoAd.LoadAd(request, GameConstants.AdmobRewardedVideoID);
    }

    public void showAdmobRewardedVideo()
    {
        // This object survives scene loads, so the GamePlayManager is found on each call, and one
        // must exist in the current scene.
        GamePlayManager gpm = FindObjectOfType<GamePlayManager>();

        if (this.rewardBasedVideoAd.IsLoaded())
        {
            this.rewardBasedVideoAd.Show();
        }
        else
        {
            gpm.ShowRewardedAd();
        }
    }

    public void HandleRewardBasedVideoRewarded(object sender, Reward args)
    {
        GamePlayManager gpm = FindObjectOfType<GamePlayManager>();
        Debug.Log("Unity AdmobRewardGiven");

        // Advances the level before loading LevelSelection; the logged event uses
        // GameConstants.activeLevel as it is after nextLevel.
        gpm.nextLevel();
        Application.LoadLevel("LevelSelection");
        Analytics.LogEvent("RewardedVideo", "AdMobSkipLevel", GameConstants.activeLevel);

    }

    public void HandleRewardBasedVideoFailedToLoad(object sender, AdFailedToLoadEventArgs args)
    {
        Debug.Log("Admob RewardedVideo FailedToLoad");
        Debug.Log("Admob RewardedVideo FailedToLoad 2");
    }
    public void HandleOnAdLoaded(object sender, EventArgs args)
    {
        Debug.Log("OnAdLoaded event received.");
        Debug.Log("OnAdLoaded event received. 2");
    }

}
