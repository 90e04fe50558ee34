// Stand-in for Unity's UnityEngine.LensFlare (engine not available here).
namespace UnityEngine
{
    public class LensFlare : Behaviour
    {
        public float brightness = 1f;
    }
}
