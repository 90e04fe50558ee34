// Stand-in for Unity's UnityEngine.SphereCollider (engine not available here).
namespace UnityEngine
{
    public class SphereCollider : Collider
    {
        [SerializeField]
        float m_Radius = 0.5f;
        [SerializeField]
        Vector3 m_Center;

        public float radius
        {
            get { return m_Radius; }
            set { m_Radius = value; }
        }

        public Vector3 center
        {
            get { return m_Center; }
            set { m_Center = value; }
        }

        internal Vector3 worldCenter
        {
            get { return transform.TransformPoint(m_Center); }
        }

        internal float worldRadius
        {
            get
            {
                Vector3 s = transform.lossyScale;
                return m_Radius * Mathf.Max(Mathf.Abs(s.x), Mathf.Max(Mathf.Abs(s.y), Mathf.Abs(s.z)));
            }
        }

        public override Bounds bounds
        {
            get
            {
                float d = worldRadius * 2f;
                return new Bounds(worldCenter, new Vector3(d, d, d));
            }
        }

        internal override bool Overlaps(Collider other)
        {
            SphereCollider sphere = other as SphereCollider;
            return sphere != null && Overlaps(sphere.worldCenter, sphere.worldRadius);
        }

        internal override bool Overlaps(Vector3 center, float radius)
        {
            float r = worldRadius + radius;
            return (worldCenter - center).sqrMagnitude < r * r;
        }

        // Ray against sphere; a ray that starts inside does not hit (as in the engine).
        internal override bool Raycast(Ray ray, float maxDistance, out RaycastHit hit)
        {
            hit = new RaycastHit();
            Vector3 dir = ray.direction.normalized;
            Vector3 c = worldCenter;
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
