using UnityEngine;

/// <summary>
/// A guide arrow: each frame it turns to face target, which EnemyAI and ObjectivePosition set.
/// </summary>
public class MyLookAt : MonoBehaviour
{
    public Transform target;

    void Update()
    {
        if (target != null)
        {
            transform.LookAt(target);
        }
    }
}
