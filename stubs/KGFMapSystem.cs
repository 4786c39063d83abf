// Stand-in for the KGF minimap asset: the map keeps the object it follows.
using UnityEngine;

public class KGFMapSystem : MonoBehaviour
{
    public GameObject target { get; private set; }

    public void SetTarget(GameObject newTarget) => target = newTarget;
}
