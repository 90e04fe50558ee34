// Stand-in for Unity's UnityEngine.Rigidbody (engine not available here).
namespace UnityEngine
{
    public class Rigidbody : Component
    {
        public float mass = 1f;
        public bool useGravity = true;
        public bool isKinematic;
        public bool freezeRotation;
        public Vector3 velocity;
        public Vector3 angularVelocity;
    }
}
