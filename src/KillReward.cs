using System;
using System.Collections.Generic;

/// <summary>
/// Reward for destroying an offline target (VehShip.OfflineKill): the reward's name and level, and
/// the currencies it pays.
/// </summary>
[Serializable]
public class KillReward
{
    public string _rewardName;
    public int _level = 1;
    public List<CurrencyType> _rewardCosts = new List<CurrencyType>();

    public List<CurrencyType> GetRewardCosts()
    {
        return _rewardCosts;
    }
}
