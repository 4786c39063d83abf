/*
 * Prepares the level chosen in GameConstants when the gameplay scene opens. In mode 1 it has
 * GamePlayManager activate the hero, then enables the level root, moves the hero to that level's
 * start point and enables its vehicles. Some levels first play a cutscene with the main camera,
 * canvas and dialog hidden, then fade and restore them on timers. In any other mode it shows the
 * minimap, hides the arrows and places four random objectives. It also holds the extra enemy
 * groups that GamePlayManager switches on mid-level.
 */
using UnityEngine;

public class LevelManager : MonoBehaviour
{
    public GamePlayManager gpm;
    /// <summary>
    /// When set in the inspector, Awake copies level, character and mode into GameConstants, so the
    /// scene can be played directly. Awake runs before any Start, so GamePlayManager.Start already
    /// sees these values.
    /// </summary>
    public bool testMode;
    /// <summary>
    /// levels and startingPoints are indexed by activeLevel minus one and need 15 entries for
    /// levels 1 to 15.
    /// </summary>
    public GameObject[] levels;
    public GameObject[] startingPoints;
    /// <summary>
    /// Activated or frozen by GamePlayManager during play, for example when a two-phase level
    /// reaches its first kill count.
    /// </summary>
    public GameObject level1Enemy;
    public GameObject level2Enemy;
    public GameObject level3Enemy;
    public GameObject level6Enemy;
    public GameObject level8Enemy;
    public GameObject level9Enemy;

    /// <summary>
    /// Cutscene roots. startGame hides the one for the active level when play begins.
    /// </summary>
    public GameObject level9CS;
    public GameObject level10CS;
    public GameObject level11CS;
    public GameObject level12CS;
    public GameObject level13CS;
    public GameObject level14CS;
    public GameObject level15CS;
    /// <summary>
    /// Mostly indexed by level minus one, but levels 11 and 13 reuse levelCar[7]. levelBike is used
    /// only at entries 8 and 9.
    /// </summary>
    public GameObject[] levelCar;
    public GameObject[] levelBike;

    public int level = 1, character = 1, mode = 1;

    private void Awake()
    {
        if (testMode)
        {
            GameConstants.activeLevel = level;
            GameConstants.activeCharacter = character;
            GameConstants.activeMode = mode;
        }
    }

    private void Start()
    {
        if (GameConstants.activeMode == 1)
        {
            // loadActivePlayer assigns gpm.player first, so the level moves the chosen hero.
            gpm.loadActivePlayer();
            // showDialog runs after loadLevel, so on cutscene levels it plays while the dialog
            // object is hidden. replayDialog shows it again for level 9.
            loadLevel();
            gpm.dialogScript.showDialog();
        }
        else
        {
            gpm.miniMap.SetActive(true);
            gpm.arrow[0].SetActive(false);
            gpm.arrow[1].SetActive(false);
            gpm.arrow[2].SetActive(false);
            // Four objectives; loadNextObjective passes over a point that is already active.
            for (var j = 0; j < 4; j++)
            {
                gpm.loadNextObjective();
            }
            gpm.tutorial.SetActive(false);
            gpm.modeTutorial.SetActive(true);
            gpm.loadActivePlayer();
            gpm.dialogScript.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// An activeLevel outside 1 to 15 hits the default case: no level root is enabled and the hero
    /// stays where the scene placed it.
    /// </summary>
    public void loadLevel()
    {
        switch (GameConstants.activeLevel)
        {
            case 1:
                levels[0].SetActive(true);
                gpm.player.transform.position = startingPoints[0].gameObject.transform.position;
                gpm.player.transform.rotation = startingPoints[0].gameObject.transform.rotation;
                levelCar[0].SetActive(true);
                break;
            case 2:
                levels[1].SetActive(true);
                gpm.player.transform.position = startingPoints[1].gameObject.transform.position;
                gpm.player.transform.rotation = startingPoints[1].gameObject.transform.rotation;
                levelCar[1].SetActive(true);
                break;
            case 3:
                levels[2].SetActive(true);
                gpm.player.transform.position = startingPoints[2].gameObject.transform.position;
                gpm.player.transform.rotation = startingPoints[2].gameObject.transform.rotation;
                break;
            case 4:
                levels[3].SetActive(true);
                gpm.player.transform.position = startingPoints[3].gameObject.transform.position;
                gpm.player.transform.rotation = startingPoints[3].gameObject.transform.rotation;
                gpm.arrow[0].SetActive(false);
                gpm.arrow[1].SetActive(false);
                gpm.arrow[2].SetActive(false);
                levelCar[3].SetActive(true);
                break;
            case 5:
                levels[4].SetActive(true);
                gpm.player.transform.position = startingPoints[4].gameObject.transform.position;
                gpm.player.transform.rotation = startingPoints[4].gameObject.transform.rotation;
                levelCar[4].SetActive(true);
                break;
            case 6:
                levels[5].SetActive(true);
                gpm.player.transform.position = startingPoints[5].gameObject.transform.position;
                gpm.player.transform.rotation = startingPoints[5].gameObject.transform.rotation;
                levelCar[5].SetActive(true);
                break;
            case 7:
                levels[6].SetActive(true);
                gpm.player.transform.position = startingPoints[6].gameObject.transform.position;
                gpm.player.transform.rotation = startingPoints[6].gameObject.transform.rotation;
                levelCar[6].SetActive(true);
                break;
            case 8:
                levels[7].SetActive(true);
                gpm.player.transform.position = startingPoints[7].gameObject.transform.position;
                gpm.player.transform.rotation = startingPoints[7].gameObject.transform.rotation;
                levelCar[7].SetActive(true);
                break;
            case 9:
                levels[8].SetActive(true);
                gpm.player.transform.position = startingPoints[8].gameObject.transform.position;
                gpm.player.transform.rotation = startingPoints[8].gameObject.transform.rotation;
                // Cutscene levels 9, 10, 12 and 14 hide the main camera, canvas and dialog, then
                // fade at 5 s and restore play at 6.2 s. The fade reaches black at 6.5 s, so the
                // swap at 6.2 s happens while the screen is almost covered, and fadeOut starts at
                // 7 s.
                gpm.mainCam.SetActive(false);
                gpm.mainCanvas.SetActive(false);
                gpm.dialogScript.gameObject.SetActive(false);
                Invoke("startFade", 5f);
                Invoke("startGame", 6.2f);
                levelBike[8].SetActive(true);
                break;
            case 10:
                levels[9].SetActive(true);
                gpm.player.transform.position = startingPoints[9].gameObject.transform.position;
                gpm.player.transform.rotation = startingPoints[9].gameObject.transform.rotation;
                gpm.mainCam.SetActive(false);
                gpm.mainCanvas.SetActive(false);
                gpm.dialogScript.gameObject.SetActive(false);
                Invoke("startFade", 5f);
                Invoke("startGame", 6.2f);
                levelCar[9].SetActive(true);
                levelBike[9].SetActive(true);
                break;
            case 11:
                levels[10].SetActive(true);
                gpm.player.transform.position = startingPoints[10].gameObject.transform.position;
                gpm.player.transform.rotation = startingPoints[10].gameObject.transform.rotation;
                levelCar[7].SetActive(true);
                break;
            case 12:
                levels[11].SetActive(true);
                gpm.mainCam.SetActive(false);
                gpm.mainCanvas.SetActive(false);
                gpm.dialogScript.gameObject.SetActive(false);
                Invoke("startFade", 5f);
                Invoke("startGame", 6.2f);
                gpm.player.transform.position = startingPoints[11].gameObject.transform.position;
                gpm.player.transform.rotation = startingPoints[11].gameObject.transform.rotation;
                break;
            case 13:
                levels[12].SetActive(true);
                levelCar[7].SetActive(true);
                gpm.player.transform.position = startingPoints[12].gameObject.transform.position;
                gpm.player.transform.rotation = startingPoints[12].gameObject.transform.rotation;
                break;
            case 14:
                levels[13].SetActive(true);
                gpm.mainCam.SetActive(false);
                gpm.mainCanvas.SetActive(false);
                gpm.dialogScript.gameObject.SetActive(false);
                Invoke("startFade", 5f);
                Invoke("startGame", 6.2f);
                gpm.player.transform.position = startingPoints[13].gameObject.transform.position;
                gpm.player.transform.rotation = startingPoints[13].gameObject.transform.rotation;
                break;
            case 15:
                levels[14].SetActive(true);
                gpm.player.transform.position = startingPoints[14].gameObject.transform.position;
                gpm.player.transform.rotation = startingPoints[14].gameObject.transform.rotation;
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Reached through Invoke from loadLevel. It hides the active level's cutscene root and brings
    /// back the main camera, canvas and dialog. Level 9 also replays its dialog 1.2 s later.
    /// </summary>
    public void startGame()
    {
        if (GameConstants.activeLevel == 9)
        {
            level9CS.SetActive(false);
            gpm.mainCam.SetActive(true);
            gpm.mainCanvas.SetActive(true);
            gpm.dialogScript.gameObject.SetActive(true);
            Invoke("replayDialog", 1.2f);
        }

        if (GameConstants.activeLevel == 10)
        {
            level10CS.SetActive(false);
            gpm.mainCam.SetActive(true);
            gpm.mainCanvas.SetActive(true);
            gpm.dialogScript.gameObject.SetActive(true);
        }

        if (GameConstants.activeLevel == 11)
        {
            level11CS.SetActive(false);
            gpm.mainCam.SetActive(true);
            gpm.mainCanvas.SetActive(true);
            gpm.dialogScript.gameObject.SetActive(true);
        }

        if (GameConstants.activeLevel == 12)
        {
            level12CS.SetActive(false);
            gpm.mainCam.SetActive(true);
            gpm.mainCanvas.SetActive(true);
            gpm.dialogScript.gameObject.SetActive(true);
        }

        if (GameConstants.activeLevel == 13)
        {
            level13CS.SetActive(false);
            gpm.mainCam.SetActive(true);
            gpm.mainCanvas.SetActive(true);
            gpm.dialogScript.gameObject.SetActive(true);
        }

        if (GameConstants.activeLevel == 14)
        {
            level14CS.SetActive(false);
            gpm.mainCam.SetActive(true);
            gpm.mainCanvas.SetActive(true);
            gpm.dialogScript.gameObject.SetActive(true);
        }

        if (GameConstants.activeLevel == 15)
        {
            level15CS.SetActive(false);
            gpm.mainCam.SetActive(true);
            gpm.mainCanvas.SetActive(true);
            gpm.dialogScript.gameObject.SetActive(true);
        }
    }

    public void startFade()
    {
        gpm.fadeIn(1.5f);
    }

    public void replayDialog()
    {
        // Reactivates the dialog object before showing it, because a disabled object would not
        // display the dialog.
        gpm.dialogScript.gameObject.SetActive(true);
        gpm.dialogScript.showDialog();
        Debug.Log("1");
    }


    private void Update()
    {
    }
}
