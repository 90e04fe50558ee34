/*
 * Adds up the soft-currency earnings of every reward received this round, with their multipliers,
 * and lets the panel hide itself.
 */
using UnityEngine;

public class MainMenuUiRewardCalculatorBehaviour : MonoBehaviour
{
    /// <summary>
    /// Soft coins earned by the round's rewards. RewardTracker has already credited them.
    /// </summary>
    public int GetTotalCoinsAward()
    {
        int totalCoins = 0;
        RewardTracker rewardTracker = FindObjectOfType<RewardTracker>();
        // With no RewardTracker in the scene the total is 0.
        if (rewardTracker == null)
            return totalCoins;

        foreach (RewardItem reward in rewardTracker.GetRewards())
        {
            foreach (CurrencyCost earning in reward.GetEarningsWithMultiplayer())
            {
                // Earnings in any other currency are left out of the total.
                if (earning.Type == CurrencyType.SOFT)
                    totalCoins += earning.Cost;
            }
        }
        return totalCoins;
    }

    public void Close()
    {
        gameObject.SetActive(false);
    }
}
