using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The maps of the game, found by name. A name not in the list gives the "Unknown" entry.
/// </summary>
public class LevelSystem : MonoBehaviour
{
    public List<Level> _levels = new List<Level>();

    public Level GetLevelByName(string name)
    {
        Level level = _levels.Find(l => l._name == name);
        if (level == null)
            level = _levels.Find(l => l._name == "Unknown");
        return level;
    }
}
