// Stand-in for Unity's UnityEngine.CanvasGroup (engine not available here).
namespace UnityEngine
{
    public class CanvasGroup : Behaviour
    {
    }
}
