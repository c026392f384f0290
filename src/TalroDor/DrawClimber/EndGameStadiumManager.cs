using UnityEngine;

namespace TalroDor.DrawClimber
{
    /// <summary>
    /// The stadium set around the end jump's landing zones. EndGameJump keeps a prefab and an
    /// instance field of this type, but never spawns it.
    /// </summary>
    public class EndGameStadiumManager : MonoBehaviour
    {
    }
}
