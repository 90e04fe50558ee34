// Stand-in for Unity's UnityEngine.Material (engine not available here).
namespace UnityEngine
{
    public class Material : Object
    {
        public Material()
        {
        }

        public Material(Material source)
        {
            name = source.name + " (Instance)";
        }
    }
}
