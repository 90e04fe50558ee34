// Stand-in for Unity's UnityEngine.Rigidbody (engine not available here).
namespace UnityEngine
{
    public class Rigidbody : Component
    {
        public bool freezeRotation;
    }
}
