// Engine stand-in: UnityEngine.Input (no keyboard here: keys are never down).
namespace UnityEngine
{
    public static class Input
    {
        public static bool GetKeyDown(KeyCode key) { return false; }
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
