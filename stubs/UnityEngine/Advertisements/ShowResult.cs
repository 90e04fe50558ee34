// Stand-in for Unity Ads' UnityEngine.Advertisements.ShowResult (how showing an ad ended).
namespace UnityEngine.Advertisements
{
    public enum ShowResult
    {
        Failed,
        Skipped,
        Finished
    }
}
