/*
 * Holds the HUD elements of the local aircraft: the altitude warning, the normal and special
 * crosshairs, and a timed hit marker. Update keeps checking until GameMode has a global player,
 * then registers this panel once as that vehicle's AircraftHud.
 */
using UnityEngine;

/// <summary>
/// The pilot's aircraft HUD panel. It hooks itself to the local vehicle (VehShip.AircraftHud) and
/// keeps the altitude warning, special-weapon crosshair and hit marker it is told to show.
/// </summary>
public class UiPlayerAcircrafthud : MonoBehaviour
{
    public UiKillEffect _killEffect;
    public GameObject _altitudeWarning;
    public GameObject _crosshair;
    public GameObject _specCrosshair;
    public GameObject _hitMarker;
    public float _hitMarkerTime = 0.3f;

    /// <summary>
    /// Counts hits since this panel was created; nothing in this class resets the count.
    /// </summary>
    [HideInInspector]
    public int HitCount;

    private bool _altitudeWarningState;
    private float _hitMarkerTimer;
    private VehShip _vehicle;

    public bool AltitudeWarning
    {
        get
        {
            return _altitudeWarningState;
        }
        set
        {
            _altitudeWarningState = value;
            if (_altitudeWarning != null)
                _altitudeWarning.SetActive(value);
        }
    }

    void Update()
    {
        // Runs only while _vehicle is unset, so the panel registers with the vehicle once.
        if (_vehicle == null && GameMode.instance.GlobalPlayer != null)
        {
            _vehicle = GameMode.instance.GlobalPlayer.GetComponent<VehShip>();
            _vehicle.AircraftHud = this;
        }

        if (_hitMarkerTimer > 0f)
        {
            _hitMarkerTimer -= Time.deltaTime;
            if (_hitMarkerTimer <= 0f && _hitMarker != null)
                _hitMarker.SetActive(false);
        }
    }

    public void EnableSpecCrosshair(bool state)
    {
        // Only one crosshair shows at a time: the normal one hides while the special one is on.
        if (_crosshair != null)
            _crosshair.SetActive(!state);

        if (_specCrosshair != null)
            _specCrosshair.SetActive(state);
    }

    public void OnHitTarget()
    {
        HitCount++;
        // Each hit restarts the full marker time, so quick hits in a row keep the marker visible.
        _hitMarkerTimer = _hitMarkerTime;

        if (_hitMarker != null)
            _hitMarker.SetActive(true);
    }
}
