using UnityEngine;

/// <summary>
/// A consumable, instantiated under its vehicle on each use; the counts are kept by BB_PlayerInfo.
/// </summary>
public class BB_Consumable_Base : MonoBehaviour
{
    // Cooldown in seconds.
    public float _abTimer = 10f;

    // Seconds the used consumable stays on the vehicle.
    public float _abLifeTime = 5f;

    [HideInInspector]
    public VehShip _abVehicle;

    void Start()
    {
        Destroy(gameObject, _abLifeTime);
    }

    public bool ConsumablePreUseCheck(VehShip v)
    {
        return !v.Vehicle_GetDeathStatus();
    }
}
