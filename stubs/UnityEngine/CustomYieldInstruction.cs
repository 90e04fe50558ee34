// Stand-in for Unity's UnityEngine.CustomYieldInstruction (engine not available here).
namespace UnityEngine
{
    // A coroutine that yields one waits while keepWaiting is true.
    public abstract class CustomYieldInstruction
    {
        public abstract bool keepWaiting { get; }
    }
}
