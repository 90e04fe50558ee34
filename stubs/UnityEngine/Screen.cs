// Stand-in for Unity's UnityEngine.Screen (engine not available here).
namespace UnityEngine
{
    // A fixed 1280x720 screen.
    public static class Screen
    {
        public static int width { get { return 1280; } }
        public static int height { get { return 720; } }

        // Old API: hides and locks the mouse cursor.
        public static bool lockCursor { get; set; }
    }
}
