/*
 * Holds a reference to an AASauceSettings asset; its Awake and Start do nothing.
 */
using UnityEngine;
using TalroDor.Internal.Settings;

namespace TalroDor.Internal
{
    public class GameAnalyticsInit : MonoBehaviour
    {
        public AASauceSettings settings;

        void Awake()
        {
        }

        void Start()
        {
        }
    }
}
