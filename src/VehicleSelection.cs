/*
 * Car selection screen: the arrows cycle a local choice between car 1, the large car, and car 2,
 * the small car. Update shows the matching model and name each frame. The choice is written to
 * GameConstants.activeCar only when the player continues to level selection.
 */
using UnityEngine;
using UnityEngine.UI;

public class VehicleSelection : MonoBehaviour
{
    public AudioSource btnSound;
    public GameObject smallCar;
    public GameObject largeCar;
    public Text carName;
    int currentCar;
    // Start is called before the first frame update
    void Start()
    {
        currentCar = GameConstants.activeCar;
        // The interstitial is shown on entering this screen; toMainMenu prepares one before it
        // leaves.
        TsAdsManager.ShowAdmobInterstitial();
    }

    // Update is called once per frame
    void Update()
    {
        Debug.Log("currentCar: " + currentCar);
        // Values other than 1 and 2 leave both models and the label as they are.
        if(currentCar == 1)
        {
            largeCar.SetActive(true);
            smallCar.SetActive(false);
            carName.text = "Luxury Saloon";
        }
        else if(currentCar == 2)
        {
            largeCar.SetActive(false);
            smallCar.SetActive(true);
            carName.text = "HunchBack Coupe";

        }
    }

    public void toLevelSelection()
    {
        GameConstants.activeCar = currentCar;
        btnSound.Play();
        Application.LoadLevel("LevelSelection");
    }

    public void toMainMenu()
    {
        // activeCar is left unchanged, so going back to the menu discards the choice.
        btnSound.Play();
        TsAdsManager.InitializeAdmobInterstitial();
        Application.LoadLevel("MainMenu");
    }

    public void nextCar()
    {
       
        currentCar++;

        // Wraps 2 to 1: from 2, nextCar gives 3 and then 1.
        if(currentCar > 2)
        {
            currentCar = 1;
        }
    }
    
    public void prevCar()
    {
        currentCar--;

        // Wraps 1 to 2: from 1, prevCar gives 0 and then 2.
        if(currentCar == 0)
        {
            currentCar = 2;
        }
    }
}
