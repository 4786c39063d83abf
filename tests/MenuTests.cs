/*
 * Covers the screens around play: character and vehicle selection, store purchases, rewarded
 * videos, the privacy panel, the background music, analytics and a fire effect. Screens come from
 * the Screens helpers and get one RunFrame before use so their start logic has run. Store and ad
 * outcomes are driven by calling the screens' callbacks directly, and scene changes are checked
 * only after the next frame, when the load has happened.
 */
using System.Linq;
using DigitalRuby.PyroParticles;
using GoogleMobileAds.Api;
using Sdkbox;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using Object = UnityEngine.Object;

/// <summary>Jobs 12 to 19: the selection screens, ads, privacy, music, analytics, fire, rating.</summary>
public class MenuTests : GameTest
{
    /// <summary>
    /// Each call builds a new policy and runs one frame. The panel is made inactive, so an active
    /// panel afterwards means the policy's start logic chose to show it.
    /// </summary>
    static PrivacyPolicy Privacy()
    {
        var policy = Screens.Make("PrivacyPolicy").AddComponent<PrivacyPolicy>();
        policy.privacyPanel = Screens.Make("PrivacyPanel", active: false);
        policy.privacyLink = "https://example.com/privacy";
        Engine.RunFrame();
        return policy;
    }

    [Fact]
    public void Character_selection_wraps_locks_heroes_two_and_three_and_selects()
    {
        var screen = Screens.CharacterSelection();
        Engine.RunFrame();
        Assert.True(screen.characters[0].activeSelf);
        screen.prevCar();
        Assert.True(screen.characters[2].activeSelf);
        Assert.True(screen.lockImg.activeSelf);
        Assert.True(screen.unlockBtn.activeSelf);
        Assert.False(screen.selectBtn.activeSelf);
        // Asking to unlock the third hero opens the completion panel, while the second hero below
        // opens the ad confirmation instead.
        screen.unlockCharacter();
        Assert.True(screen.completionPanel.activeSelf);
        screen.toggleCompletionPanel(false);
        screen.nextCar();
        Assert.True(screen.characters[0].activeSelf);
        screen.nextCar();
        Assert.True(screen.lockImg.activeSelf);
        screen.unlockCharacter();
        Assert.True(screen.confirmationPanel.activeSelf);
        Engine.RunFrame();
        // The first rewarded ad unlocks the second hero, saved as car1; the second call finds no
        // video and says so.
        screen.ShowRewardedAd();
        Assert.Equal(1, PlayerPrefs.GetInt(GameConstants.car1));
        Assert.False(screen.confirmationPanel.activeSelf);
        Assert.False(screen.lockImg.activeSelf);
        Assert.True(screen.selectBtn.activeSelf);
        Assert.Contains("design GamePlay:RewardedVideo:UnlockCharacter:1", Output.ToString());
        screen.ShowRewardedAd();
        Assert.Equal("No Reward At the Moment Or No Internet Available!", screen.dialogTxt.text);
        screen.toggleStorePanel(true);
        Assert.True(screen.storePanel.activeSelf);

        screen.toLevelSelection();
        Engine.RunFrame();
        Assert.Equal(2, GameConstants.activeCharacter);
        Assert.Equal("LevelSelection", SceneManager.GetActiveScene().name);
        screen.toModeSelection();
        Engine.RunFrame();
        Assert.Equal("ModeSelection", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void Each_purchase_grants_its_product_and_owned_products_disable_their_store_buttons()
    {
        var screen = Screens.CharacterSelection();
        Engine.RunFrame();
        foreach (var (id, key, value) in new[]
                 {
                     ("android.test.purchased", GameConstants.car2, 1), ("tas.sss.removeads", GameConstants.removeAds, 1),
                     ("tas.sss.unlockselection", GameConstants.car1, 1), ("tas.sss.unlocklevels", GameConstants.unlockedLevels, 60),
                     ("another.product", GameConstants.removeAds, 1), ("tas.sss.unlockall", GameConstants.car2, 1),
                 })
        {
            // Progress is wiped before each product so only that product's grant is read. An
            // unknown id still sets removeAds, and the level product saves 60.
            PlayerPrefs.DeleteAll();
            screen.onSuccess(new Product { name = id, id = id });
            Assert.Equal(value, PlayerPrefs.GetInt(key));
        }

        Assert.False(screen.unlockAllBtn.interactable);
        PlayerPrefs.DeleteAll();
        PlayerPrefs.SetInt(GameConstants.removeAds, 1);
        PlayerPrefs.SetInt(GameConstants.unlockedLevels, 15);
        // A fresh screen reads owned products at start. Here removeAds is owned and 15 levels
        // count as all of them, so those two buttons are off, while the heroes are still locked,
        // leaving their button and unlock-all on.
        var next = Screens.CharacterSelection();
        Engine.RunFrame();
        Assert.False(next.removeAdsStoreBtn.interactable);
        Assert.True(next.unlockCharactersBtn.interactable);
        Assert.False(next.unlockLevelsBtn.interactable);
        Assert.True(next.unlockAllBtn.interactable);
    }

    [Fact]
    public void Vehicle_selection_wraps_both_ways_and_keeps_the_car_only_on_continue()
    {
        var screen = Screens.VehicleSelection();
        Engine.RunFrame();
        // The list starts at the saloon and going back wraps to the coupe, the small model. Two
        // steps forward return to the coupe, so the list holds two cars.
        Assert.Equal("Luxury Saloon", screen.carName.text);
        screen.prevCar();
        Engine.RunFrame();
        Assert.Equal("HunchBack Coupe", screen.carName.text);
        Assert.True(screen.smallCar.activeSelf);
        Assert.False(screen.largeCar.activeSelf);
        screen.nextCar();
        screen.nextCar();
        Engine.RunFrame();
        Assert.Equal("HunchBack Coupe", screen.carName.text);
        // Leaving to the main menu discards the browsed car, so activeCar stays 1; only
        // toLevelSelection saves the car on show, here the coupe as 2.
        screen.toMainMenu();
        Engine.RunFrame();
        Assert.Equal("MainMenu", SceneManager.GetActiveScene().name);
        Assert.Equal(1, GameConstants.activeCar);

        screen = Screens.VehicleSelection();
        Engine.RunFrame();
        screen.nextCar();
        screen.toLevelSelection();
        Engine.RunFrame();
        Assert.Equal(2, GameConstants.activeCar);
        Assert.Equal("LevelSelection", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void A_watched_admob_video_skips_the_level_and_each_start_asks_for_the_next_video()
    {
        var gpm = Play(3);
        // After 55 frames the AdMob video is ready. Watching it skips level 3 on the next frame,
        // unlocking and activating level 4.
        Run(1.1f);
        gpm.showAdmobRewardedVideo();
        Engine.RunFrame();
        Assert.Equal("LevelSelection", SceneManager.GetActiveScene().name);
        Assert.Equal(4, GameConstants.activeLevel);
        Assert.Equal(4, PlayerPrefs.GetInt(GameConstants.unlockedLevels));
        Assert.Contains("design RewardedVideo:AdMobSkipLevel:4", Output.ToString());
        Assert.False(RewardBasedVideoAd.Instance.IsLoaded());
        Play(4);
        Run(1.1f);
        Assert.True(RewardBasedVideoAd.Instance.IsLoaded());
    }

    [Fact]
    public void Without_an_admob_video_a_finished_unity_ad_skips_the_level_and_an_unready_one_says_so()
    {
        var gpm = Play(3);
        // Only three frames have passed, so the call falls back to the Unity ad, which completes
        // and skips the level at once. That skip is logged under its own event id.
        Engine.RunFrame();
        gpm.showAdmobRewardedVideo();
        Assert.Equal(4, GameConstants.activeLevel);
        Assert.Contains("design GamePlay:RewardedVideo:3", Output.ToString());
        gpm.ShowRewardedAd();
        Assert.Equal("No Reward At the Moment", gpm.rewardText.text);
        Engine.RunFrame();
        Assert.Equal("LevelSelection", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void The_privacy_panel_shows_after_three_level_ends_until_accepted()
    {
        var gpm = Play(1);
        // A loss and a win both count as level ends: two ends leave the panel hidden, and the
        // third shows it and resets privacyCount to 0.
        gpm.GameOver();
        gpm.LevelComplete();
        Assert.False(Privacy().privacyPanel.activeSelf);
        gpm.GameOver();
        var policy = Privacy();
        Assert.True(policy.privacyPanel.activeSelf);
        Assert.Equal(0, GameConstants.privacyCount);
        // Declining only hides the panel and saves nothing. Accepting saves privacy as 1, after
        // which three more level ends no longer show it.
        policy.declinePolicy();
        Assert.False(policy.privacyPanel.activeSelf);
        Assert.Equal(0, PlayerPrefs.GetInt(GameConstants.privacy));
        policy.visitWebsite();
        Assert.Contains("OpenURL: https://example.com/privacy", Output.ToString());
        policy.acceptPolicy();
        Assert.Equal(1, PlayerPrefs.GetInt(GameConstants.privacy));
        for (var end = 1; end <= 3; end++)
        {
            gpm.GameOver();
        }

        Assert.False(Privacy().privacyPanel.activeSelf);
    }

    [Fact]
    public void The_first_music_survives_scene_loads_and_a_level_turns_it_down()
    {
        // The first music object, made with the main menu, must be the only BgSoundController left
        // after the menu loads again, and it must carry into the game scene.
        var music = GameObject.FindGameObjectWithTag("music");
        Screens.MainMenu();
        Engine.RunFrame();
        Assert.Same(music, Assert.Single(Object.FindObjectsOfType<BgSoundController>()).gameObject);
        SceneManager.LoadScene("GamePlay");
        Engine.RunFrame();
        Assert.Same(music, GameObject.FindGameObjectWithTag("music"));
        Play(1);
        Assert.Equal(0.3f, music.GetComponent<AudioSource>().volume);
    }

    [Fact]
    public void Analytics_puts_values_in_event_ids_and_minutes_played_in_their_bucket()
    {
        Analytics.LogEvent("Shop", "Buy", 2);
        Assert.Contains("GameAnalytics: design Shop:Buy:2", Output.ToString());
        Engine.Reset();
        var gpm = Screens.Make("GamePlayManager").AddComponent<GamePlayManager>();
        // Quitting before any time has passed logs no minutes bucket. After RunFrame(250) the
        // bucket logged on quit is GreaterThanFour, and after 60 more logGameTime logs
        // GreaterThanFive.
        Engine.Quit();
        Assert.DoesNotContain("MinutesPlayed", Output.ToString());
        gpm.gameObject.SetActive(false);
        Engine.RunFrame(250);
        gpm.gameObject.SetActive(true);
        Engine.Quit();
        Assert.Contains("design GamePlay:MinutesPlayed:GreaterThanFour:", Output.ToString());
        gpm.gameObject.SetActive(false);
        Engine.RunFrame(60);
        gpm.logGameTime();
        Assert.Contains("design GamePlay:MinutesPlayed:GreaterThanFive:", Output.ToString());
    }

    [Fact]
    public void Constant_fire_burns_with_its_sound_until_stopped()
    {
        var fire = Screens.Make("Fire").AddComponent<FireConstantBaseScript>();
        var sound = fire.AudioSource = fire.gameObject.AddComponent<AudioSource>();
        fire.StartTime = fire.StopTime = 1;
        // With StartTime and StopTime of 1, the sound starts at volume 0 on the first frame and
        // reaches full volume within 55 frames.
        Engine.RunFrame();
        Assert.True(sound.isPlaying);
        Assert.Equal(0, sound.volume);
        Run(1.1f);
        Assert.Equal(1, sound.volume);
        Engine.RunFrame(100000);
        Assert.NotNull(Object.FindObjectOfType<FireConstantBaseScript>());
        // Stop fades the sound over StopTime: it is near half volume 25 frames in, then silent,
        // with the fire gone, within 55.
        fire.Stop();
        Run(0.5f);
        Assert.True(sound.isPlaying);
        Assert.InRange(sound.volume, 0.4f, 0.6f);
        Run(0.6f);
        Assert.False(sound.isPlaying);
        Assert.Null(Object.FindObjectOfType<FireConstantBaseScript>());
    }
}
