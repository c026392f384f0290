/*
 * Component holding a levelDatas reference and bonus-level flag, both serialized by Unity.
 */
using UnityEngine;

namespace TalroDor.Internal
{
    public class LevelInterface : PrefabMonoBehavior 
    {
        [SerializeField] public LevelDatasSOBase levelDatas;
        [SerializeField] public bool isBonusLevel;
    }
}
