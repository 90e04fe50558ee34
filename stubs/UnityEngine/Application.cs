// Stand-in for Unity's UnityEngine.Application (engine not available here).
namespace UnityEngine
{
    public static class Application
    {
        // The scene is built by the host, so loading a level only records which one was asked for.
        public static int loadedLevel { get; private set; }
        public static int levelLoadRequests { get; private set; }

        public static void LoadLevel(int index)
        {
            loadedLevel = index;
            levelLoadRequests++;
        }

        internal static void Reset()
        {
            loadedLevel = 0;
            levelLoadRequests = 0;
        }
    }
}
