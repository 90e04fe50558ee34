/*
 * Describes a reward by name, icon, count and per-currency earnings, plus a multiplier that scales
 * those earnings; RewardMessage bundles a title, text and sprite for a popup. The value for one
 * currency is the first matching cost times the multiplier. The list form also multiplies that
 * value by the count.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

using CodeStage.AntiCheat.ObscuredTypes;
using CodeStage.AntiCheat.Detectors;
using I2.Loc;

[Serializable]
public class RewardItem : IRewardItem
{
    [Header("Name (ID)")]
    public string _name;
    [Header("Icon")]
    public Sprite _icon;
    /// <summary>
    /// This field is neither public nor marked SerializeField, so Unity does not serialize it. It
    /// is set only through the constructors and IncermentCount.
    /// </summary>
    int _rewardCount;
    [Header("Earning reward")]
    public List<CurrencyCost> _EarningMoney;

    [Header("Display multiplayer as level")]
    public bool _displayMultiplayer;
    /// <summary>
    /// Starts at 1 and is not copied by the cloning constructor, so a clone always begins with a
    /// multiplier of 1.
    /// </summary>
    ObscuredInt _rewardMultiplayer = 1;
		
    public RewardItem(string name, int rewardCount) 
	{
        _name = name;
        _rewardCount = rewardCount;
    }

    public RewardItem(RewardItem clone) 
	{
        _name = clone.GetName();
        _rewardCount = clone.GetRewardCount();
        // The clone shares the same list object as the source rather than a copy of it.
        _EarningMoney = clone.GetEarnings();
        _icon = clone.GetIcon();
        _displayMultiplayer = clone.DisplayMultiplayer();
    }

    public string GetName() 
	{
        return _name;
    }

    public string GetDisplayName() 
	{
        return I2.Loc.ScriptLocalization.Get(GetName());
    }

    public Sprite GetIcon() 
	{
        return _icon;
    }

    public int GetRewardCount() 
	{
        return _rewardCount;
    }

    public ObscuredInt GetRewardMultiplayer() 
	{
        return _rewardMultiplayer;
    }

    public void SetRewardMultiplayer(int multiplayer=1) 
	{
        _rewardMultiplayer = multiplayer;
    }

    /// <summary>
    /// Returns 0 when no entry has the currency type; with duplicate types only the first entry
    /// counts. Example: Cost 50 and multiplier 2 give 100.
    /// </summary>
    public ObscuredInt GetRewardValue(CurrencyType rewardType)
    {
        ObscuredInt rewardValue=0;
        foreach (CurrencyCost _item in _EarningMoney) 
		{
            if (_item.Type == rewardType)
            {
                rewardValue = _item.Cost;
                break;
            }
            
        }
        return (ObscuredInt)(rewardValue * (int)_rewardMultiplayer);
    }

    public void IncermentCount(int countIncrement) 
	{
        _rewardCount += countIncrement;
    }

    public List<CurrencyCost> GetEarnings() 
	{
        return _EarningMoney;
    }

    public List<CurrencyCost> GetEarningsWithMultiplayer() 
	{
        List<CurrencyCost> currencytWithMultiplayer = new List<CurrencyCost>();
        foreach (CurrencyCost currency in GetEarnings()) {
            CurrencyCost currencyCost = new CurrencyCost();
            // Example: Cost 50, multiplier 2 and count 3 give 300.
            currencyCost.Cost = GetRewardValue(currency.Type) * GetRewardCount();
            currencyCost.Type = currency.Type;
            currencytWithMultiplayer.Add(currencyCost);
        }
        return currencytWithMultiplayer;
    }

    public bool DisplayMultiplayer() 
	{
        return _displayMultiplayer;
    }

}

[Serializable]
public class RewardMessage
{
    public string _title;
    public string _description;
    public Sprite _ImageSprite;

    public RewardMessage(string title, string description, Sprite image)
    {
        _title = title;
        _description = description;
        _ImageSprite = image;
    }
}
