// Stand-in for the HUD-marker asset's bl_HudInfo (settings of one marker).
using System;
using UnityEngine;

[Serializable]
public class bl_HudInfo
{
    public string m_Text;
    public Color m_Color = Color.white;
    public float m_MaxSize;
    public bool ShowDistance = true;
    public bool ShowDynamically = true;
    public bool Hide;
    public bl_HudArrow Arrow = new bl_HudArrow();
}
