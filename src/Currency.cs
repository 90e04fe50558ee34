using System;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;

/// <summary>
/// One currency of the wallet: its amount and icons.
/// </summary>
[Serializable]
public class Currency
{
    public CurrencyType Type;
    public Sprite Icon;
    public Sprite BigIcon;
    public ObscuredInt Value;

    public void AddValue(int value)
    {
        Value = (int)Value + value;
    }
}
