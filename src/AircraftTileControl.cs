using UnityEngine;

/// <summary>
/// Tilt steering switch of the vehicle; off while landing (EnableTile).
/// </summary>
public class AircraftTileControl : MonoBehaviour
{
    public bool EnableTile = true;
}
