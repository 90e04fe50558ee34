// Stand-in for Unity's UnityEngine.PlayerPrefs (engine not available here; kept in memory).
using System.Collections.Generic;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        private static readonly Dictionary<string, object> _values = new Dictionary<string, object>();

        static PlayerPrefs()
        {
            EngineHost.Cleared += OnCleared;
        }

        public static string GetString(string key, string defaultValue = "")
        {
            object value;
            return _values.TryGetValue(key, out value) && value is string ? (string)value : defaultValue;
        }

        public static void SetString(string key, string value)
        {
            _values[key] = value;
        }

        private static void OnCleared()
        {
            _values.Clear();
        }

        // Kept in memory only: nothing to write.
        public static void Save()
        {
        }
    }
}
