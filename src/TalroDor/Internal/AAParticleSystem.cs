using UnityEngine;

namespace TalroDor.Internal
{
    /// <summary>
    /// An effect whose object goes once none of its child effects is left.
    /// </summary>
    public class AAParticleSystem : MonoBehaviour
    {
        void Update()
        {
            if (transform.childCount == 0)
            {
                Destroy(gameObject);
            }
        }
    }
}
