/*
 * Holds a ship model's tunable flight, health and ability values and drives its model-side
 * effects: push points, trails, damage and hit effects, special-weapon parts and the landing gear.
 * Awake records the base health and top speed, so upgrade levels always build on the inspector
 * values instead of stacking. SetVehicle must run before OnShipWeaponPrimaryChanged, which hands
 * the model's own fire points to that vehicle. Push points stay on for _pushPointTime after each
 * UsePushPoint, and Update counts that time down.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A ship model (instantiated under VehShip.Aero): flight parameters, the ship ability and the
/// model-side effects.
/// </summary>
public class Ship : MonoBehaviour
{
    public string _shipDisplayName;
    public Sprite _shipIcon;

    [Header("Flight")]
    public float prop_forwardMin = 0.2f;
    public float prop_forwardMed = 0.4f;
    public float prop_forwardMax = 40f;
    public float prop_forsageMax = 30f;
    public float prop_rlStrailMax = 10f;
    public float prop_rlStrailSmooth = 50f;
    public float prop_orientSMax = 2f;
    public float prop_angleZMax = 45f;
    public float prop_angleZSmooth = 30f;
    public float _shipMetricsSpeedMax = 900f;
    public bool _fastback = true;

    [Header("Health")]
    public float prop_hpMax = 100f;
    public float prop_hpRegen = 1f;

    [Header("Upgrades (per bought level)")]
    public float _upgradeHpPerLevel = 10f;
    public float _upgradeForwardPerLevel = 1f;

    [Header("Ship ability")]
    public GameObject _shipAbility;
    public float _shipAbilityDelayMax = 10f;
    public int _shipAbilityUseCnt = 1;
    [HideInInspector]
    public float _shipAbilityDelayClose;
    public AudioClip[] _SpecSwitchSound = new AudioClip[2];
    public bool SpecialWeaponCamera;
    public GameObject[] _specialWeaponObjects = new GameObject[0];
    public GameObject _specialWeaponFireEffect;

    [Header("Model")]
    public GameObject AnimationRoot;
    public GameObject Chunk;
    public ShipFuel Fuel = new ShipFuel();
    public List<ShipPilos> PilonsPoints = new List<ShipPilos>();
    public List<Transform> _primaryFirePoints = new List<Transform>();
    public GameObject[] _pushPoints = new GameObject[0];
    public float _pushPointTime = 1f;
    public GameObject[] _trails = new GameObject[0];
    public GameObject[] _damageEffects = new GameObject[0];
    public GameObject _hitEffect;

    private VehShip _vehicle;
    /// <summary>
    /// Once DisablePushPoint clears this flag, UsePushPoint does nothing; nothing in this class
    /// sets it back to true.
    /// </summary>
    private bool _pushPointEnabled = true;
    private float _pushPointTimer;
    /// <summary>
    /// Inspector values of prop_hpMax and prop_forwardMax, captured in Awake; UseUpgradeLevel
    /// rebuilds both stats from them.
    /// </summary>
    private float _hpBase;
    private float _forwardBase;

    /// <summary>
    /// The landing gear; the same component VehShip reaches with GetComponent.
    /// </summary>
    public ShipChassing Chassing
    {
        get
        {
            // Null when this model has no ShipChassing; the gear methods below check for that.
            return GetComponent<ShipChassing>();
        }
    }

    void Awake()
    {
        _hpBase = prop_hpMax;
        _forwardBase = prop_forwardMax;
    }

    void Update()
    {
        if (_pushPointTimer > 0f)
        {
            _pushPointTimer -= Time.deltaTime;
            // The effects switch off on the frame the timer passes zero. After that the timer
            // stays at or below zero, so Update does nothing more until the next UsePushPoint.
            if (_pushPointTimer <= 0f)
                SetPushPoints(false);
        }
    }

    public void SetVehicle(VehShip v)
    {
        _vehicle = v;
    }

    public void Free()
    {
        Destroy(gameObject);
    }

    public void UseUpgradeLevel(int level)
    {
        // Example with the defaults: level 3 gives 100 + 10 * 3 = 130 hp and 40 + 1 * 3 = 43 top
        // speed. A later call with level 1 gives 110 and 41, because the base values never change.
        prop_hpMax = _hpBase + _upgradeHpPerLevel * level;
        prop_forwardMax = _forwardBase + _upgradeForwardPerLevel * level;
    }

    public GameObject GetShipAbility()
    {
        return _shipAbility;
    }

    public bool GetFastback()
    {
        return _fastback;
    }

    public void ActivateSpecialWeapon(bool state)
    {
        foreach (GameObject go in _specialWeaponObjects)
        {
            go.SetActive(state);
        }
    }

    public void OnSpecialWeaponFired(int i)
    {
        SpawnEffect(_specialWeaponFireEffect);
    }

    public void OnVehicleRespawn()
    {
        // A respawned ship starts with its ability delay cleared, its special-weapon parts hidden
        // and its push points off.
        _shipAbilityDelayClose = 0f;
        ActivateSpecialWeapon(false);
        SetPushPoints(false);
    }

    /// <summary>
    /// Guns built into the model replace the fire points of the fitted primary weapon.
    /// </summary>
    public void OnShipWeaponPrimaryChanged()
    {
        // _vehicle must already be set by SetVehicle. A model with no guns of its own leaves the
        // fitted weapon's fire points as they are.
        if (_primaryFirePoints.Count > 0)
            _vehicle.OverridePrimaryWeaponFirePosition(_primaryFirePoints);
    }

    /// <summary>
    /// Missiles hang on PilonsPoints, which the weapon loads itself (VehWeapon.ReloadPilons).
    /// </summary>
    public void OnShipWeaponSecondaryChanged()
    {
    }

    public bool GetLandingGearStatus()
    {
        ShipChassing chassing = Chassing;
        // False both when the gear is up and when the model has no gear.
        return chassing != null && chassing.Chassing;
    }

    public void LandingGear(bool state)
    {
        ShipChassing chassing = Chassing;
        if (chassing != null)
            chassing.Chassing = state;
    }

    /// <summary>
    /// damage is 0..1 (1 - health fraction); hit is true for a new hit. Damage effects come on
    /// one by one as damage grows.
    /// </summary>
    public void UseDistructionModel_SetDamage(float damage, bool hit)
    {
        for (int i = 0; i < _damageEffects.Length; i++)
        {
            // The thresholds split 0..1 evenly. With three effects they come on at 0.25, 0.5 and
            // 0.75 damage, so a ship at full health shows none.
            _damageEffects[i].SetActive(damage >= (i + 1f) / (_damageEffects.Length + 1f));
        }

        if (hit)
            SpawnEffect(_hitEffect);
    }

    void SpawnEffect(GameObject effect)
    {
        if (effect == null)
            return;

        GameObject fx = Instantiate(effect, transform.position, transform.rotation) as GameObject;
        // The effect spawns at the ship's position and rotation and is parented to the ship, so it
        // moves with it.
        fx.transform.parent = transform;
    }

    public void UsePushPoint()
    {
        if (!_pushPointEnabled)
            return;

        SetPushPoints(true);
        // Each use restarts the full timer, so repeated calls keep the points on.
        _pushPointTimer = _pushPointTime;
    }

    public void DisablePushPoint()
    {
        _pushPointEnabled = false;
        SetPushPoints(false);
    }

    public void DisableTrails()
    {
        foreach (GameObject go in _trails)
        {
            go.SetActive(false);
        }
    }

    void SetPushPoints(bool state)
    {
        foreach (GameObject go in _pushPoints)
        {
            go.SetActive(state);
        }
    }
}
