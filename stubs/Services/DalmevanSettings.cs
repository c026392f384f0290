// Stand-in for the publisher SDK's settings asset, CyveBexSdk.Internal.DalmevanSettings (the SDK is
// not available here): the game loads it from Resources "DalmevanSettings", which the start
// program registers.
using UnityEngine;

namespace CyveBexSdk.Internal
{
    public class DalmevanSettings : ScriptableObject
    {
        public string NoAdsBundleId;
    }
}
