/// <summary>
/// Kind of premium reward: a currency amount or a random item.
/// </summary>
public enum PremiumRewardType
{
    Currency,
    RandomItem
}
