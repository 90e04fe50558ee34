using UnityEngine;

/// <summary>
/// The paint a "Color" item puts on a ship (see ShipCamo).
/// </summary>
public class ItemShipCamouflage : MonoBehaviour
{
    public Material Camouflage;
}
