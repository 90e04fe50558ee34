// Stand-in for Unity's UnityEngine.Physics (engine not available here).
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Physics
    {
        // Enabled colliders of active objects in the scene.
        internal static List<Collider> ActiveColliders()
        {
            List<Collider> list = new List<Collider>();
            foreach (Object o in EngineHost.FindInScene(typeof(Collider), false))
                if (((Collider)o).enabled)
                    list.Add((Collider)o);
            return list;
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity)
        {
            return Raycast(new Ray(origin, direction), out hitInfo, maxDistance);
        }

        // The nearest hit among the enabled colliders of active objects (triggers included).
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity)
        {
            hitInfo = new RaycastHit();
            bool found = false;
            foreach (Collider c in ActiveColliders())
            {
                RaycastHit hit;
                if (c.Raycast(ray, maxDistance, out hit) && (!found || hit.distance < hitInfo.distance))
                {
                    hitInfo = hit;
                    found = true;
                }
            }
            return found;
        }

        public static bool Linecast(Vector3 start, Vector3 end, out RaycastHit hitInfo)
        {
            Vector3 d = end - start;
            return Raycast(new Ray(start, d), out hitInfo, d.magnitude);
        }
    }
}
