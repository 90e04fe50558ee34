// Stand-in for Photon PUN classic's RoomInfo (an entry of the room list).
using System.Collections;

public class RoomInfo
{
    readonly string _name;
    readonly Hashtable _customProperties;

    public RoomInfo(string name, Hashtable props)
    {
        _name = name;
        _customProperties = props ?? new Hashtable();
    }

    public string name
    {
        get { return _name; }
    }

    public Hashtable customProperties
    {
        get { return _customProperties; }
    }

    public int playerCount { get; set; }

    public byte maxPlayers { get; set; }
}
