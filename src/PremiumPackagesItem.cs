/*
 * Serializable data for a premium package: its name, description, discount, unlimited flag, and
 * the currencies, ships and items it lists.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class PremiumPackagesItem
{
    // Store product ID.
    public string Name;
    public string Description;
    public float DiscountValue;
    public bool IsUnlimited;
    public List<CurrencyCost> Currencies = new List<CurrencyCost>();
    public List<BB_Item> Ships = new List<BB_Item>();
    public List<BB_Item> Items = new List<BB_Item>();
}
