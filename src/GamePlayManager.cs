/*
 * Runs one gameplay scene. It activates one of three heroes, times their special attacks with
 * Invoke calls, copies the hero's health onto a slider, and checks counters in GameConstants each
 * frame to decide when a level fails or completes. Most shared state is static in GameConstants
 * (activeLevel, activeCharacter, activeMode, kill and car counters, isRocket, isHadu): other
 * scripts raise it and this class reads it. LevelManager calls loadActivePlayer, which must set
 * player before Update reads it. LevelComplete advances activeLevel and saves progress to
 * PlayerPrefs, and the pause, fail, complete, rate and unlock panels are switched from here.
 */
using System;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Random=UnityEngine.Random;

public class GamePlayManager : MonoBehaviour
{
    public GameObject player;
    /// <summary>
    /// Entries 0, 1 and 2 belong to activeCharacter 1, 2 and 3; any other value falls back to entry
    /// 0. allFlameThrowFires and allHaduKinPOS use the same indexing.
    /// </summary>
    public GameObject[] mainPlayers;
    public GameObject mainCam;
    /// <summary>
    /// Needs at least three entries, since LevelManager hides indices 0 to 2 in mode 2 and in level
    /// 4.
    /// </summary>
    public GameObject[] arrow;
    public GameObject mainCanvas;
    public GameObject pausePanel;
    public GameObject levelFailPanel;
    public GameObject levelCompletePanel;
    public GameObject confirmPanel;
    public GameObject rateUsPanel;
    public GameObject unlockPanel;
    public GameObject nextBtn;
    public GameObject miniMap;
    public LevelManager lm;
    public DialogScript dialogScript;
    public Text rewardText;
    /// <summary>
    /// Replaced by loadActivePlayer with the chosen hero's entry from allFlameThrowFires, then
    /// switched on and off by showFlames and hideFlames.
    /// </summary>
    public GameObject flameThrowFire;
    public GameObject[] allFlameThrowFires;
    public GameObject haduKin;
    public GameObject haduKinPOS;
    public GameObject[] allHaduKinPOS;
    public Slider healthBar;
    public AudioSource fireBallExp;
    public GameObject haduKinBtn;
    public GameObject fireFromAboveBtn;
    public GameObject meteoritesBtn;
    public GameObject loadingBarForBtn;

    public GameObject[] objectivePoints;
    public GameObject tutorial;
    public GameObject modeTutorial;

    private RewardedVideo rewardedVideo;

    private bool sirenCheck;

    /// <summary>
    /// Set once a fail or completion is scheduled, so Update invokes GameOver or LevelComplete at
    /// most once per scene load. Nothing here clears it; only a scene reload gives a fresh
    /// instance.
    /// </summary>
    private bool oneTimeCheck;
    /// <summary>
    /// Keeps the mid-level dialog and enemy wave to one showing, because the kill count stays at
    /// its trigger value for many frames.
    /// </summary>
    private bool twoTimeCheck;
    /// <summary>
    /// Once set, Update skips every level-completion check below.
    /// </summary>
    private bool completeCheck;

    /// <summary>
    /// Stops the cooldown fill from growing once it is full. restoreRocket clears it.
    /// </summary>
    private bool radialBarCheck;

    // Use this for initialization
    private void Start()
    {
        // These are static fields, so they keep their values across SceneManager.LoadScene. Each
        // load of this scene must reset them, or a restart would begin already failed or with old
        // counts.
        GameConstants.isLevelComplete = false;
        GameConstants.isLevelFail = false;
        GameConstants.firstObjectiveCleared = false;
        GameConstants.secondObjectiveCleared = false;
        GameConstants.enemyDeadCount = 0;
        GameConstants.carDestructionCount = 0;
        // hideTutorial stores 1 under this key, so the tutorial stays hidden on later loads.
        if (PlayerPrefs.GetInt(GameConstants.tutorial) == 1)
        {
            tutorial.SetActive(false);
        }

        if (GameConstants.activeLevel == 15)
        {
            nextBtn.SetActive(false);
        }

        rewardedVideo = FindObjectOfType<RewardedVideo>();
        // Invoke looks the method up by its string name, so renaming RequestRewardedVideo would
        // silently stop this call. The same holds for every Invoke in this class.
        Invoke("RequestRewardedVideo", 1f);
        Advertisement.Initialize(GameConstants.UnityAndroidAdID);

        Analytics.LogScreen("GamePlay");
        Analytics.LogLevelStart(GameConstants.activeLevel);
    }

    public void hideTutorial()
    {
        PlayerPrefs.SetInt(GameConstants.tutorial, 1);
        PlayerPrefs.Save();
        tutorial.SetActive(false);
    }

    public void hideModeTutorial()
    {
        modeTutorial.SetActive(false);
    }

    /// <summary>
    /// Activates only the chosen hero and leaves the others as the scene has them. Cases 1, 2 and 3
    /// each reveal that hero's attack button (haduKinBtn, fireFromAboveBtn, meteoritesBtn); the
    /// default case reveals none and does not point the minimap at the hero.
    /// </summary>
    public void loadActivePlayer()
    {
        switch (GameConstants.activeCharacter)
        {
            case 1:
                mainPlayers[0].SetActive(true);
                player = mainPlayers[0];
                flameThrowFire = allFlameThrowFires[0];
                haduKinPOS = allHaduKinPOS[0];
                haduKinBtn.SetActive(true);
                if (GameConstants.activeMode == 2)
                {
                    miniMap.GetComponent<KGFMapSystem>().SetTarget(mainPlayers[0]);
                }

                break;
            case 2:
                mainPlayers[1].SetActive(true);
                player = mainPlayers[1];
                flameThrowFire = allFlameThrowFires[1];
                haduKinPOS = allHaduKinPOS[1];
                fireFromAboveBtn.SetActive(true);
                if (GameConstants.activeMode == 2)
                {
                    miniMap.GetComponent<KGFMapSystem>().SetTarget(mainPlayers[1]);
                }

                break;
            case 3:
                mainPlayers[2].SetActive(true);
                player = mainPlayers[2];
                flameThrowFire = allFlameThrowFires[2];
                haduKinPOS = allHaduKinPOS[2];
                meteoritesBtn.SetActive(true);
                if (GameConstants.activeMode == 2)
                {
                    miniMap.GetComponent<KGFMapSystem>().SetTarget(mainPlayers[2]);
                }

                break;
            default:
                mainPlayers[0].SetActive(true);
                player = mainPlayers[0];
                flameThrowFire = allFlameThrowFires[0];
                haduKinPOS = allHaduKinPOS[0];
                break;
        }
    }

    public void loadNextObjective()
    {
        // Random.Range with int bounds excludes the upper bound, so this picks indices 0 to 13.
        // objectivePoints needs at least 14 entries. A point that is already active, such as the
        // one calling this, is passed over and another is picked.
        var point = objectivePoints[Random.Range(0, 14)];
        // The caller must leave at least one of the first 14 points inactive, because this loop
        // only ends when it draws an inactive one.
        while (point.activeSelf)
        {
            point = objectivePoints[Random.Range(0, 14)];
        }

        point.SetActive(true);
    }

    public void stop()
    {
        // Freezes that enemy's animation by setting its Animator speed to 0. Nothing in this class
        // sets it back.
        lm.level1Enemy.GetComponent<Animator>().speed = 0;
    }

    /// <summary>
    /// Reached through Invoke 0.7 s after a press in toggleHadukin. Spawns the projectile at
    /// haduKinPOS, which loadActivePlayer chose, then calls toggleHadukin(false) to reset the
    /// animator and clear isHadu so the next press can fire.
    /// </summary>
    public void showHaduKin()
    {
        switch (GameConstants.activeCharacter)
        {
            case 1:
                Instantiate(haduKin, haduKinPOS.transform.position, haduKinPOS.transform.rotation);
                break;
            case 2:

                break;
            case 3:

                break;
            default:
                Instantiate(haduKin, haduKinPOS.transform.position, haduKinPOS.transform.rotation);
                break;
        }
        toggleHadukin(false);
    }

    public void hideFlames()
    {
        flameThrowFire.SetActive(false);
    }

    public void showFlames()
    {
        flameThrowFire.SetActive(true);
    }

    public void toggleFlameThrower(bool val)
    {
        // On a press, the throw animation starts at once and the flames appear 0.5 s later. On a
        // release, the flames go off now and again 0.5 s later. The delayed hide covers a quick
        // tap: press at t=0 and release at t=0.2, showFlames turns the flames on at 0.5 and
        // hideFlames turns them off at 0.7.
        if (val)
        {
            player.GetComponent<Animator>().SetBool("throw", true);
            Invoke("showFlames", 0.5f);
            GameConstants.isThrowing = true;
        }
        else
        {
            player.GetComponent<Animator>().SetBool("throw", false);
            flameThrowFire.SetActive(false);
            Invoke("hideFlames", 0.5f);
            flameThrowFire.GetComponent<AudioSource>().Stop();
            GameConstants.isThrowing = false;
        }
    }

    public void restoreRocket()
    {
        // Called by Update once the cooldown bar fills, so the next use of the attack starts a
        // fresh cooldown.
        GameConstants.isRocket = false;
        radialBarCheck = false;
    }

    /// <summary>
    /// A press is ignored while isHadu is set, so a second shot cannot be queued during the 0.7 s
    /// wind-up. Only a release (val false) clears the flag. Characters 2 and 3 do nothing here.
    /// </summary>
    public void toggleHadukin(bool val)
    {
        switch (GameConstants.activeCharacter)
        {
            case 1:
                if (val && !GameConstants.isHadu)
                {
                    player.GetComponent<Animator>().SetBool("hadu", true);
                    Invoke("showHaduKin", 0.7f);
                    GameConstants.isHadu = true;
                }
                else if (!val)
                {
                    player.GetComponent<Animator>().SetBool("hadu", false);
                    GameConstants.isHadu = false;
                }

                break;
            case 2:

                break;
            case 3:

                break;
            default:
                if (val && !GameConstants.isHadu)
                {
                    player.GetComponent<Animator>().SetBool("hadu", true);
                    Invoke("showHaduKin", 0.7f);
                    GameConstants.isHadu = true;
                }
                else if (!val)
                {
                    player.GetComponent<Animator>().SetBool("hadu", false);
                    GameConstants.isHadu = false;
                }

                break;
        }
    }

    private void RequestRewardedVideo()
    {
        rewardedVideo.RequestRewardBasedVideo();
    }

    public void showAdmobRewardedVideo()
    {
        rewardedVideo.showAdmobRewardedVideo();
    }


    private void Awake()
    {
        // Expects an object tagged "music" to exist when this scene loads. Its volume is lowered
        // to 0.3 during gameplay.
        var mu = GameObject.FindGameObjectWithTag("music");
        mu.GetComponent<AudioSource>().volume = 0.3f;
    }

    private void OnApplicationQuit()
    {
        logGameTime();
        PlayerPrefs.Save();
    }

    public void logGameTime()
    {
        // Time.time counts seconds since the application started, not since this level began, so t
        // is total minutes played. Only the highest bucket is logged: 250 s gives t of about 4.17
        // and logs GreaterThanFour. At t of exactly 0 nothing is sent.
        var t = Time.time / 60;
        if (t > 5f)
        {
            Analytics.LogEvent("GamePlay", "MinutesPlayed:GreaterThanFive", t);
        }
        else if (t > 4f)
        {
            Analytics.LogEvent("GamePlay", "MinutesPlayed:GreaterThanFour", t);
        }
        else if (t > 3f)
        {
            Analytics.LogEvent("GamePlay", "MinutesPlayed:GreaterThanThree", t);
        }
        else if (t > 2f)
        {
            Analytics.LogEvent("GamePlay", "MinutesPlayed:GreaterThanTwo", t);
        }
        else if (t > 1f)
        {
            Analytics.LogEvent("GamePlay", "MinutesPlayed:GreaterThanOne", t);
        }
        else if (t > 0f)
        {
            Analytics.LogEvent("GamePlay", "MinutesPlayed:GreaterThanZero", t);
        }
    }

    // Update is called once per frame
    private void Update()
    {
        // Reads the hero controller's currentHealth every frame. A value at or below zero sets
        // isLevelFail, which the fail check below turns into GameOver.
        healthBar.value = player.gameObject.GetComponent<Invector.CharacterController.vThirdPersonController>()
            .currentHealth;
        if (healthBar.value <= 0)
        {
            GameConstants.isLevelFail = true;
        }

        if (Input.GetKeyUp(KeyCode.Escape))
        {
            pauseGame();
        }

        // While isRocket is set, the radial bar grows by 0.1 per frame from its reset value of
        // 0.1. It is full after about nine frames, give or take float rounding, so the cooldown
        // depends on frame rate. Once full, the button of hero 2 or 3 becomes interactable, the
        // bar hides and the fill resets for next time.
        if (GameConstants.isRocket)
        {
            if (!radialBarCheck)
            {
                loadingBarForBtn.gameObject.GetComponent<Image>().fillAmount += 0.1f;
            }

            if (loadingBarForBtn.gameObject.GetComponent<Image>().fillAmount >= 1)
            {
                radialBarCheck = true;
                if (GameConstants.activeCharacter == 2)
                {
                    fireFromAboveBtn.GetComponent<Button>().interactable = true;
                }
                else if (GameConstants.activeCharacter == 3)
                {
                    meteoritesBtn.GetComponent<Button>().interactable = true;
                }

                loadingBarForBtn.SetActive(false);
                restoreRocket();
                loadingBarForBtn.gameObject.GetComponent<Image>().fillAmount = 0.1f;
            }
        }

        if (GameConstants.isLevelFail && !oneTimeCheck)
        {
            // GameOver follows 1 s later. oneTimeCheck now also blocks every completion check
            // below.
            Invoke("GameOver", 1f);
            oneTimeCheck = true;
        }

        // Each mode-1 level has a target for enemyDeadCount, or for carDestructionCount in levels
        // 4 and 7. Levels 2, 3, 6, 8 and 9 have two phases: at the first count a dialog shows and
        // an extra enemy group from lm is activated, and at the second count the level completes.
        // For example, in level 2 two kills release level2Enemy and a third schedules
        // LevelComplete after 1.5 s.
        if (!completeCheck)
        {
            if (GameConstants.activeLevel == 1 && GameConstants.activeMode == 1
                                               && GameConstants.enemyDeadCount == 2 && !oneTimeCheck)
            {
                Invoke("LevelComplete", 1f);
                completeCheck = true;
                oneTimeCheck = true;
            }

            if (GameConstants.activeLevel == 2 && GameConstants.activeMode == 1)
            {
                if (GameConstants.enemyDeadCount == 2)
                {
                    if (!twoTimeCheck)
                    {
                        dialogScript.showDialog("现在阻止屋顶上的寒冰怪兽");
                        lm.level2Enemy.SetActive(true);
                        twoTimeCheck = true;
                    }
                }
                else if (GameConstants.enemyDeadCount == 3 && !oneTimeCheck)
                {
                    Invoke("LevelComplete", 1.5f);
                    completeCheck = true;
                    oneTimeCheck = true;
                }
            }

            if (GameConstants.activeLevel == 3 && GameConstants.activeMode == 1)
            {
                if (GameConstants.enemyDeadCount == 2)
                {
                    if (!twoTimeCheck)
                    {
                        dialogScript.showDialog("现在去屋顶阻止剩下的机器人");
                        lm.level3Enemy.SetActive(true);
                        twoTimeCheck = true;
                    }
                }
                else if (GameConstants.enemyDeadCount == 4 && !oneTimeCheck)
                {
                    Invoke("LevelComplete", 1f);
                    completeCheck = true;
                    oneTimeCheck = true;
                }
            }

            if (GameConstants.activeLevel == 4 && GameConstants.activeMode == 1
                                               && GameConstants.carDestructionCount == 3 && !oneTimeCheck)
            {
                Invoke("LevelComplete", 1f);
                completeCheck = true;
                oneTimeCheck = true;
            }

            if (GameConstants.activeLevel == 5 && GameConstants.activeMode == 1
                                               && GameConstants.enemyDeadCount == 2 && !oneTimeCheck)
            {
                Invoke("LevelComplete", 1f);
                completeCheck = true;
                oneTimeCheck = true;
            }

            if (GameConstants.activeLevel == 6 && GameConstants.activeMode == 1)
            {
                if (GameConstants.enemyDeadCount == 3)
                {
                    if (!twoTimeCheck)
                    {
                        dialogScript.showDialog("现在去阻止剩下的机器人和寒冰怪兽");
                        lm.level6Enemy.SetActive(true);
                        twoTimeCheck = true;
                    }
                }
                else if (GameConstants.enemyDeadCount == 6 && !oneTimeCheck)
                {
                    Invoke("LevelComplete", 1f);
                    completeCheck = true;
                    oneTimeCheck = true;
                }
            }

            if (GameConstants.activeLevel == 7 && GameConstants.activeMode == 1
                                               && GameConstants.carDestructionCount == 2 && !oneTimeCheck)
            {
                Invoke("LevelComplete", 1f);
                completeCheck = true;
                oneTimeCheck = true;
            }

            if (GameConstants.activeLevel == 8 && GameConstants.activeMode == 1)
            {
                if (GameConstants.enemyDeadCount == 2)
                {
                    if (!twoTimeCheck)
                    {
                        dialogScript.showDialog("现在去阻止剩下的寒冰怪兽");
                        lm.level8Enemy.SetActive(true);
                        twoTimeCheck = true;
                    }
                }
                else if (GameConstants.enemyDeadCount == 4 && !oneTimeCheck)
                {
                    Invoke("LevelComplete", 1f);
                    completeCheck = true;
                    oneTimeCheck = true;
                }
            }

            if (GameConstants.activeLevel == 9 && GameConstants.activeMode == 1)
            {
                if (GameConstants.enemyDeadCount == 3)
                {
                    if (!twoTimeCheck)
                    {
                        dialogScript.showDialog("现在去屋顶阻止剩下的帮派成员!");
                        lm.level9Enemy.SetActive(true);
                        twoTimeCheck = true;
                    }
                }
                else if (GameConstants.enemyDeadCount == 5 && !oneTimeCheck)
                {
                    Invoke("LevelComplete", 1f);
                    oneTimeCheck = true;
                }
            }

            if (GameConstants.activeLevel == 10 && GameConstants.activeMode == 1
                                                && GameConstants.enemyDeadCount == 2 && !oneTimeCheck)
            {
                Invoke("LevelComplete", 1f);
                oneTimeCheck = true;
            }

            if (GameConstants.activeLevel == 11 && GameConstants.activeMode == 1
                                                && GameConstants.enemyDeadCount == 6 && !oneTimeCheck)
            {
                Invoke("LevelComplete", 1f);
                oneTimeCheck = true;
            }

            if (GameConstants.activeLevel == 12 && GameConstants.activeMode == 1
                                                && GameConstants.enemyDeadCount == 2 && !oneTimeCheck)
            {
                Invoke("LevelComplete", 1f);
                oneTimeCheck = true;
            }

            if (GameConstants.activeLevel == 13 && GameConstants.activeMode == 1
                                                && GameConstants.enemyDeadCount == 4 && !oneTimeCheck)
            {
                Invoke("LevelComplete", 1f);
                oneTimeCheck = true;
            }

            if (GameConstants.activeLevel == 14 && GameConstants.activeMode == 1
                                                && GameConstants.enemyDeadCount == 3 && !oneTimeCheck)
            {
                Invoke("LevelComplete", 1f);
                oneTimeCheck = true;
            }

            if (GameConstants.activeLevel == 15 && GameConstants.activeMode == 1
                                                && GameConstants.enemyDeadCount == 6 && !oneTimeCheck)
            {
                Invoke("LevelComplete", 1f);
                oneTimeCheck = true;
            }
        }
    }

    public void ShowRewardedAd()
    {
        // Uses the Unity Ads placement "rewardedVideo". A finished ad advances activeLevel through
        // nextLevel and leaves for level selection, so watching it moves the player past the
        // current level. A skipped or failed ad only updates rewardText.
        if (Advertisement.IsReady("rewardedVideo"))
        {
            var options = new ShowOptions {resultCallback = HandleShowResult};

            Advertisement.Show("rewardedVideo", options);
        }
        else
        {
            rewardText.text = "No Reward At the Moment";
        }
    }

    private void HandleShowResult(ShowResult result)
    {
        switch (result)
        {
            case ShowResult.Finished:
                Debug.Log("The ad was successfully shown.");
                Analytics.LogEvent("GamePlay", "RewardedVideo", GameConstants.activeLevel);
                nextLevel();
                gotoLevelSelection();
                break;
            case ShowResult.Skipped:
                Debug.Log("The ad was skipped before reaching the end.");
                rewardText.text = "No Reward At the Moment Or No Internet!";
                break;
            case ShowResult.Failed:
                Debug.LogError("The ad failed to be shown.");
                rewardText.text = "No Reward At the Moment Or No Internet!";
                break;
        }
    }

    public void pauseGame()
    {
        GameConstants.pauseCheck = true;
        // A timeScale of 0 also halts every pending Invoke in the scene, since Invoke counts
        // scaled time. Update keeps running, which lets Escape reopen the panel.
        Time.timeScale = 0;
        pausePanel.SetActive(true);
    }

    public void resumeGame()
    {
        // pauseCheck stays set for 0.4 s of game time after the panel closes. It is read outside
        // this class.
        Invoke("clearPauseCheck", 0.4f);
        Time.timeScale = 1;
        pausePanel.SetActive(false);
    }

    public void clearPauseCheck()
    {
        GameConstants.pauseCheck = false;
    }

    public void toMainMenu()
    {
        // timeScale is global and survives LoadScene, so it is reset before every scene change.
        // Otherwise a scene left from pause would open frozen.
        Time.timeScale = 1;
        SceneManager.LoadScene("MainMenu");
    }

    public void restartGame()
    {
        Time.timeScale = 1;
        // Start clears isLevelComplete after the reload, so repeated restarts step back only once.
        if (GameConstants.isLevelComplete)
        {
            GameConstants.activeLevel--;
        }

        SceneManager.LoadScene("GamePlay");
    }

    public void toMainMenuWithAd()
    {
        TsAdsManager.ShowAdmobInterstitial();
        // Shows the current interstitial, then asks for the next one right away so it can be ready
        // for a later call.
        TsAdsManager.InitializeAdmobInterstitial();
        Time.timeScale = 1;
        SceneManager.LoadScene("MainMenu");
    }

    public void restartGameWithAd()
    {
        Time.timeScale = 1;
        TsAdsManager.ShowAdmobInterstitial();
        TsAdsManager.InitializeAdmobInterstitial();
        SceneManager.LoadScene("GamePlay");
    }

    public void nextLevel()
    {
        // Finishing level 6 or 12 for the first time unlocks car1 or car2 and shows the unlock
        // panel. The stored flag keeps the panel from showing again on later runs.
        if (GameConstants.activeLevel == 6 && PlayerPrefs.GetInt(GameConstants.car1) != 1)
        {
            toggleUnlockPanel(true);
            PlayerPrefs.SetInt(GameConstants.car1, 1);
            PlayerPrefs.Save();
        }

        if (GameConstants.activeLevel == 12 && PlayerPrefs.GetInt(GameConstants.car2) != 1)
        {
            toggleUnlockPanel(true);
            PlayerPrefs.SetInt(GameConstants.car2, 1);
            PlayerPrefs.Save();
        }

        // Progress is saved only when the finished level is at or beyond the stored value, so
        // replaying an earlier level never lowers it. With 5 stored, finishing level 5 saves 6,
        // while finishing level 3 only moves activeLevel to 4.
        if (GameConstants.activeLevel >= PlayerPrefs.GetInt(GameConstants.unlockedLevels, 0))
        {
            GameConstants.activeLevel += 1;
            Debug.Log("temp: " + GameConstants.activeLevel);
            PlayerPrefs.SetInt(GameConstants.unlockedLevels, GameConstants.activeLevel);
            PlayerPrefs.Save();
        }
        else
        {
            GameConstants.activeLevel += 1;
        }
    }

    public void toggleUnlockPanel(bool val)
    {
        if (val)
        {
            unlockPanel.SetActive(true);
        }
        else
        {
            unlockPanel.SetActive(false);
        }
    }

    public void gotoLevelSelection()
    {
        SceneManager.LoadScene("LevelSelection");
    }

    /// <summary>
    /// rateUsCount counts completions across scenes. Starting from 0, the first three calls only
    /// count up; the fourth resets the count and shows the panel if RateUs has not been pressed.
    /// </summary>
    public void toggleRatePanel(bool val)
    {
        if (val)
        {
            if (GameConstants.rateUsCount == 3)
            {
                if (PlayerPrefs.GetInt(GameConstants.rateUs) != 1)
                {
                    rateUsPanel.SetActive(true);
                }

                GameConstants.rateUsCount = 0;
            }
            else
            {
                GameConstants.rateUsCount++;
            }
        }
        else
        {
            rateUsPanel.SetActive(false);
        }
    }

    public void toggleConfirmPanel(bool val)
    {
        // Swaps between the fail panel and the confirmation panel, so exactly one of the two is
        // visible after each call.
        if (val)
        {
            levelFailPanel.SetActive(false);
            confirmPanel.SetActive(true);
        }
        else
        {
            confirmPanel.SetActive(false);
            levelFailPanel.SetActive(true);
        }
    }

    /// <summary>
    /// Reached through Invoke from Update, one second after failure. privacyCount is raised here
    /// and in LevelComplete, once per ended attempt, and is read outside this class.
    /// </summary>
    public void GameOver()
    {
        TsAdsManager.ShowUnityAd();
        GameConstants.privacyCount++;
        Analytics.LogLevelFail(GameConstants.activeLevel);
        levelFailPanel.SetActive(true);
        Debug.Log("Game Over");
    }

    /// <summary>
    /// nextLevel runs here, so activeLevel already points past the finished level afterwards. That
    /// is why restartGame steps back. The analytics call runs before nextLevel, so it logs the
    /// level actually finished.
    /// </summary>
    public void LevelComplete()
    {
        TsAdsManager.ShowChartboost();
        GameConstants.privacyCount++;
        Analytics.LogLevelComplete(GameConstants.activeLevel);
        levelCompletePanel.SetActive(true);
        nextLevel();
        toggleRatePanel(true);
        GameConstants.isLevelComplete = true;
        Debug.Log("Level Complete");
    }

    public void RateUs()
    {
        Application.OpenURL(GameConstants.rateUsLink);
        // The stored flag makes toggleRatePanel skip the panel from now on.
        PlayerPrefs.SetInt(GameConstants.rateUs, 1);
        PlayerPrefs.Save();
        toggleRatePanel(false);
    }

    public void fadeIn(float time)
    {
        // Fades the camera to opaque over time seconds. fadeOut is scheduled 2 s after the call
        // and clears the fade over 1.5 s, so with time 1.5 the screen stays fully covered for
        // about 0.5 s.
        iTween.CameraFadeAdd();
        iTween.CameraFadeTo(iTween.Hash("amount", 1f, "time", time));
        Invoke("fadeOut", 2f);
    }

    public void fadeOut()
    {
        iTween.CameraFadeAdd();
        iTween.CameraFadeTo(iTween.Hash("amount", 0f, "time", 1.5));
    }
}
