/*
 * Runs the player's special attack. Update latches a press of button A, and FixedUpdate moves it
 * into attackDown for one physics step. OnTriggerStay then spawns the superPower prefab on an
 * overlapping Enemy, Enemy2 or Enemy3 and plays the hadu animation. oneTimeCheck then blocks
 * further strikes until hidePower runs 0.7 seconds later through togglePower. For characters 2 and
 * 3, a strike also disables that character's power button, shows the loading bar and sets
 * GameConstants.isRocket, which restoreRocket clears. RayFindGameObjectWithTag is a raycast
 * version that spawns the prefab on an Enemy or Enemy2 straight ahead.
 */
using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;

public class Player : MonoBehaviour
{
    public GamePlayManager gpm;
    public GameObject rayOrigin;
    public GameObject superPower;
    
    bool oneTimeCheck;
    bool radialBarCheck;
    // Button A is down for one rendered frame, which may have no physics step: Update keeps the
    // press, and the next physics step hands it to that step's OnTriggerStay calls.
    bool attackPressed;
    bool attackDown;
    /// <summary>
    /// Set per character in Start; characters other than 1, 2 and 3 keep 0.1.
    /// </summary>
    float speedFactor = 0.1f;
    public float rayHeightFactor = 5f;
    // Start is called before the first frame update
    void Start()
    {
        switch (GameConstants.activeCharacter)
        {
            case 1:
                speedFactor = 0.2f;
                break;
            case 2:
                speedFactor = 0.015f;
                break;
            case 3:
                speedFactor = 0.01f;
                break;
        }
        
    }

    /// <summary>
    /// Clears the isRocket flag that a strike by character 2 or 3 sets in OnTriggerStay.
    /// </summary>
    public void restoreRocket()
    {
        GameConstants.isRocket = false;
    }

    // Update is called once per frame
    void Update()
    {
        if (CrossPlatformInputManager.GetButtonDown("A"))
        {
            attackPressed = true;
        }
    }

    void FixedUpdate()
    {
        // FixedUpdate runs before the physics step's trigger callbacks, so this step's
        // OnTriggerStay calls see the press; clearing the latch keeps it from counting again in
        // later steps.
        attackDown = attackPressed;
        attackPressed = false;
    }

    public void RayFindGameObjectWithTag()
    {
        RaycastHit hit;
        // Casts up to 100 units from rayOrigin along the player's facing, not along rayOrigin's
        // own.
        if(Physics.Raycast(rayOrigin.transform.position, gpm.player.gameObject.transform.forward, out hit, 100))
        {
            if(hit.transform.gameObject.tag == "Enemy")
            {
                Instantiate(superPower, hit.transform.gameObject.transform.position, hit.transform.gameObject.transform.rotation);
            }
            else if (hit.transform.gameObject.tag == "Enemy2")
            {
                Instantiate(superPower, hit.transform.gameObject.transform.position, hit.transform.gameObject.transform.rotation);
            }
            
            // Runs for any hit in range, even when the tag matches neither enemy tag and no prefab
            // was spawned.
            togglePower(true);

            // Drawn only when something was hit, and shown only in the Scene view.
            Debug.DrawRay(rayOrigin.transform.position, gpm.player.transform.forward * 100, Color.green);
        }
    }
    public void OnTriggerStay(Collider other)
    {
        // OnTriggerStay runs every physics step, so the press counts in the step after it, only
        // while some collider is inside the trigger, and once for each overlapping collider.
        if (attackDown)
        {
            // Only the first matching overlap of a press strikes; oneTimeCheck, set below, blocks
            // the rest until hidePower clears it.
            if (!oneTimeCheck)
            {
                if (other.gameObject.tag == "Enemy")
                {
                    if (GameConstants.activeCharacter == 2)
                    {
                        gpm.fireFromAboveBtn.GetComponent<UnityEngine.UI.Button>().interactable = false;
                        gpm.loadingBarForBtn.SetActive(true);
                        GameConstants.isRocket = true;
                        radialBarCheck = false;

                    }
                    else if (GameConstants.activeCharacter == 3)
                    {
                        gpm.meteoritesBtn.GetComponent<UnityEngine.UI.Button>().interactable = false;
                        gpm.loadingBarForBtn.SetActive(true);
                        GameConstants.isRocket = true;
                        radialBarCheck = false;

                    }
                    Instantiate(superPower, other.transform.position, other.transform.rotation);
                    togglePower(true);
                    oneTimeCheck = true;
                }
                else if (other.transform.gameObject.tag == "Enemy2")
                {
                    if (GameConstants.activeCharacter == 2)
                    {
                        gpm.fireFromAboveBtn.GetComponent<UnityEngine.UI.Button>().interactable = false;
                        gpm.loadingBarForBtn.SetActive(true);
                        GameConstants.isRocket = true;
                        radialBarCheck = false;
                    }
                    else if (GameConstants.activeCharacter == 3)
                    {
                        gpm.meteoritesBtn.GetComponent<UnityEngine.UI.Button>().interactable = false;
                        gpm.loadingBarForBtn.SetActive(true);
                        GameConstants.isRocket = true;
                        radialBarCheck = false;

                    }
                    Instantiate(superPower, other.transform.position, other.transform.rotation);
                    togglePower(true);
                    oneTimeCheck = true;
                }
                else if (other.transform.gameObject.tag == "Enemy3")
                {
                    if (GameConstants.activeCharacter == 2)
                    {
                        gpm.fireFromAboveBtn.GetComponent<UnityEngine.UI.Button>().interactable = false;
                        gpm.loadingBarForBtn.SetActive(true);
                        GameConstants.isRocket = true;
                        radialBarCheck = false;
                    }
                    else if (GameConstants.activeCharacter == 3)
                    {
                        gpm.meteoritesBtn.GetComponent<UnityEngine.UI.Button>().interactable = false;
                        gpm.loadingBarForBtn.SetActive(true);
                        GameConstants.isRocket = true;
                        radialBarCheck = false;

                    }
                    Instantiate(superPower, other.transform.position, other.transform.rotation);
                    togglePower(true);
                    oneTimeCheck = true;
                }
            }
        }
    }
    public void togglePower(bool val)
    {
        // Starting needs isHadu to be clear: it sets the hadu animator bool and schedules
        // hidePower in 0.7 seconds. Any other call, including val true while isHadu is already
        // set, turns the bool and the flag off.
        if (val && !GameConstants.isHadu)
        {
            
            gpm.player.GetComponent<Animator>().SetBool("hadu", true);
            Invoke("hidePower", 0.7f);
            GameConstants.isHadu = true;
        }
        else
        {
            gpm.player.GetComponent<Animator>().SetBool("hadu", false);
            GameConstants.isHadu = false;
        }

    }
    public void hidePower()
    {
        togglePower(false);
        // Lets OnTriggerStay strike again on the next press.
        oneTimeCheck = false;
    }
}
