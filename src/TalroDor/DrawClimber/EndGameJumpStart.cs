/*
 * Trigger at the ramp edge; any Player-tagged collider calls DoJump, which ignores repeat calls.
 */
using UnityEngine;

namespace TalroDor.DrawClimber
{
    public class EndGameJumpStart : MonoBehaviour
    {
        public EndGameJump EndGameJump;

        private void OnTriggerEnter(Collider other)
        {
            if (other.CompareTag("Player"))
            {
                EndGameJump.DoJump();
            }
        }
    }
}
