// Stand-in for Unity's UnityEngine.ScaleMode (engine not available here).
namespace UnityEngine
{
    public enum ScaleMode
    {
        ScaleAndCrop,
        ScaleToFit
    }
}
