using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Price of the item on the same prefab.
/// </summary>
public class CurrencyOffer : MonoBehaviour
{
    public List<CurrencyCost> _costs = new List<CurrencyCost>();

    /// <summary>
    /// Sum of all the price amounts; used to rank items from cheap to expensive.
    /// </summary>
    public int GetCostMagnitude()
    {
        int magnitude = 0;
        foreach (CurrencyCost cost in _costs)
        {
            magnitude += cost.Cost;
        }
        return magnitude;
    }
}
