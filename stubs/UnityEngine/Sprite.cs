// Stand-in for Unity's UnityEngine.Sprite (engine not available here).
namespace UnityEngine
{
    public class Sprite : Object
    {
        public Texture texture;

        // Stand-in only: the host makes sprites directly (the engine imports them).
        public Sprite()
        {
        }

        public Sprite(string name)
        {
            this.name = name;
        }
    }
}
