using UnityEngine;

/// <summary>
/// Fuel panel of the hangar aircraft.
/// </summary>
public class MainMenuUiAircraftFuel : MonoBehaviour
{
    public void OnCallRefuelNow()
    {
        VehShip aircraft = FindObjectOfType<VehShip>();
        if (aircraft != null)
            aircraft._ship.Fuel.Refuel();
    }
}
