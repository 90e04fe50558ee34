using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Missile warning of a vehicle: guided missiles aimed at it register here. While any of them
/// is still flying, Alert is on; the local pilot hears _alertSound when it comes on.
/// </summary>
public class AircraftAlertDetector : MonoBehaviour
{
    public AudioClip _alertSound;

    [HideInInspector]
    public List<WeapBullet> Missiles = new List<WeapBullet>();
    [HideInInspector]
    public bool Alert;

    private VehShip _vehicle;

    void Awake()
    {
        _vehicle = GetComponent<VehShip>();
    }

    public void AddAlert(WeapBullet bullet)
    {
        if (!Missiles.Contains(bullet))
            Missiles.Add(bullet);

        if (!Alert)
        {
            Alert = true;
            if (_alertSound != null && _vehicle != null && _vehicle._isGlobalPlayer)
                BB_AudioSys.instance.Play(_alertSound, transform, 1f, 1f, true, false);
        }
    }

    void Update()
    {
        Missiles.RemoveAll(m => m == null);
        Alert = Missiles.Count > 0;
    }
}
