using UnityEngine;

/// <summary>
/// Missile warning of a vehicle: a guided missile aimed at it registers here and the local pilot
/// hears _alertSound.
/// </summary>
public class AircraftAlertDetector : MonoBehaviour
{
    public AudioClip _alertSound;

    public void AddAlert(WeapBullet bullet)
    {
        if (_alertSound != null && GetComponent<VehShip>()._isGlobalPlayer)
            BB_AudioSys.instance.Play(_alertSound, transform, 1f, 1f, true, false);
    }
}
