// Stand-in for Gamestrap UI's GradientEffect (a UI gradient component, not available here): no
// drawing, the component only has to exist.
using UnityEngine;

namespace Gamestrap
{
    public class GradientEffect : MonoBehaviour { }
}
