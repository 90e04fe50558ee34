// Stand-in for Unity's UnityEngine.SphereCollider (engine not available here).
namespace UnityEngine
{
    /// <summary>
    /// Each sphere is centred on transform.position. This stub has no center property, unlike
    /// Unity's SphereCollider, whose center offsets it.
    /// </summary>
    public class SphereCollider : Collider
    {
        public float radius = 0.5f;

        float worldRadius
        {
            get
            {
                Vector3 s = transform.lossyScale;
                return radius * Mathf.Max(Mathf.Abs(s.x), Mathf.Max(Mathf.Abs(s.y), Mathf.Abs(s.z)));
            }
        }

        internal override bool Overlaps(Collider other)
        {
            SphereCollider sphere = other as SphereCollider;
            if (sphere == null)
                return false;
            float r = worldRadius + sphere.worldRadius;
            return (transform.position - sphere.transform.position).sqrMagnitude < r * r;
        }

        // Ray against sphere; a ray that starts inside does not hit (as in the engine).
        internal override bool Raycast(Ray ray, float maxDistance, out RaycastHit hit)
        {
            hit = new RaycastHit();
            Vector3 dir = ray.direction;
            Vector3 c = transform.position;
            float r = worldRadius;
            Vector3 oc = ray.origin - c;
            float cc = oc.sqrMagnitude - r * r;
            if (cc <= 0f)
                return false;
            float b = Vector3.Dot(oc, dir);
            float disc = b * b - cc;
            if (b > 0f || disc < 0f)
                return false;
            float t = -b - Mathf.Sqrt(disc);
            if (t > maxDistance)
                return false;
            Vector3 point = ray.origin + dir * t;
            hit = new RaycastHit(point, (point - c).normalized, t, this);
            return true;
        }
    }
}
