using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Named round statistics ("Kills", "Deaths", ...). It is kept across scene loads so the menu can
/// show them after the battle.
/// </summary>
public class StatisticTracker : MonoBehaviour
{
    public List<StatisticLabel> _labels = new List<StatisticLabel>();

    void Awake()
    {
        DontDestroyOnLoad(gameObject);
    }

    public void AddStatisticValue(string name, int value)
    {
        StatisticLabel label = GetLabel(name);
        if (label == null)
        {
            label = new StatisticLabel();
            label._name = name;
            _labels.Add(label);
        }
        label._value += value;
    }

    public StatisticLabel GetLabel(string name)
    {
        return _labels.Find(l => l._name == name);
    }
}

[Serializable]
public class StatisticLabel
{
    public string _name;
    public float _value;
}
