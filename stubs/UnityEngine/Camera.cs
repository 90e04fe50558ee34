// Stand-in for Unity's UnityEngine.Camera (engine not available here).
using System.Collections.Generic;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float fieldOfView = 60f;
        public float nearClipPlane = 0.3f;
        public float farClipPlane = 1000f;
        public float depth;

        // The first enabled camera tagged "MainCamera" on an active object of the scene.
        public static Camera main
        {
            get
            {
                foreach (Camera c in allCameras)
                    if (c.CompareTag("MainCamera"))
                        return c;
                return null;
            }
        }

        public static Camera[] allCameras
        {
            get
            {
                List<Camera> list = new List<Camera>();
                foreach (Object o in EngineHost.FindInScene(typeof(Camera), false))
                    if (((Camera)o).enabled)
                        list.Add((Camera)o);
                return list.ToArray();
            }
        }

        public int pixelWidth
        {
            get { return Screen.width; }
        }

        public int pixelHeight
        {
            get { return Screen.height; }
        }

        public float aspect
        {
            get { return (float)pixelWidth / pixelHeight; }
        }

        // Pinhole projection: x, y in pixels from the bottom left, z the depth along the view.
        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 v = transform.InverseTransformPoint(position);
            float half = Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
            if (v.z == 0f)
                return new Vector3(pixelWidth * 0.5f, pixelHeight * 0.5f, 0f);
            float x = v.x / (v.z * half * aspect);
            float y = v.y / (v.z * half);
            return new Vector3((x + 1f) * 0.5f * pixelWidth, (y + 1f) * 0.5f * pixelHeight, v.z);
        }

        public Ray ScreenPointToRay(Vector3 position)
        {
            float half = Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
            float x = (position.x / pixelWidth * 2f - 1f) * half * aspect;
            float y = (position.y / pixelHeight * 2f - 1f) * half;
            return new Ray(transform.position, transform.TransformDirection(new Vector3(x, y, 1f)));
        }
    }
}
