// Stand-in for Unity's UnityEngine.Bounds (engine not available here; only its type is used).
namespace UnityEngine
{
    public struct Bounds
    {
    }
}
