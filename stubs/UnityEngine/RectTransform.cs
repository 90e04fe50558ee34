// Stand-in for Unity's UnityEngine.RectTransform (engine not available here).
namespace UnityEngine
{
    public sealed class RectTransform : Transform
    {
    }
}
