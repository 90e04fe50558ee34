using UnityEngine;

/// <summary>
/// In-flight HUD state of the local vehicle: what to draw, the special-weapon crosshair, the hit
/// marker, the map-leave (autodestruct) countdown and who killed the pilot.
/// </summary>
public class Hud : MonoBehaviour
{
    public static Hud instance;

    public VehShip Vehicle;

    public float _hitMarkerTime = 0.3f;

    [HideInInspector]
    public bool HudActive = true;
    [HideInInspector]
    public bool DrawFlight = true;
    [HideInInspector]
    public bool DrawTargets = true;
    [HideInInspector]
    public bool DrawDeath;
    [HideInInspector]
    public bool SpecCrosshair;
    [HideInInspector]
    public bool HitMarker;
    [HideInInspector]
    public bool Autodistruct;
    [HideInInspector]
    public int AutodistructTime;
    [HideInInspector]
    public string KilledBy = string.Empty;
    [HideInInspector]
    public string KilledByWeapon = string.Empty;
    [HideInInspector]
    public string KilledByRank = string.Empty;

    private float _hitMarkerTimer;

    void Awake()
    {
        instance = this;
    }

    void Update()
    {
        if (_hitMarkerTimer > 0f)
        {
            _hitMarkerTimer -= Time.deltaTime;
            HitMarker = _hitMarkerTimer > 0f;
        }
    }

    /// <summary>
    /// (flight HUD, target markers, death panel): alive (true, true, false), dead (false, true, true).
    /// </summary>
    public void SetEnableDraw(bool flight, bool targets, bool death)
    {
        DrawFlight = flight;
        DrawTargets = targets;
        DrawDeath = death;
    }

    public void ToogleHudActive()
    {
        HudActive = !HudActive;
    }

    public void EnableSpecCrosshair(bool state)
    {
        SpecCrosshair = state;
    }

    public void HitTarget()
    {
        HitMarker = true;
        _hitMarkerTimer = _hitMarkerTime;
    }

    public void ActivateAutodistruct(bool state)
    {
        Autodistruct = state;
    }

    public void SetAutodistructTime(int seconds)
    {
        AutodistructTime = seconds;
    }

    public void SetKilledBy(string name, string weapon, string rank)
    {
        KilledBy = name;
        KilledByWeapon = weapon;
        KilledByRank = rank;
    }
}
