using HedgehogTeam.EasyTouch;
using TalroDor.DrawClimber;
using TalroDor.Internal;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    public class JoystickTests : EngineTest
    {
        [Fact]
        public void AfterInitAtADepthInFrontOfTheCameraASwipeMovesAlongTheFinger()
        {
            var camera = new GameObject("Main Camera") { tag = "MainCamera" }.AddComponent<Camera>();
            camera.transform.position = new Vector3(0f, 0f, -10f);
            var go = new GameObject("Joystick", typeof(RectTransform), typeof(CanvasGroup), typeof(CanvasScaler));
            // Kept inactive until every field below is assigned. Components added to an inactive
            // object get no Awake or OnEnable until it is activated.
            go.SetActive(false);
            var thumb = new GameObject("Thumb", typeof(RectTransform)).GetComponent<RectTransform>();
            var joystick = go.AddComponent<AAJoystick>();
            var settings = Asset<AAJoystickSettings>("Joystick Settings");
            settings.joystickMode = JOYSTICK_MODE.SWIPE;
            Set(joystick, "settings", settings);
            Set(joystick, "thumbRect", thumb);
            joystick.thumbTransform = thumb;
            joystick.rectTransform = go.GetComponent<RectTransform>();
            joystick.canvasGroup = go.GetComponent<CanvasGroup>();
            joystick.canvasScaler = go.GetComponent<CanvasScaler>();
            joystick.onMoveStart = new AAJoystickInterface.OnMoveStartHandler();
            joystick.onMove = new AAJoystickInterface.OnMoveHandler();
            joystick.onMoveEnd = new AAJoystickInterface.OnMoveEndHandler();
            var moved = Vector2.zero;
            joystick.onMove.AddListener(move => moved = move);
            go.SetActive(true);

            // The camera sits at z = -10, so a depth of 10 puts the touch points on the z = 0
            // plane in front of it.
            joystick.Init(10f);
            joystick.EasyTouchOnTouchStart(new Gesture { position = new Vector2(540f, 500f) });
            // The finger moves 200 pixels right, from 540 to 740, at the same y. So the move must
            // be positive on x and exactly zero on y.
            joystick.EasyTouchOnSwipe(new Gesture { position = new Vector2(740f, 500f) });

            Assert.True(moved.x > 0f, "moved " + moved);
            Assert.Equal(0f, moved.y);
        }
    }
}
