// Stand-in for Unity's UnityEngine.Collider (engine not available here).
namespace UnityEngine
{
    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;

        public Rigidbody attachedRigidbody
        {
            get { return GetComponentInParent<Rigidbody>(); }
        }

        // Shape tests, answered by the concrete collider.
        internal virtual bool Raycast(Ray ray, float maxDistance, out RaycastHit hit)
        {
            hit = new RaycastHit();
            return false;
        }

        internal virtual bool Overlaps(Collider other)
        {
            return false;
        }
    }
}
