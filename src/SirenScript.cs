/*
 * Flashes four siren lights in a loop of four 0.1-second phases: light 0, lights 0 and 1, light 2,
 * then lights 2 and 3, so one cycle takes 0.4 seconds. Each phase schedules the next by name
 * through Invoke, and the siren array needs at least four entries.
 */
using UnityEngine;


public class SirenScript : MonoBehaviour
{
    public GameObject[] siren;
    // Start is called before the first frame update
    void Start()
    {
        first();
    }

    public void first()
    {
        siren[0].SetActive(true);
        siren[1].SetActive(false);
        siren[2].SetActive(false);
        siren[3].SetActive(false);

        Invoke("second",0.1f);
    }
    public void second()
    {
        siren[0].SetActive(true);
        siren[1].SetActive(true);
        siren[2].SetActive(false);
        siren[3].SetActive(false);

        Invoke("third", 0.1f);
    }
    public void third()
    {
        siren[0].SetActive(false);
        siren[1].SetActive(false);
        siren[2].SetActive(true);
        siren[3].SetActive(false);

        Invoke("fourth", 0.1f);
    }
    public void fourth()
    {
        siren[0].SetActive(false);
        siren[1].SetActive(false);
        siren[2].SetActive(true);
        siren[3].SetActive(true);

        Invoke("first", 0.1f);
    }
}
