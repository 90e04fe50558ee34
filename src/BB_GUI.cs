/*
 * Helpers for immediate-mode GUI: setting GUI.color and drawing a texture centered on a point at
 * its own size.
 */
using UnityEngine;

[AddComponentMenu("Black Bird/Systems/BB_GUI")]
public class BB_GUI : MonoBehaviour {
    public static BB_GUI instance;
    public void Awake()
    {
        instance = this;
    }

    /// <summary>
    /// Replaces all four components of GUI.color, which tints later GUI drawing, and returns the
    /// result; alpha defaults to opaque.
    /// </summary>
    public Color SetCustomColor(float r, float g, float b, float a = 1)
    {
        Color guiColor = GUI.color;

        guiColor.r = r;
        guiColor.g = g;
        guiColor.b = b;
        guiColor.a = a;

        GUI.color = guiColor;
        return GUI.color;
    }


    /// <summary>
    /// Centers the texture on (x, y) using integer halves: a 101-wide texture at x 200 starts at
    /// 150. Must run inside OnGUI.
    /// </summary>
    public void DrawElement(Texture el, int x, int y, float aspect = 1f)
    {
        GUI.DrawTexture(new Rect(
                x - el.width / 2,
                 y - el.height / 2,
                 el.width,
				el.height
                ),
                el,ScaleMode.ScaleToFit,
				true,
                aspect
                );
    }
    /// <summary>
    /// Builds the same rect as DrawElement but uses ScaleAndCrop, so a differing aspect crops
    /// instead of fitting.
    /// </summary>
    public void DrawElementCenter(Texture el, int x, int y, float aspect = 1f)
    {
        GUI.DrawTexture(new Rect(
                x - el.width / 2,
                y - el.height / 2,
                el.width,
                el.height
                ),
                el, ScaleMode.ScaleAndCrop,
                true,
                aspect
                );
    }
}
