// Stand-in for Unity's UnityEngine.Camera (engine not available here).
namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float fieldOfView = 60f;

        // The first enabled camera tagged "MainCamera" on an active object of the scene.
        public static Camera main
        {
            get
            {
                foreach (Object o in EngineHost.FindInScene(typeof(Camera), false))
                    if (((Camera)o).enabled && ((Camera)o).CompareTag("MainCamera"))
                        return (Camera)o;
                return null;
            }
        }

        public float aspect
        {
            get { return (float)Screen.width / Screen.height; }
        }
    }
}
