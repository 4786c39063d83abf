/*
 * Drives the character-select screen: it cycles through three characters, shows each one's lock
 * state from saved flags, and unlocks characters, levels and ad removal through a rewarded ad or a
 * purchase result. nextCar and prevCar move currentCharacter around a 1–3 loop and set which
 * model, power image, lock image and select or unlock button are visible. The saved integer flags
 * car1 and car2 gate characters 2 and 3, and Start reads them with removeAds and unlockedLevels to
 * grey out store buttons already bought. HandleShowResult and onSuccess write those same flags,
 * save them, and reset the panels. The chosen character is handed to the next scene through
 * GameConstants.activeCharacter.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using Sdkbox;
using UnityEngine.Advertisements;

public class CharacterSelection : MonoBehaviour
{
    public AudioSource btnSound;
    public GameObject loading;
    /// <summary>
    /// Model objects for characters 1 to 3 sit at indexes 0 to 2, so the array needs at least three
    /// entries.
    /// </summary>
    public GameObject[] characters;
    public GameObject lockImg;
    public GameObject dialog;
    public Text dialogTxt;
    public GameObject selectBtn;
    public GameObject unlockBtn;
    public GameObject confirmationPanel;
    public GameObject completionPanel;
    public GameObject storePanel;
    /// <summary>
    /// Power images follow the same index order as characters, one per character.
    /// </summary>
    public GameObject[] powersImg;
    /// <summary>
    /// Holds the 1-based character number. Start calls nextCar once, so a value of 0 here first
    /// shows character 1.
    /// </summary>
    public int currentCharacter;
    public Button removeAdsStoreBtn;
    public Button unlockCharactersBtn;
    public Button unlockLevelsBtn;
    public Button unlockAllBtn;
    // Use this for initialization
    void Start()
    {
        // Called before the purchase checks so one character and its buttons are visible as soon
        // as the scene opens. It also plays btnSound.
        nextCar();
        // PlayerPrefs.GetInt returns 0 for a key that was never set, so each flag counts as owned
        // only when it was stored as exactly 1.
        if (PlayerPrefs.GetInt(GameConstants.removeAds) == 1)
        {
            removeAdsStoreBtn.interactable = false;
        }
        if (PlayerPrefs.GetInt(GameConstants.car1) == 1 && PlayerPrefs.GetInt(GameConstants.car2) == 1)
        {
            unlockCharactersBtn.interactable = false;
        }
        // 15 or more unlocked levels counts as owning the level unlock, and the level purchases
        // store 60.
        if (PlayerPrefs.GetInt(GameConstants.unlockedLevels) >= 15)
        {
            unlockLevelsBtn.interactable = false;
        }
        // Only when every purchase is owned is the combined unlock-all button disabled as well.
        if (PlayerPrefs.GetInt(GameConstants.car1) == 1 && PlayerPrefs.GetInt(GameConstants.car2) == 1 && PlayerPrefs.GetInt(GameConstants.removeAds) == 1 && PlayerPrefs.GetInt(GameConstants.unlockedLevels) >= 15)
        {
            unlockCharactersBtn.interactable = false;
            unlockLevelsBtn.interactable = false;
            removeAdsStoreBtn.interactable = false;
            unlockAllBtn.interactable = false;
        }

        // Unity Ads is started with the Android game ID whatever the platform, and ShowRewardedAd
        // depends on it for the ready check.
        Advertisement.Initialize(GameConstants.UnityAndroidAdID);
    }

    public void ShowRewardedAd()
    {
        btnSound.Play();
        // The placement name must match the rewarded placement set up for this game ID, or IsReady
        // stays false and the message below shows.
        if (Advertisement.IsReady("rewardedVideo"))
        {
            // Show returns at once, and the outcome arrives later through HandleShowResult.
            var options = new ShowOptions { resultCallback = HandleShowResult };
            Advertisement.Show("rewardedVideo", options);
        }
        else
        {
            dialogTxt.text = "No Reward At the Moment Or No Internet Available!";
        }
    }

    /// <summary>
    /// Sets the same car1 flag and UI state that a finished rewarded ad sets, without showing an
    /// ad.
    /// </summary>
    public void test()
    {
        PlayerPrefs.SetInt(GameConstants.car1, 1);
        PlayerPrefs.Save();
        lockImg.SetActive(false);
        confirmationPanel.SetActive(false);
        unlockBtn.SetActive(false);
        selectBtn.SetActive(true);
    }
    void HandleShowResult(ShowResult result)
    {
        switch (result)
        {
            // Only a fully watched ad gives the reward, and it always unlocks character 2 (the
            // car1 flag), whatever currentCharacter is.
            case ShowResult.Finished:
                Debug.Log("The ad was successfully shown.");
                Analytics.LogEvent("GamePlay", "RewardedVideo:UnlockCharacter", GameConstants.activeLevel);
                PlayerPrefs.SetInt(GameConstants.car1, 1);
                PlayerPrefs.Save();
                lockImg.SetActive(false);
                confirmationPanel.SetActive(false);
                unlockBtn.SetActive(false);
                selectBtn.SetActive(true);

                break;
            // A skipped or failed ad grants nothing and only replaces the dialog text.
            case ShowResult.Skipped:
                Debug.Log("The ad was skipped before reaching the end.");
                dialogTxt.text = "No Reward At the Moment Or No Internet Available!";
                break;
            case ShowResult.Failed:
                Debug.LogError("The ad failed to be shown.");
                dialogTxt.text = "No Reward At the Moment Or No Internet Available!";
                break;
        }
    }

    public void unlockCharacter()
    {
        // Character 2 opens the confirmation panel and character 3 the completion panel. Character
        // 1 is never locked, so it has no case.
        switch (currentCharacter)
        {
            case 2: toggleConfirmationPanel(true);
                break;
            case 3: toggleCompletionPanel(true);
                break;
        }
    }
    public void toggleConfirmationPanel(bool val)
    {
        if (val == true)
        {
            // The lock image is hidden while a panel is open so the two do not overlap, and
            // closing the panel brings it back.
            lockImg.SetActive(false);
            confirmationPanel.SetActive(true);
        }
        else
        {
            lockImg.SetActive(true);
            confirmationPanel.SetActive(false);
        }
    }
    public void toggleCompletionPanel(bool val)
    {
        if (val == true)
        {
            lockImg.SetActive(false);
            completionPanel.SetActive(true);
        }
        else
        {
            lockImg.SetActive(true);
            completionPanel.SetActive(false);
        }
    }
    public void toggleStorePanel(bool val)
    {
        if (val == true)
        {
            lockImg.SetActive(false);
            storePanel.SetActive(true);
        }
        else
        {
            // The lock comes back only over a hero still locked, the one whose unlock button shows.
            lockImg.SetActive(unlockBtn.activeSelf);
            storePanel.SetActive(false);
        }
    }
    public void toLevelSelection()
    {
        // The static field keeps its value when the scene changes, which is how the next scene
        // learns the chosen character.
        GameConstants.activeCharacter = this.currentCharacter;
        btnSound.Play();
        Application.LoadLevel("LevelSelection");
    }
    public void toMainMenu()
    {
        btnSound.Play();
        Application.LoadLevel("MainMenu");
    }
    public void toModeSelection()
    {
        btnSound.Play();
        GameConstants.activeCharacter = this.currentCharacter;
        Application.LoadLevel("ModeSelection");
    }
    public void nextCar()
    {
        btnSound.Play();
        // Wraps forward: from 3 the step gives 4, which becomes 1. A start value below 0 misses
        // the wrap and reaches the default case.
        currentCharacter++;
        if (currentCharacter > 3)
        {
            currentCharacter = 1;
        }
        switch (currentCharacter)
        {
            case 1:
                Debug.Log("next 1");
                characters[0].SetActive(true);
                characters[1].SetActive(false);
                characters[2].SetActive(false);
                powersImg[0].SetActive(true);
                powersImg[1].SetActive(false);
                powersImg[2].SetActive(false);
                lockImg.SetActive(false);
                selectBtn.SetActive(true);
                unlockBtn.SetActive(false);
                break;
            case 2:
                Debug.Log("next 2");
                characters[0].SetActive(false);
                characters[1].SetActive(true);
                characters[2].SetActive(false);
                powersImg[0].SetActive(false);
                powersImg[1].SetActive(true);
                powersImg[2].SetActive(false);
                // Character 2 is unlocked by the car1 flag. When it is locked, the select button
                // is swapped for the unlock button.
                if (PlayerPrefs.GetInt(GameConstants.car1) == 1)
                {
                    lockImg.SetActive(false);
                    selectBtn.SetActive(true);
                    unlockBtn.SetActive(false);
                }
                else
                {
                    lockImg.SetActive(true);
                    selectBtn.SetActive(false);
                    unlockBtn.SetActive(true);
                }
                break;
            case 3:
                Debug.Log("next 3");
                characters[0].SetActive(false);
                characters[1].SetActive(false);
                characters[2].SetActive(true);
                powersImg[0].SetActive(false);
                powersImg[1].SetActive(false);
                powersImg[2].SetActive(true);
                // Character 3 is unlocked by the car2 flag.
                if (PlayerPrefs.GetInt(GameConstants.car2) == 1)
                {
                    lockImg.SetActive(false);
                    selectBtn.SetActive(true);
                    unlockBtn.SetActive(false);
                }
                else
                {
                    lockImg.SetActive(true);
                    selectBtn.SetActive(false);
                    unlockBtn.SetActive(true);
                }
                break;
            // Reached only for out-of-range values. It shows character 1 as unlocked but leaves
            // the power images as they were.
            default:
                Debug.Log("next def");
                characters[0].SetActive(true);
                characters[1].SetActive(false);
                characters[2].SetActive(false);
                lockImg.SetActive(false);
                selectBtn.SetActive(true);
                unlockBtn.SetActive(false);
                break;
        }

    }
    public void prevCar()
    {
        btnSound.Play();
        // Wraps backward: from 1 the step gives 0, which becomes 3. Values that end above 3 or
        // below 0 fall to the default case.
        currentCharacter--;
        if (currentCharacter == 0)
        {
            currentCharacter = 3;
        }
        switch (currentCharacter)
        {
            case 1:
                Debug.Log("prev 1");
                characters[0].SetActive(true);
                characters[1].SetActive(false);
                characters[2].SetActive(false);
                powersImg[0].SetActive(true);
                powersImg[1].SetActive(false);
                powersImg[2].SetActive(false);
                lockImg.SetActive(false);
                selectBtn.SetActive(true);
                unlockBtn.SetActive(false);
                break;
            case 2:
                Debug.Log("prev 2");
                characters[0].SetActive(false);
                characters[1].SetActive(true);
                characters[2].SetActive(false);
                powersImg[0].SetActive(false);
                powersImg[1].SetActive(true);
                powersImg[2].SetActive(false);
                if (PlayerPrefs.GetInt(GameConstants.car1) == 1)
                {
                    lockImg.SetActive(false);
                    selectBtn.SetActive(true);
                    unlockBtn.SetActive(false);
                }
                else
                {
                    lockImg.SetActive(true);
                    selectBtn.SetActive(false);
                    unlockBtn.SetActive(true);
                }
                break;
            case 3:
                Debug.Log("prev 3");
                characters[0].SetActive(false);
                characters[1].SetActive(false);
                characters[2].SetActive(true);
                powersImg[0].SetActive(false);
                powersImg[1].SetActive(false);
                powersImg[2].SetActive(true);
                if (PlayerPrefs.GetInt(GameConstants.car2) == 1)
                {
                    lockImg.SetActive(false);
                    selectBtn.SetActive(true);
                    unlockBtn.SetActive(false);
                }
                else
                {
                    lockImg.SetActive(true);
                    selectBtn.SetActive(false);
                    unlockBtn.SetActive(true);
                }
                break;
            default:
                Debug.Log("prev def");
                characters[0].SetActive(true);
                characters[1].SetActive(false);
                characters[2].SetActive(false);
                lockImg.SetActive(false);
                selectBtn.SetActive(true);
                unlockBtn.SetActive(false);
                break;
        }
    }
    public void onSuccess(Product product)
    {
        Debug.Log("onSuccess: " + product.name);
        // Each product id grants its content by setting PlayerPrefs flags and then updating the
        // buttons on this screen.
        switch (product.id)
        {
            case "android.test.purchased":
                PlayerPrefs.SetInt(GameConstants.car1, 1);
                PlayerPrefs.SetInt(GameConstants.car2, 1);
                // Closing the confirmation and completion panels turns the lock image on. The
                // store toggle then sets it from unlockBtn, so the explicit lock, unlock and
                // select changes after these calls decide what stays visible.
                toggleConfirmationPanel(false);
                toggleCompletionPanel(false);
                toggleStorePanel(false);
                unlockBtn.SetActive(false);
                selectBtn.SetActive(true);
                lockImg.SetActive(false);
                PlayerPrefs.Save();
                Analytics.LogEvent("InAppPurchase", "testPurchased", 1);
                break;
            case "tas.sss.removeads":
                PlayerPrefs.SetInt(GameConstants.removeAds, 1);
                PlayerPrefs.Save();
                // Besides setting the saved flag, this hides any Admob ad already on screen.
                TsAdsManager.HideAdmob();
                toggleConfirmationPanel(false);
                toggleCompletionPanel(false);
                toggleStorePanel(false);
                Debug.Log("removeAd Complete: ");
                removeAdsStoreBtn.interactable = false;
                Analytics.LogEvent("InAppPurchase", "removeAds", 1);
                break;
            case "tas.sss.unlockselection":

                // Unlocks both lockable characters at once, so the character now shown ends up
                // selectable whichever one it is.
                PlayerPrefs.SetInt(GameConstants.car1, 1);
                PlayerPrefs.SetInt(GameConstants.car2, 1);
                PlayerPrefs.Save();
                toggleConfirmationPanel(false);
                toggleCompletionPanel(false);
                toggleStorePanel(false);
                unlockBtn.SetActive(false);
                selectBtn.SetActive(true);
                lockImg.SetActive(false);
                Debug.Log("unlock Slection Complete: ");
                unlockCharactersBtn.interactable = false;
                Analytics.LogEvent("InAppPurchase", "UnlockSelection", 1);
                break;
            case "tas.sss.unlocklevels":
                // Stores 60, well above the 15 that Start uses to disable the level button on
                // later visits.
                PlayerPrefs.SetInt(GameConstants.unlockedLevels, 60);
                PlayerPrefs.Save();
                toggleConfirmationPanel(false);
                toggleCompletionPanel(false);
                toggleStorePanel(false);
                Debug.Log("unlock levels Complete: ");
                unlockLevelsBtn.interactable = false;
                Analytics.LogEvent("InAppPurchase", "unlockLevels", 1);
                break;
            case "tas.sss.unlockall":
                // Combines the effects of the three separate purchases and disables all four store
                // buttons.
                PlayerPrefs.SetInt(GameConstants.removeAds, 1);
                PlayerPrefs.SetInt(GameConstants.car1, 1);
                PlayerPrefs.SetInt(GameConstants.car2, 1);
                lockImg.SetActive(false);
                toggleConfirmationPanel(false);
                toggleCompletionPanel(false);
                toggleStorePanel(false);
                unlockBtn.SetActive(false);
                selectBtn.SetActive(true);
                PlayerPrefs.SetInt(GameConstants.unlockedLevels, 60);
                PlayerPrefs.Save();
                TsAdsManager.HideAdmob();
                Debug.Log("unlock ALll Complete: ");
                unlockAllBtn.interactable = false;
                unlockCharactersBtn.interactable = false;
                unlockLevelsBtn.interactable = false;
                removeAdsStoreBtn.interactable = false;
                Analytics.LogEvent("InAppPurchase", "unlockAll", 1);
                break;
            default:
                // Any product id not listed above is treated as ad removal, but the store button
                // and shown ads are left as they are.
                PlayerPrefs.SetInt(GameConstants.removeAds, 1);
                PlayerPrefs.Save();
                Debug.Log("default removeAds");
                break;
        }

    }

}
