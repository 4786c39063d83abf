/*
 * A trigger handler that checks whether this object is tagged RideOn or RideOff and the entering
 * collider is tagged Client or Client2 to match; the gpm and lm references are set in the
 * Inspector.
 */
using UnityEngine;

public class RiderNearDoor : MonoBehaviour
{
    public GamePlayManager gpm;
    public LevelManager lm;
    bool oneTimeCheck;

    bool ridersCheck;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    public void OnTriggerEnter(Collider other)
    {
        if (this.gameObject.tag == "RideOn")
        {
            if (other.gameObject.tag == "Client")
            {
                    
            }
        }

        if (this.gameObject.tag == "RideOff")
        {
            if (other.gameObject.tag == "Client2")
            {

            }
        }
    }
}
