// Stand-in for Unity Ads' UnityEngine.Advertisements.Advertisement (no ad service here: Show reports Failed).
namespace UnityEngine.Advertisements
{
    public static class Advertisement
    {
        static ShowResult _result;

        static Advertisement()
        {
            EngineHost.Cleared += Reset;
            Reset();
        }

        static void Reset()
        {
            _result = ShowResult.Failed;
        }

        public static void Show(string placementId, ShowOptions options)
        {
            if (options != null && options.resultCallback != null)
                options.resultCallback(_result);
        }

        // Stand-in only: a test's own call makes ads end another way.
        public static void SetResultForTest(ShowResult result)
        {
            _result = result;
        }
    }
}
