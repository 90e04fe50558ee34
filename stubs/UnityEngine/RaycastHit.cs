// Stand-in for Unity's UnityEngine.RaycastHit (engine not available here).
namespace UnityEngine
{
    public struct RaycastHit
    {
        Vector3 hitPoint;
        Vector3 hitNormal;
        float hitDistance;
        Collider hitCollider;

        internal RaycastHit(Vector3 point, Vector3 normal, float distance, Collider collider)
        {
            hitPoint = point;
            hitNormal = normal;
            hitDistance = distance;
            hitCollider = collider;
        }

        public Vector3 point
        {
            get { return hitPoint; }
            set { hitPoint = value; }
        }

        public Vector3 normal
        {
            get { return hitNormal; }
            set { hitNormal = value; }
        }

        public float distance
        {
            get { return hitDistance; }
            set { hitDistance = value; }
        }

        public Collider collider
        {
            get { return hitCollider; }
        }

        public Transform transform
        {
            get { return hitCollider == null ? null : hitCollider.transform; }
        }

        public Rigidbody rigidbody
        {
            get { return hitCollider == null ? null : hitCollider.attachedRigidbody; }
        }
    }
}
