using UnityEngine;

/// <summary>
/// Pilot of a vehicle. The global player is the local player's own craft; a net player is a copy
/// of a craft another player owns.
/// </summary>
public class Player : MonoBehaviour
{
    // Team of an AI craft, and the initial team of a player.
    public int _team = 0;

    [HideInInspector]
    public VehShip Vehicle;

    public bool IsGlobalPlayer
    {
        get
        {
            PhotonView view = GetComponent<PhotonView>();
            return view != null && view.ownerId == PhotonNetwork.player.ID && GetComponent<AritifitialInteligence>() == null;
        }
    }

    public bool IsNetPlayer
    {
        get
        {
            PhotonView view = GetComponent<PhotonView>();
            return view != null && view.ownerId != 0 && view.ownerId != PhotonNetwork.player.ID;
        }
    }

    public int _Team
    {
        get
        {
            return Plyer_GetTeam();
        }
    }

    void Start()
    {
        if (IsGlobalPlayer && GameMode.instance != null)
        {
            GameMode.instance.GlobalPlayer = this;
        }
    }

    /// <summary>
    /// A networked craft is on its owner's "team" property; an AI craft, or a player before the
    /// property is published, on the field.
    /// </summary>
    public int Plyer_GetTeam()
    {
        PhotonView view = GetComponent<PhotonView>();
        if (view != null && view.owner != null && view.owner.customProperties.ContainsKey("team"))
        {
            return (int)view.owner.customProperties["team"];
        }

        return _team;
    }

    public void Plyer_SetTeam(int team)
    {
        _team = team;
    }

    public int TeamInitial()
    {
        return _team;
    }

    public void OnDeath()
    {
    }
}
