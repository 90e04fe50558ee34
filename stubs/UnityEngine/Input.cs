// Stand-in for Unity's UnityEngine.Input (engine not available here).
namespace UnityEngine
{
    // No input device here: axes rest at 0, keys are up.
    public static class Input
    {
        public static float GetAxis(string axisName) { return 0f; }
        public static bool GetKeyDown(KeyCode key) { return false; }
    }
}
