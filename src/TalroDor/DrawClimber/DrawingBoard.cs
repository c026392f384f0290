using UnityEngine;

namespace TalroDor.DrawClimber
{
    /// <summary>
    /// A board placed along the course where the racer draws; AAPoolManager.SpawnDrawingBoard
    /// places a new copy of its prefab. The prefab carries its own art and colliders.
    /// </summary>
    public class DrawingBoard : MonoBehaviour
    {
    }
}
