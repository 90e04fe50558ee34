// Stand-in for Unity's UnityEngine.Sprite (engine not available here).
namespace UnityEngine
{
    public class Sprite : Object
    {
        // Stand-in only: the host makes sprites directly (the engine imports them).
        public Sprite(string name)
        {
            this.name = name;
        }
    }
}
