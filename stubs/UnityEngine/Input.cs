// Stand-in for UnityEngine.Input (the Unity engine is not available here): the mouse (the
// finger) and keys, set by the start program through the Press/Move/Release calls between frames.
namespace UnityEngine
{
    public enum KeyCode { None = 0, Escape = 27, A = 97 }

    public static class Input
    {
        static bool held, downQueued, upQueued, down, up;
        static KeyCode keyQueued, keyDown;

        public static Vector3 mousePosition { get; private set; }

        public static bool GetMouseButton(int button) { return button == 0 && (held || down); }
        public static bool GetMouseButtonDown(int button) { return button == 0 && down; }
        public static bool GetMouseButtonUp(int button) { return button == 0 && up; }
        public static bool GetKeyDown(KeyCode key) { return key != KeyCode.None && keyDown == key; }

        /// <summary>Not a Unity API: the finger touches the screen at a pixel position.</summary>
        public static void Press(Vector2 position)
        {
            mousePosition = position;
            if (!held) downQueued = true;
            held = true;
        }

        /// <summary>Not a Unity API: the finger moves.</summary>
        public static void Move(Vector2 position) { mousePosition = position; }

        /// <summary>Not a Unity API: the finger leaves the screen.</summary>
        public static void Release()
        {
            if (held) upQueued = true;
            held = false;
        }

        /// <summary>Not a Unity API: a key is pressed for the next frame.</summary>
        public static void PressKey(KeyCode key) { keyQueued = key; }

        internal static void BeginFrame()
        {
            down = downQueued;
            up = upQueued;
            keyDown = keyQueued;
            downQueued = upQueued = false;
            keyQueued = KeyCode.None;
        }

        internal static void Reset()
        {
            held = downQueued = upQueued = down = up = false;
            keyQueued = keyDown = KeyCode.None;
            mousePosition = Vector3.zero;
        }
    }
}
