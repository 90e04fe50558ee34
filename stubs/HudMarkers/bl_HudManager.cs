// Stand-in for the HUD-marker asset's bl_HudManager (keeps the markers; nothing is drawn here).
using System.Collections.Generic;
using UnityEngine;

public class bl_HudManager : MonoBehaviour
{
    public static bl_HudManager instance;

    public Transform LocalPlayer;
    public List<bl_HudInfo> HudList = new List<bl_HudInfo>();

    void Awake()
    {
        instance = this;
    }

    public void CreateHud(bl_HudInfo info)
    {
        HudList.Add(info);
    }
}
