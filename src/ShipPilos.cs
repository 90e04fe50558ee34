using System;
using UnityEngine;

/// <summary>
/// A pylon mount point of a ship model; missile weapons hang their pilons here.
/// </summary>
[Serializable]
public class ShipPilos
{
    public GameObject Pilon;
}
