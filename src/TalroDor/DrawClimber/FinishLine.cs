using TalroDor.Internal.SOEvent;
using UnityEngine;

namespace TalroDor.DrawClimber
{
    /// <summary>
    /// The line that ends the race: the first racer over it finishes first. Each crossing is raised
    /// for the level's end (EndGameChest.OnPlayerReachEndLine). The race is lost when the opponent
    /// is first: as soon as it crosses under the faster-defeat test, else when the player crosses
    /// behind it.
    /// </summary>
    public class FinishLine : MonoBehaviour
    {
        [SerializeField] private AAGameEventBool onPlayerReachEndLine;
        [SerializeField] private string reasonOfGameOver = "TOO SLOW!";

        private void OnTriggerEnter(Collider other)
        {
            if (!other.CompareTag("Player"))
                return;
            PlayerBase racer = other.GetComponentInParent<PlayerBase>();
            if (racer == null || racer.hasEnteredFinishingLine)
                return;

            bool isPlayer = racer.GetIsPlayer();
            PlayerBase rival = isPlayer ? GameManager.instance.opponent : GameManager.instance.player;
            racer.hasEnteredFinishingLine = true;
            racer.finishedFirst = !rival.hasEnteredFinishingLine;
            onPlayerReachEndLine.Raise(isPlayer);

            if (isPlayer ? !racer.finishedFirst : racer.finishedFirst && ABTestHandler.instance.DEFEAT_FASTER)
            {
                GameManager.instance.OnGameOver(reasonOfGameOver);
            }
        }
    }
}
