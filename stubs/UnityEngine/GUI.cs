// Stand-in for Unity's UnityEngine.GUI (immediate-mode GUI; no screen here).
using System.Collections.Generic;

namespace UnityEngine
{
    public static class GUI
    {
        // Stand-in only: one texture drawn this frame.
        public struct DrawCall
        {
            public Rect position;
            public Texture image;
            public ScaleMode scaleMode;
            public Color color;
        }

        public static Color color = Color.white;

        // Stand-in only: what was drawn during the last frame's OnGUI.
        public static readonly List<DrawCall> Drawn = new List<DrawCall>();

        public static void DrawTexture(Rect position, Texture image, ScaleMode scaleMode, bool alphaBlend, float imageAspect)
        {
            Drawn.Add(new DrawCall { position = position, image = image, scaleMode = scaleMode, color = color });
        }

        internal static void BeginFrame()
        {
            Drawn.Clear();
        }

        internal static void Reset()
        {
            Drawn.Clear();
            color = Color.white;
        }
    }
}
