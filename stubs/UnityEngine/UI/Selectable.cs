// Stand-in for Unity's UnityEngine.UI.Selectable (engine not available here).
namespace UnityEngine.UI
{
    public class Selectable : MonoBehaviour
    {
        public bool interactable = true;

        // The selectable last selected (the engine's event system keeps this).
        public static Selectable currentSelected { get; private set; }

        public void Select()
        {
            currentSelected = this;
        }
    }
}
