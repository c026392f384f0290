/*
 * Asset type that holds a shared AnimationCurve, read and written through the inherited members.
 */
using UnityEngine;

namespace TalroDor.Internal
{
    [CreateAssetMenu(fileName = "new Global Animation Curve", menuName = "AA/Global Variables/Create Global Animation Curve")]
    public class GlobalAnimationCurved : IGlobalValue<AnimationCurve>
    {
        
    }
}
