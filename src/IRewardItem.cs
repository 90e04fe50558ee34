using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;

/// <summary>
/// What a reward row in the menu shows.
/// </summary>
public interface IRewardItem
{
    string GetName();

    Sprite GetIcon();

    int GetRewardCount();

    ObscuredInt GetRewardMultiplayer();

    bool DisplayMultiplayer();
}
