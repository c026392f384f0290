/*
 * Marks a landing zone for the end jump. Init from EndGameJump sets the zone's coin value and
 * inactive colour. When a first-finishing racer enters, the zone reports its coins, switches to
 * the active colour and turns on its effects.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;

namespace TalroDor.DrawClimber
{
    public class EndGameJumpArrival : MonoBehaviour
    {
        public TextMeshPro CoinText;

        public List<GameObject> ReachedFX;
        public MeshRenderer BlocRenderer;

        private EndGameJump _endGameJump;
        private Color _colorInactive;
        private Color _colorActive;
        private int _coinValue;

        public void Init(EndGameJump endGameJump, int coinValue, Color colorInactive, Color colorActive)
        {
            _endGameJump = endGameJump;
            _coinValue = coinValue;
            _colorActive = colorActive;
            _colorInactive = colorInactive;
            BlocRenderer.material.color = _colorInactive;
        }

        private void OnTriggerEnter(Collider other)
        {
            if (other.CompareTag("Player"))
            {
                // The search starts at the collider's parent, so the collider needs a parent
                // transform.
                PlayerBase p = other.transform.parent.GetComponentInParent<PlayerBase>();
                // The zone reacts to every such entry, so a racer passing through several zones
                // ends with the last one's coins.
                if (p != null && _endGameJump != null && p.finishedFirst)
                {
                    _endGameJump.OnArrival(_coinValue);
                    BlocRenderer.material.color = _colorActive;
                    foreach (var t in ReachedFX)
                    {
                        t.SetActive(true);
                    }
                }
            }
        }
    }
}
