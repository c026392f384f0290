/*
 * Component that holds one UI Image, set in the inspector, and has no behavior of its own.
 */
using TalroDor.DrawClimber;
using EazyTools.Services.Factory;
using EazyTools.Services.StateMachine;
using UnityEngine;
using UnityEngine.UI;

namespace TalroDor.MyNewGame
{
    public class CanvasLevelSelectionImage : MonoBehaviour
    {
        public Image image;
    }
}
