using System;

/// <summary>
/// An amount of one currency (a price or an earning).
/// </summary>
[Serializable]
public class CurrencyCost
{
    public CurrencyType Type;
    public int Cost;
}
