// Engine stand-in: UnityEngine.Input. There is no device: the host and the tests press keys and tap the
// screen through EngineHost, and a press reads as down during the next frame only.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Input
    {
        static HashSet<KeyCode> keys_ = new HashSet<KeyCode>();
        static bool tapped_;

        internal static void PressKey(KeyCode key) { keys_.Add(key); }

        internal static void Tap(Vector3 screenPos)
        {
            tapped_ = true;
            mousePosition = screenPos;
        }

        internal static void EndFrame()
        {
            keys_.Clear();
            tapped_ = false;
        }

        public static bool GetKeyDown(KeyCode key) { return keys_.Contains(key); }

        // a tap is the left button (0) going down where it touched
        public static bool GetMouseButtonDown(int button) { return button == 0 && tapped_; }

        public static Vector3 mousePosition { get; private set; }
    }

    public enum KeyCode
    {
        A = 97,
        E = 101,
        I = 105,
        Q = 113,
        S = 115,
        W = 119
    }
}
