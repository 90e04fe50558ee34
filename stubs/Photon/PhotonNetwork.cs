// Stand-in for Photon PUN classic's PhotonNetwork (one client alone, no Photon server; the host adds rooms and players).
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public static class PhotonNetwork
{
    static PhotonPlayer _player;
    static Room _room;
    static readonly List<PhotonPlayer> _others = new List<PhotonPlayer>();
    static readonly List<RoomInfo> _roomList = new List<RoomInfo>();
    static readonly Dictionary<int, PhotonView> _views = new Dictionary<int, PhotonView>();
    static int _lastPlayerId;
    static int _lastViewId;

    static PhotonNetwork()
    {
        EngineHost.Cleared += Reset;
        Reset();
    }

    static void Reset()
    {
        _lastPlayerId = 1;
        _player = new PhotonPlayer(1, string.Empty, true);
        _room = null;
        _others.Clear();
        _roomList.Clear();
        _views.Clear();
        _lastViewId = 0;
    }

    public static PhotonPlayer player
    {
        get { return _player; }
    }

    public static Room room
    {
        get { return _room; }
    }

    internal static PhotonPlayer[] playerList
    {
        get
        {
            List<PhotonPlayer> all = new List<PhotonPlayer>();
            all.Add(_player);
            all.AddRange(_others);
            return all.ToArray();
        }
    }

    // No server to measure against.
    public static int GetPing()
    {
        return 0;
    }

    /// <summary>
    /// The room is set at once here, where PUN has it only after the server answers.
    /// </summary>
    public static bool CreateRoom(string roomName)
    {
        _room = new Room(roomName, new Hashtable());
        _room.playerCount = 1 + _others.Count;
        return true;
    }

    /// <summary>
    /// A name not on the host's list gives false here, while PUN sends the join for any name.
    /// </summary>
    public static bool JoinRoom(string roomName)
    {
        foreach (RoomInfo info in _roomList)
        {
            if (info.name == roomName)
            {
                _room = new Room(info.name, new Hashtable(info.customProperties));
                _room.maxPlayers = info.maxPlayers;
                _room.playerCount = 1 + _others.Count;
                return true;
            }
        }
        return false;
    }

    // Stand-in only: another player joins the room.
    public static PhotonPlayer HostAddPlayer(string name)
    {
        PhotonPlayer p = new PhotonPlayer(++_lastPlayerId, name, false);
        _others.Add(p);
        if (_room != null)
            _room.playerCount = 1 + _others.Count;
        return p;
    }

    // Stand-in only: a room on the server's list.
    public static void HostAddRoom(RoomInfo room)
    {
        _roomList.Add(room);
    }

    /// <summary>
    /// IDs here count up from 1 for every owner, not in PUN's per-player blocks.
    /// </summary>
    internal static int AllocateViewID(PhotonView view)
    {
        do
            _lastViewId++;
        while (_views.ContainsKey(_lastViewId));
        _views[_lastViewId] = view;
        return _lastViewId;
    }

    internal static void SetViewID(PhotonView view, int oldId, int newId)
    {
        PhotonView registered;
        if (_views.TryGetValue(oldId, out registered) && registered == (object)view)
            _views.Remove(oldId);
        if (newId != 0)
            _views[newId] = view;
    }

    internal static PhotonView FindView(int viewID)
    {
        PhotonView view;
        if (_views.TryGetValue(viewID, out view) && view != null)
            return view;
        return null;
    }
}
