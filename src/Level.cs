using System;
using I2.Loc;
using UnityEngine;

/// <summary>
/// Description of one map.
/// </summary>
[Serializable]
public class Level
{
    public string _name;

    public Sprite _serverImage;

    public string LocalizedName
    {
        get { return ScriptLocalization.Get(_name); }
    }
}
