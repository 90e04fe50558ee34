/// <summary>
/// How a premium shop item is paid for: free, through ads, or with real money.
/// </summary>
public enum PremiumRewardPrice
{
    Free,
    ByAds,
    ByReal
}
