/// <summary>
/// What a premium shop reward grants: currency or ships.
/// </summary>
public enum PremiumRewardCategory
{
    Currency,
    Ships
}
