/*
 * MonoBehaviour with no members, so attaching it changes nothing at runtime.
 */
using UnityEngine;

namespace TalroDor.SloMoBoy
{
    public class ShadowProjectorColor : MonoBehaviour
    {
    }
}
