// Stand-in for the HUD-marker asset's bl_HudArrow (off-screen arrow settings of a marker).
using System;

[Serializable]
public class bl_HudArrow
{
    public bool ShowArrow = true;
}
