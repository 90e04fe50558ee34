using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The player's profile: name, status, rank table, consumables and the saved loadout string.
/// Filled from the game server's profile answer.
/// </summary>
public class BB_PlayerInfo : MonoBehaviour
{
    public static BB_PlayerInfo instance;

    public bool _vip;
    public bool _moderator;

    public float _moneyFromKill = 1f;

    // Set when the profile must be asked for again when the hangar starts.
    public bool _needToresetProfile;

    // Experience at which each rank begins; entry 0 is rank 1.
    public List<int> _rankExpiriences = new List<int>();
    // Icon of each rank; entry 0 is rank 1.
    public List<Sprite> _rankIcons = new List<Sprite>();

    // Count of each consumable slot.
    public int[] _consumables = new int[0];

    private string _lastEquip = string.Empty;

    void Awake()
    {
        instance = this;
    }

    public void LoadProfile(ProfileJson profile)
    {
        _vip = profile.vip;
        _moderator = profile.moderator;
        _lastEquip = profile.smx;
    }

    public string GetLastEquip()
    {
        return _lastEquip;
    }

    public void SetLastEquip(string smx)
    {
        _lastEquip = smx;
    }

    public bool GetVIPStatus()
    {
        return _vip;
    }

    public bool GetModeratorStatus()
    {
        return _moderator;
    }

    public int RecalculateLevel(int experience)
    {
        int level = 0;
        foreach (int e in _rankExpiriences)
        {
            if (experience >= e)
                level++;
        }
        return level;
    }

    public int GetRankExpiriences(int level)
    {
        return _rankExpiriences[level - 1];
    }

    public Sprite GetRankIconSprite(int rank)
    {
        if (rank < 1 || rank > _rankIcons.Count)
            return null;

        return _rankIcons[rank - 1];
    }

    public int FindBuyedItem(string idx)
    {
        PlayerInventoryItem item = FindObjectOfType<BlackBirdPlayerInventory>().GetAllPlayerItems().Find(i => i._id == idx);
        return item != null ? item._level : 0;
    }

    public bool CanUseConsumables(int index)
    {
        return _consumables[index] > 0;
    }

    public void SpendConsumables(int index, int count)
    {
        _consumables[index] -= count;
    }

    /// <summary>
    /// Battle kills and their money go to the game server; the profile is asked for again when the
    /// hangar starts.
    /// </summary>
    public void AddKillRewards(int frags, int money)
    {
        if (GlobalSettings.DatabaseMode == DatabaseMode.OFFLINE || PhpVersionTest.I == null)
            return;

        PhpVersionTest.I.AddKillRewards(frags, money);
        _needToresetProfile = true;
    }

    /// <summary>
    /// Sends the requests queued while the profile was parsed (the loadout save among them).
    /// </summary>
    public void CheckOperation()
    {
        BB_RequestOperator.instance.StartOperator();
    }

    /// <summary>
    /// Brings the wallet to the profile's money and gold and rebuilds the aircraft list.
    /// </summary>
    public void ResetMainUI()
    {
        ProfileJson profile = Kostyl.profile_from_json;

        CurrencyBehaviour currency = FindObjectOfType<CurrencyBehaviour>();
        currency.AddCurrency(CurrencyType.SOFT, profile.money - (int)currency.GetCurency(CurrencyType.SOFT).Value);
        currency.AddCurrency(CurrencyType.HARD, profile.gold - (int)currency.GetCurency(CurrencyType.HARD).Value);

        MainMenuUiAircraftSliderMenu slider = FindObjectOfType<MainMenuUiAircraftSliderMenu>();
        if (slider != null)
            slider.GenerateScrollView();
    }
}
