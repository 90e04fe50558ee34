using System;
using UnityEngine;

/// <summary>
/// Fuel tank of a ship model. A sortie needs FuelPerLaunch in the tank.
/// </summary>
[Serializable]
public class ShipFuel
{
    public float FuelMax = 100f;
    public float Fuel = 100f;
    public float FuelPerLaunch = 25f;

    public bool IsReadyForLaunch()
    {
        return Fuel >= FuelPerLaunch;
    }

    public void Refuel()
    {
        Fuel = FuelMax;
    }
}
