/// <summary>
/// Currency kinds; the enum value picks the Currency entry in a wallet.
/// </summary>
public enum CurrencyType
{
    SOFT,
    HARD,
    EXPIRIENCE
}
