using UnityEngine;

/// <summary>
/// Shows the car chosen on the selection screen: 1 is the large car, and every other value shows
/// the small one.
/// </summary>
public class SelectVehicle : MonoBehaviour
{
    public GameObject largeCar;
    public GameObject smallCar;
    // Start is called before the first frame update
    void Start()
    {
        if(GameConstants.activeCar == 1)
        {
            largeCar.SetActive(true);
            smallCar.SetActive(false);
        }
        else
        {
            largeCar.SetActive(false);
            smallCar.SetActive(true);

        }


    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
