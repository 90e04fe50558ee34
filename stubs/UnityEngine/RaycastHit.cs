// Stand-in for Unity's UnityEngine.RaycastHit (engine not available here).
namespace UnityEngine
{
    public struct RaycastHit
    {
        /// <summary>
        /// Unity lets point, normal and distance be set.
        /// </summary>
        public readonly Vector3 point;
        public readonly Vector3 normal;
        public readonly float distance;
        public readonly Collider collider;

        internal RaycastHit(Vector3 point, Vector3 normal, float distance, Collider collider)
        {
            this.point = point;
            this.normal = normal;
            this.distance = distance;
            this.collider = collider;
        }
    }
}
