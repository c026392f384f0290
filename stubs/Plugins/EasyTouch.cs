// Stand-in for EasyTouch (HedgehogTeam.EasyTouch, a touch-input plug-in, not available here): its
// static events only, raised from one finger that the start program moves; no gesture recognition.
using System;
using UnityEngine;

namespace HedgehogTeam.EasyTouch
{
    /// <summary>What a touch event tells its handlers.</summary>
    public class Gesture
    {
        public int fingerIndex;
        public int touchCount;
        public Vector2 position;
        /// <summary>Pixels moved since the last frame.</summary>
        public Vector2 deltaPosition;
    }

    public static class EasyTouch
    {
        public delegate void TouchStartHandler(Gesture gesture);
        public delegate void TouchDownHandler(Gesture gesture);
        public delegate void TouchUpHandler(Gesture gesture);
        public delegate void SwipeHandler(Gesture gesture);

        /// <summary>The frame the finger touches the screen.</summary>
        public static event TouchStartHandler On_TouchStart;
        /// <summary>Each later frame the finger stays on the screen.</summary>
        public static event TouchDownHandler On_TouchDown;
        /// <summary>The frame the finger leaves the screen.</summary>
        public static event TouchUpHandler On_TouchUp;
        /// <summary>Each frame the finger on the screen has moved.</summary>
        public static event SwipeHandler On_Swipe;

        static bool held, startQueued, upQueued;
        static Vector2 position, lastPosition;

        static EasyTouch()
        {
            EngineLoop.onUpdate += RaiseEvents;
            EngineLoop.onReset += Reset;
        }

        /// <summary>Not a Unity API: the finger touches the screen at a pixel position; On_TouchStart is raised in the next frame.</summary>
        public static void Press(Vector2 at)
        {
            if (!held) startQueued = true;
            held = true;
            position = at;
        }

        /// <summary>Not a Unity API: the finger moves; On_Swipe is raised in the next frame, with the move since the last frame.</summary>
        public static void Move(Vector2 at) { position = at; }

        /// <summary>Not a Unity API: the finger leaves the screen; On_TouchUp is raised in the next frame.</summary>
        public static void Release()
        {
            if (held) upQueued = true;
            held = false;
        }

        /// <summary>Runs each frame after the game's Update, as the plug-in's own component would: an exception in a handler is logged and the frame goes on.</summary>
        static void RaiseEvents()
        {
            try { Raise(); }
            catch (Exception e) { Debug.LogException(e); }
        }

        static void Raise()
        {
            bool start = startQueued, up = upQueued;
            startQueued = upQueued = false;
            if (start)
            {
                lastPosition = position;
                On_TouchStart?.Invoke(NewGesture());
            }
            else if (held || up)
            {
                if (held) On_TouchDown?.Invoke(NewGesture());
                if (position != lastPosition) On_Swipe?.Invoke(NewGesture());
            }
            if (up) On_TouchUp?.Invoke(NewGesture());
            lastPosition = position;
        }

        static Gesture NewGesture()
        {
            return new Gesture { fingerIndex = 0, touchCount = 1, position = position, deltaPosition = position - lastPosition };
        }

        static void Reset()
        {
            On_TouchStart = null;
            On_TouchDown = null;
            On_TouchUp = null;
            On_Swipe = null;
            held = startQueued = upQueued = false;
            position = lastPosition = Vector2.zero;
        }
    }
}
