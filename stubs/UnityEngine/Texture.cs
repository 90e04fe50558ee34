// Stand-in for Unity's UnityEngine.Texture (engine not available here).
namespace UnityEngine
{
    public class Texture : Object
    {
        // Stand-in only: a texture of that size (no pixels are kept).
        public Texture(int width, int height)
        {
            this.width = width;
            this.height = height;
        }

        public int width { get; private set; }

        public int height { get; private set; }
    }
}
