// Stand-in for Photon PUN classic's Room (the room this client is in).
using System.Collections;

public class Room : RoomInfo
{
    public Room(string name, Hashtable props) : base(name, props)
    {
    }

    public void SetCustomProperties(Hashtable propertiesToSet)
    {
        // src often passes customProperties itself, already changed in place.
        if (propertiesToSet == customProperties)
            return;
        foreach (DictionaryEntry entry in propertiesToSet)
            customProperties[entry.Key] = entry.Value;
    }
}
