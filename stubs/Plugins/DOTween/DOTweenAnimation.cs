// Stand-in for DOTween Pro's DOTweenAnimation component (DG.Tweening; the plug-in is not available
// here): a tween set up in the Inspector. The game only keeps references to it, so it is empty.
using UnityEngine;

namespace DG.Tweening
{
    public class DOTweenAnimation : MonoBehaviour
    {
    }
}
