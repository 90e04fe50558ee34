// Stand-in for Unity's UnityEngine.WaitForEndOfFrame (engine not available here).
namespace UnityEngine
{
    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }
}
