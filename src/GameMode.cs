using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Round controller: the targets of the round, the local player, the round type and the respawn
/// points.
/// </summary>
public class GameMode : MonoBehaviour
{
    public static GameMode instance;

    // Round type when not in a room (the room's "prop" property otherwise).
    public RoundType _roundType = RoundType.BB_DEATHMATCH;

    public Transform[] _respawnPoints;

    [HideInInspector]
    public Player GlobalPlayer;

    private List<Targetable> _targets = new List<Targetable>();

    public List<Targetable> Targets
    {
        get
        {
            return _targets;
        }
    }

    void Awake()
    {
        instance = this;
    }

    public void AddTarget(Targetable t)
    {
        if (!_targets.Contains(t))
            _targets.Add(t);
    }

    public void RemoveTarget(Targetable t)
    {
        _targets.Remove(t);
    }

    public Targetable FindTargetByGameObject(GameObject go)
    {
        return _targets.Find(t => t.gameObject == go);
    }

    public int GetCurrentMode()
    {
        if (PhotonNetwork.room != null && PhotonNetwork.room.customProperties.ContainsKey("prop"))
        {
            return (int)PhotonNetwork.room.customProperties["prop"];
        }

        return (int)_roundType;
    }

    public Transform GetRepawnPoint()
    {
        return _respawnPoints[Random.Range(0, _respawnPoints.Length)];
    }
}
