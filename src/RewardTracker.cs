using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Rewards earned during a round. It is kept across scene loads so the menu can show them after
/// the battle.
/// </summary>
public class RewardTracker : MonoBehaviour
{
    /// <summary>
    /// Every reward that can be earned ("Kill", "Landing", ...), found by name.
    /// </summary>
    public List<RewardItem> _rewards = new List<RewardItem>();

    private List<RewardItem> _recivedRewards = new List<RewardItem>();

    void Awake()
    {
        DontDestroyOnLoad(gameObject);
    }

    // A reward already received at that level is counted once more; null for an unknown name.
    public RewardItem AddReward(string name, int level, bool addEarnings)
    {
        RewardItem reward = _rewards.Find(r => r.GetName() == name);
        if (reward == null)
            return null;

        RewardItem recived = _recivedRewards.Find(r => r.GetName() == name && (int)r.GetRewardMultiplayer() == level);
        if (recived == null)
        {
            recived = new RewardItem(reward);
            recived.SetRewardMultiplayer(level);
            _recivedRewards.Add(recived);
        }
        recived.IncermentCount(1);

        if (addEarnings)
        {
            CurrencyBehaviour currency = FindObjectOfType<CurrencyBehaviour>();
            if (currency != null)
            {
                foreach (CurrencyCost cost in reward.GetEarnings())
                {
                    currency.AddCurrency(cost.Type, recived.GetRewardValue(cost.Type));
                }
            }
        }

        return recived;
    }

    public List<RewardItem> GetRewards()
    {
        return _recivedRewards;
    }

    public bool AnyRewardsRecived()
    {
        return _recivedRewards.Count > 0;
    }
}
