using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A carrier ships land on (tagged "Mothership"). LandingWay runs from the approach point to the
/// touch-down point.
/// </summary>
public class Mothership : MonoBehaviour
{
    public List<Transform> LandingWay = new List<Transform>();

    // Ship in landing range, ship landing, ships landed.
    [HideInInspector]
    public VehShip _landingDetectedShip;

    [HideInInspector]
    public VehShip _landingShip;

    [HideInInspector]
    public List<VehShip> _landedShips = new List<VehShip>();

    public void SetLandingDetected(VehShip ship)
    {
        _landingDetectedShip = ship;
    }

    public void SetLandingShip(VehShip ship)
    {
        _landingShip = ship;
    }

    public void SetLandedShip(VehShip ship)
    {
        if (_landingShip == ship)
            _landingShip = null;

        if (!_landedShips.Contains(ship))
            _landedShips.Add(ship);
    }

    public void ClearMyLandedShip(VehShip ship)
    {
        if (_landingShip == ship)
            _landingShip = null;

        _landedShips.Remove(ship);
    }
}
