using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Kill feed: one line per kill, newest last, at most _maxLines.
/// </summary>
public class KillLogUI : MonoBehaviour
{
    public Text _logText;
    public int _maxLines = 5;

    [HideInInspector]
    public List<string> Lines = new List<string>();

    /// <summary>
    /// VehShip.KillMessage_MP passes the shooter first, then the victim's owner; a suicide passes
    /// the same player twice and no weapon. A craft without a player (AI) shot down by the local
    /// player gives the same player twice with the weapon.
    /// </summary>
    public void LogKill(PhotonPlayer killer, PhotonPlayer victim, string weapon)
    {
        string line;
        if (string.IsNullOrEmpty(weapon))
            line = PlayerName(victim) + " [x]";
        else if (killer == victim)
            line = PlayerName(killer) + " [" + weapon + "]";
        else
            line = PlayerName(killer) + " [" + weapon + "] " + PlayerName(victim);

        Lines.Add(line);
        if (Lines.Count > _maxLines)
            Lines.RemoveAt(0);

        if (_logText != null)
            _logText.text = string.Join("\n", Lines.ToArray());
    }

    string PlayerName(PhotonPlayer player)
    {
        return player != null ? player.name : string.Empty;
    }
}
