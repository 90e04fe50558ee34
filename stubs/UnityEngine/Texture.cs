// Stand-in for Unity's UnityEngine.Texture (engine not available here).
namespace UnityEngine
{
    public class Texture : Object
    {
        int textureWidth;
        int textureHeight;

        public Texture()
        {
        }

        // Stand-in only: a texture of that size (no pixels are kept).
        public Texture(int width, int height)
        {
            textureWidth = width;
            textureHeight = height;
        }

        public virtual int width
        {
            get { return textureWidth; }
            set { textureWidth = value; }
        }

        public virtual int height
        {
            get { return textureHeight; }
            set { textureHeight = value; }
        }
    }
}
