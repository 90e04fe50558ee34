// Stand-in for Photon PUN classic's PhotonPlayer (a player of the room; ID 1 is this client).
using System.Collections;

public class PhotonPlayer
{
    readonly int _id;
    readonly bool _isLocal;
    readonly Hashtable _customProperties = new Hashtable();

    internal PhotonPlayer(int id, string name, bool isLocal)
    {
        _id = id;
        _isLocal = isLocal;
        this.name = name;
    }

    public int ID
    {
        get { return _id; }
    }

    public string name { get; set; }

    public bool isLocal
    {
        get { return _isLocal; }
    }

    public Hashtable customProperties
    {
        get { return _customProperties; }
    }

    public void SetCustomProperties(Hashtable propertiesToSet)
    {
        // src often passes customProperties itself, already changed in place.
        if (propertiesToSet == _customProperties)
            return;
        foreach (DictionaryEntry entry in propertiesToSet)
            _customProperties[entry.Key] = entry.Value;
    }

    public static PhotonPlayer Find(int ID)
    {
        foreach (PhotonPlayer p in PhotonNetwork.playerList)
        {
            if (p.ID == ID)
                return p;
        }
        return null;
    }
}
