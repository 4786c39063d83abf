// Stand-in for the Invector third-person controller asset: the hero's and the AI's controllers,
// holding the health that the game reads and lowers. The host lowers the hero's as a blow would.
using UnityEngine;

namespace Invector
{
    public class v_AIController : MonoBehaviour
    {
        public float currentHealth;
    }
}

namespace Invector.CharacterController
{
    public class vThirdPersonController : MonoBehaviour
    {
        public float currentHealth;
    }
}
