using UnityEngine;

/// <summary>
/// An ability, instantiated under its vehicle on each use. The vehicle counts the uses
/// (GetAbilityUseMax per life) and the cooldown (_abTimer).
/// </summary>
public class BB_Ability_Base : MonoBehaviour
{
    // Cooldown in seconds.
    public float _abTimer = 10f;

    public int _abUseMax = 1;

    // Seconds the used ability stays on the vehicle.
    public float _abLifeTime = 5f;

    [HideInInspector]
    public VehShip _abVehicle;

    // Set for a ship's special weapon ability, which reports its fire to the vehicle.
    [HideInInspector]
    public bool _sendFireAbilityEvents;

    void Start()
    {
        if (_sendFireAbilityEvents)
        {
            _abVehicle.OnSpecialAbilityFire();
        }

        Destroy(gameObject, _abLifeTime);
    }

    public int GetAbilityUseMax()
    {
        return _abUseMax;
    }
}
