using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Keeps the analytics events of the session ("Kill", "Death", ...) with their data.
/// </summary>
public class AnalyticsBehaviour : MonoBehaviour
{
    public static AnalyticsBehaviour Instance;

    private List<KeyValuePair<string, Dictionary<string, object>>> _events = new List<KeyValuePair<string, Dictionary<string, object>>>();

    void Awake()
    {
        Instance = this;
    }

    public void AddEvent(string name, Dictionary<string, object> data)
    {
        _events.Add(new KeyValuePair<string, Dictionary<string, object>>(name, data));
    }
}
