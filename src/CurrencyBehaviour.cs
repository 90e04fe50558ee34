using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The player's wallet: soft and hard currency and experience.
/// </summary>
public class CurrencyBehaviour : MonoBehaviour
{
    public List<Currency> _currencies = new List<Currency>();

    public Currency GetCurency(CurrencyType type)
    {
        foreach (Currency currency in _currencies)
        {
            if (currency.Type == type)
                return currency;
        }
        return null;
    }

    public void AddCurrency(CurrencyType type, int value)
    {
        GetCurency(type).AddValue(value);
    }
}
