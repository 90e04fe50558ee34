// Stand-in for Unity's UnityEngine.UI.Graphic (engine not available here).
namespace UnityEngine.UI
{
    public class Graphic : MonoBehaviour
    {
        public Color color = Color.white;
    }
}
