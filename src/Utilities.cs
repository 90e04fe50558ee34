using System;
using System.Globalization;
using UnityEngine;

public static class Utilities
{
    public static void Collec()
    {
        GC.Collect();
    }

    /// <summary>
    /// Pitch (x) and yaw (y) in degrees that turn from's heading toward the target.
    /// </summary>
    public static Vector3 GetAngleToTarget(Transform from, Vector3 target)
    {
        Vector3 look = Quaternion.LookRotation(target - from.position).eulerAngles;
        Vector3 current = from.eulerAngles;

        return new Vector3(Mathf.DeltaAngle(current.x, look.x), Mathf.DeltaAngle(current.y, look.y), 0f);
    }

    /// <summary>
    /// The menu/hangar scene is the one with the hangar customizer (the battle's has isHangar off).
    /// </summary>
    public static bool IsMainMenu()
    {
        return BB_Customizer.instance != null && BB_Customizer.instance.isHangar;
    }

    public static RoundType GetRounType()
    {
        return (RoundType)GameMode.instance.GetCurrentMode();
    }

    public static Sprite GetRankIcon(int level)
    {
        return BB_PlayerInfo.instance.GetRankIconSprite(level);
    }

    public static string TimeStampToTimeString(TimeSpan ts)
    {
        return string.Format("{0:00}:{1:00}:{2:00}", (int)ts.TotalHours, ts.Minutes, ts.Seconds);
    }

    // "rrggbbaa" without "#", for example "ffa500ff" is orange.
    public static Color HexToColor(string hex)
    {
        float[] c = new float[4];
        for (int i = 0; i < 4; i++)
            c[i] = int.Parse(hex.Substring(i * 2, 2), NumberStyles.HexNumber) / 255f;

        return new Color(c[0], c[1], c[2], c[3]);
    }
}
