/*
 * Holds a scale value of 1.25 unless it is set on the component.
 */
using UnityEngine;
namespace TalroDor.DrawClimber
{
    public class SkinScale : MonoBehaviour
    {
        public float scale = 1.25f;
    }
}
