// Stand-in for Unity's UnityEngine.UI.Button (engine not available here).
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class Button : Selectable
    {
        public UnityEvent onClick = new UnityEvent();
    }
}
