using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Price of the item on the same prefab.
/// </summary>
public class CurrencyOffer : MonoBehaviour
{
    public List<CurrencyCost> _costs = new List<CurrencyCost>();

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
