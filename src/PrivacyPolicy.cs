/*
 * Shows the privacy panel at scene start when the policy has not been accepted and
 * GameConstants.privacyCount has reached three, and stores acceptance in PlayerPrefs.
 * policyPanelOn is true while the panel is hidden and false while it is shown.
 */
using UnityEngine;

public class PrivacyPolicy : MonoBehaviour
{
    public GameObject privacyPanel;
    public string privacyLink;
    // Start is called before the first frame update
    void Start()
    {
        // GetInt returns 0 for an unset key, so a player who never accepted takes the else branch.
        if(PlayerPrefs.GetInt(GameConstants.privacy) == 1)
        {
            GameConstants.policyPanelOn = true;
            privacyPanel.SetActive(false);
        }
        else
        {
            if(GameConstants.privacyCount >= 3)
            {
                GameConstants.policyPanelOn = false;
                togglePrivacyPanel(true);
                // After the count is reset, the panel shows again only once privacyCount reaches
                // three again.
                GameConstants.privacyCount = 0;
            }
        }
    }

    public void togglePrivacyPanel(bool val)
    {
        if (val)
        {
            privacyPanel.SetActive(true);
            GameConstants.policyPanelOn = false;
        }
        else
        {
            privacyPanel.SetActive(false);
            GameConstants.policyPanelOn = true;
        }
    }
    public void acceptPolicy()
    {
        privacyPanel.SetActive(false);
        GameConstants.policyPanelOn = true;
        PlayerPrefs.SetInt(GameConstants.privacy, 1);
        // Save writes the preference to disk now instead of at application quit.
        PlayerPrefs.Save();
    }

    public void declinePolicy()
    {
        // Stores nothing and leaves policyPanelOn as it is.
        privacyPanel.SetActive(false);
    }

    public void visitWebsite()
    {
        Application.OpenURL(privacyLink);
    }
}
