/*
 * Objects take their role from their tag. A Vehicle car counts Player hits, and in level 7 also
 * Vehicle hits, then explodes and is hidden. A ways marker becomes the target of three guidance
 * arrows in level 5 and sets GameConstants.enemyDeadCount when a vehicle or the player enters it.
 * Gorilla, spider, attack and robbery markers start an enemy wave when the player walks in: they
 * show a dialog, spawn the enemy prefab at each creation point, ask GamePlayManager for the next
 * objective and hide themselves.
 */
using UnityEngine;
using System.Linq;


public class ObjectivePosition : MonoBehaviour
{
    public GameObject explosion;
    public GameObject enemy;
    /// <summary>
    /// Spawn spots for the wave, one enemy at each with its position and rotation; with an empty
    /// array the wave spawns nothing, but the objective still advances.
    /// </summary>
    public GameObject[] creationPoint;

    public GamePlayManager gpm;

    /// <summary>
    /// Set once a wave marker has fired, so another trigger entry cannot spawn the wave again, even
    /// if the marker is reactivated.
    /// </summary>
    bool oneTimeCheck;
    /// <summary>
    /// Collisions counted since the last explosion; the Player and level-7 Vehicle branches share
    /// this one counter.
    /// </summary>
    int hitCount = 0;
    // Fire hits, counted by FireCollisionForwardScript: the third explodes this car.
    public int fireHitCount = 0;
    // Start is called before the first frame update
    void Start()
    {
        // Looked up at start, so this replaces any gpm set in the Inspector; the trigger handlers
        // depend on it.
        gpm = FindObjectOfType<GamePlayManager>();
        if (GameConstants.activeLevel == 5)
        {
            // Assumes gpm.arrow holds at least three arrows, each with a MyLookAt component.
            if (this.gameObject.tag == "ways")
            {
                gpm.arrow[0].GetComponent<MyLookAt>().target = this.gameObject.transform;
                gpm.arrow[1].GetComponent<MyLookAt>().target = this.gameObject.transform;
                gpm.arrow[2].GetComponent<MyLookAt>().target = this.gameObject.transform;

            }
        }
        
    }

   
    private void OnParticleTrigger()
    {
        
    }
    public void OnCollisionEnter(Collision other)
    {
        if(this.gameObject.tag == "Vehicle")
        {
            if (other.gameObject.tag == "Player")
            {
                // The counter is checked before it is raised, so the sixth hit explodes: hits one
                // to five take it from 0 to 5, and the sixth finds 5, shows the explosion and
                // resets it to 0.
                if (hitCount == 5)
                {
                    explosion.SetActive(true);
                    hitCount = 0;
                    // destroyCar runs five seconds later and is named as a string for Invoke, so
                    // renaming that method silently breaks this call.
                    Invoke("destroyCar", 5f);
                    GameConstants.carDestructionCount++;
                }
                else
                {
                    hitCount++;
                }
            }
            // In level 7, car-to-car collisions also count, on the same counter as Player hits.
            if (GameConstants.activeLevel == 7)
            {
                if (other.gameObject.tag == "Vehicle")
                {
                    if (hitCount == 5)
                    {
                        explosion.SetActive(true);
                        hitCount = 0;
                        Invoke("destroyCar", 5f);
                        GameConstants.carDestructionCount++;
                    }
                    else
                    {
                        hitCount++;
                    }
                }
            }
        
                
                
        }
    }

    public void destroyCar()
    {
        this.gameObject.SetActive(false);
    }
    public void OnTriggerEnter(Collider other)
    {
        if (this.gameObject.tag == "ways")
        {
            if (other.gameObject.tag == "Vehicle" || other.gameObject.tag == "Player")
            {
                // The value is assigned, not added, so repeated entries leave it at 2.
                GameConstants.enemyDeadCount = 2;
            }
        }
        if (this.gameObject.tag == "End")
        {
            if (other.gameObject.tag == "Player")
            {
            }

        }
        if (this.gameObject.tag == "gorilla")
        {
            if (other.gameObject.tag == "Player")
            {
                if (!oneTimeCheck)
                {
                    gpm.dialogScript.showDialog("Stop Angry Gorilalz from Destroying The City!");
                    for (int i = 0; i < creationPoint.Length; i++)
                    {
                        Instantiate(enemy, creationPoint[i].gameObject.transform.position, creationPoint[i].gameObject.transform.rotation);
                    }
                    gpm.loadNextObjective();
                    this.gameObject.SetActive(false);
                    oneTimeCheck = true;
                }
            }
        }
        // Same steps as the gorilla branch with different dialog text; the attack and robbery
        // branches below repeat them too.
        if (this.gameObject.tag == "spider")
        {
            if (other.gameObject.tag == "Player")
            {
                if (!oneTimeCheck)
                {
                    gpm.dialogScript.showDialog("Stop Angry Spiders from Destroying The City!");
                    for (int i = 0; i < creationPoint.Length; i++)
                    {
                        Instantiate(enemy, creationPoint[i].gameObject.transform.position, creationPoint[i].gameObject.transform.rotation);
                    }
                    gpm.loadNextObjective();
                    this.gameObject.SetActive(false);
                    oneTimeCheck = true;
                }
            }
        }
        if (this.gameObject.tag == "attack")
        {
            if (other.gameObject.tag == "Player")
            {
                if (!oneTimeCheck)
                {
                    gpm.dialogScript.showDialog("Stop Fire Demons from Destroying The City!");
                    for (int i = 0; i < creationPoint.Length; i++)
                    {
                        Instantiate(enemy, creationPoint[i].gameObject.transform.position, creationPoint[i].gameObject.transform.rotation);
                    }
                    gpm.loadNextObjective();
                    this.gameObject.SetActive(false);
                    oneTimeCheck = true;
                }
            }
        }
        if (this.gameObject.tag == "robbery")
        {
            if (other.gameObject.tag == "Player")
            {
                if (!oneTimeCheck)
                {
                    gpm.dialogScript.showDialog("Stop Gang Members from Destroying The City!");
                    for (int i = 0; i < creationPoint.Length; i++)
                    {
                        Instantiate(enemy, creationPoint[i].gameObject.transform.position, creationPoint[i].gameObject.transform.rotation);
                    }
                    gpm.loadNextObjective();
                    this.gameObject.SetActive(false);
                    oneTimeCheck = true;
                }
            }
        }
    }

    public void OnTriggerExit(Collider other)
    {

    }

}
