/*
 * Runs a vehicle-mounted gun or launcher. It builds pilon objects on the ship's pilon points. Then
 * each physics tick it advances a reload timer and, while fire is open, runs a launch sequence of
 * _lauchCnt launches, each spawning _lauchBurstCnt WeapBullet projectiles at rotating fire points.
 * Callers set the fire state and targets through Weapon_Fire, and Weapon_Lauch picks a target per
 * projectile, spends ammo and adds heat. Ammo changes are mirrored onto the pilons. Fire sound,
 * camera shake, heat and the empty click apply only when the owning vehicle is the global player.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

[AddComponentMenu("Black Bird/Game/Weapon")]
public class VehWeapon : MonoBehaviour {
    public enum FireSoundType { SINGLE, LOOP }
    /// <summary>
    /// With MULTIPLY, Weapon_Lauch reports each projectile's chosen target to the vehicle through
    /// OnWeaponLaunch; SIMPLE skips that call.
    /// </summary>
    public enum TargetibleModeType {SIMPLE, MULTIPLY};
    public enum TargetibleSimultaneouslyMode { ORDERED, ALL };
    public TargetibleModeType TargetibleMode;
    public TargetibleSimultaneouslyMode TargetibleSimultaneously;

    [RangeAttribute(0.0f, 12.0f)]
    [Header("Params")]
    public int TargetCountMax = 1;
    [RangeAttribute(0.0f, 3.0f)]
    public float TargetingDelay = 1f;
    [Header("Text")]
    public string DispnayName;

    [Header("Icon")]
    public Sprite Icon;
    [Header("Weapon Classification")]
    public WeaponClassification Classification;
    [Header("Root of weapon render")]
    public GameObject WeaponMeshRendederRoot;
    public GameObject Pilon;

    [Header("Maxumim number of this weapon on aircraft pilon, -1 - All pilons")]
    public int MaximumOnPilons = -1;
    [System.NonSerialized]
    public List<WeaponPilon> MainPilons = new List<WeaponPilon>();

    private int projectileOnPilons;

    /// <summary>
    /// When pilons exist, the assigned value is ignored and a recount is done. The SelectMany
    /// yields a pilon once per projectile on it not yet launched, so the result is the total of
    /// unlaunched projectiles over all pilons; pilons holding 2 and 1 give 3. With no pilons, the
    /// assigned value is stored as is.
    /// </summary>
    public int ProjectilesOnPilons
    {
        get { return projectileOnPilons; }
        set
        {
            if (MainPilons.Count > 0)
            {
                projectileOnPilons = 0;

                foreach (WeaponPilon p in MainPilons.SelectMany(p => p.WeapoonPilonProjectile.Where(pjl => !pjl.IsLaunched), (p, pjl) => p))
                {
                    projectileOnPilons++;
                }
            }
            else
            {
                projectileOnPilons = value;
            }
        }
    }


    public VehShip Vehicle;
    private bool _isGlobalPlayer;

    private bool _isActive = true;
    public GameObject WeaponBullet;
    public GameObject _WeaponFireEffect;
    public GameObject _WeaponCaseEffect;
    public GameObject _WeaponOverheatEffect;
    /// <summary>
    /// When non-empty, these transforms replace FirePoints as spawn points in Weapon_Lauch, cycled
    /// with lastPilonFireIndex.
    /// </summary>
    private List<Transform> _overridedFirePosition;
    /// <summary>
    /// Latches after the empty sound plays so it plays once per empty spell; a launch by the global
    /// player clears it.
    /// </summary>
    private bool _isSomeDisabled;

    public Transform[] FirePoints;
    public bool _openFire;
    public bool _onlyFoTarget;

    private int _firePointsCount;
    /// <summary>
    /// Index into FirePoints and MainPilons for the projectile being spawned; ReloadPilons builds
    /// both arrays so the same index means the same pilon.
    /// </summary>
    private int _fireCurrentWeapon;
    /// <summary>
    /// Launches done in the current sequence; compared with _lauchCnt and reset by
    /// Weapon_LauchStop.
    /// </summary>
    private int _lauchCurrentCnt;
    /// <summary>
    /// Two damage values handed to every projectile; Weapon_CalculateFirePower uses their average.
    /// </summary>
    public float[] _bulletDamage = { 20, 20 };
    /// <summary>
    /// Launches per fire sequence, each spaced by more than _lauchDelayMax seconds, while
    /// _lauchBurstCnt is projectiles spawned per launch.
    /// </summary>
    public int _lauchCnt = 1;
    public int _lauchBurstCnt = 1;
    public float _lauchDelayMax;
    private float _lauchDelay;
    private float _reloadTime;
    public float _reloadTimeMax = 0.2f;
    /// <summary>
    /// Set to _reloadTime / _reloadTimeMax while reloading. It can end a little above 1 because the
    /// last increment may overshoot.
    /// </summary>
    private float _reloadPrecent;
    /// <summary>
    /// When false, Weapon_AmmoSet lets firing go on whatever _ammo holds, though each projectile
    /// still subtracts ammo.
    /// </summary>
    public bool _ammoUse;
    public int _ammoMax = 100;

    /// <summary>
    /// Filled from _ammoMax by Weapon_ReloadAmmo during Start.
    /// </summary>
    [System.NonSerialized]
    public int _ammo;
    public int _ammoSpendMultiply = 1;

    public bool _overheatUse;
    /// <summary>
    /// Heat added once per Weapon_Lauch call, not per projectile; a heat of 1 marks the weapon
    /// overheated.
    /// </summary>
    public float _overheatPerShop = 0.03f;
    /// <summary>
    /// Cooling removes _overheatCulling each time this many seconds pass without a fire sequence.
    /// </summary>
    public float _overheatCullingDelayMax = 1f;
    public float _overheatCulling = 0.1f;
    private float _overheat;
    private float _overheatCul;
    private bool _overheaded;

    private bool _fireProcess;
    public float _shakeCamera = 0.3f;
    public float _shake2Camera;
    public float _fovCamera;

    private float _fireRange;
    private float _firePower;

    private bool _fireSoundPlaying;
    public FireSoundType _fireSoundType;
    public AudioClip _fireSound;
    public AudioClip _emptySound;

    /// <summary>
    /// The list overload of Weapon_Fire stores the caller's list reference itself. A later
    /// single-target Weapon_Fire then clears that same list.
    /// </summary>
    protected List<VehicelTargetibles> VehicleTargets = new List<VehicelTargetibles>();
    /// <summary>
    /// Targets already given a projectile in the current launch sequence, so later projectiles
    /// spread over other locked targets; Weapon_LauchStop clears it.
    /// </summary>
    protected List<VehicelTargetibles> TargetsInSingleLaunch = new List<VehicelTargetibles>();

    /// <summary>
    /// Read only when no Vehicle is set; then it alone decides whether the fire effect spawns.
    /// </summary>
    public bool _optimized = true;

    /// <summary>
    /// Invoked once per projectile spawned by Weapon_Lauch, not by Weapon_ForceLauch.
    /// </summary>
    public System.Action OnWeaponFired;

    /// <summary>
    /// Order matters: pilons and FirePoints must exist before Weapon_ReloadAmmo loads ammo onto the
    /// pilons. Weapon_Reload leaves _reloadTime equal to _reloadTimeMax, so the weapon can fire
    /// after one more tick.
    /// </summary>
    private void Start()
    {
        ReloadPilons();

        if (Vehicle != null)
        {
            _isGlobalPlayer = Vehicle._isGlobalPlayer; 
        }

        Weapon_CalculateFirePower();
        Weapon_CalculateFireRange();
        Weapon_Reload();

        Weapon_ReloadAmmo();

        switch (_fireSoundType)
        {
            case FireSoundType.LOOP:
                // The loop type needs an AudioSource, added here when missing; UpdateSound then
                // starts and stops it from _fireSoundPlaying.
                if (audio == null)
                {
                    gameObject.AddComponent<AudioSource>();
                }
                audio.volume = 0.8f;
                audio.clip = _fireSound;
                audio.loop = true;
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Instantiates the Pilon prefab on each ship pilon point up to the cap, parents it to that
    /// point and initialises its WeaponPilon. It then rebuilds FirePoints from the pilon transforms
    /// so FirePoints[i] and MainPilons[i] match. Without a Pilon prefab nothing changes and the
    /// inspector FirePoints stay in use.
    /// </summary>
    public void ReloadPilons()
    {
        if (Pilon != null)
        {
            if (Vehicle != null)
            {
                Ship ship = Vehicle._ship;
                if (ship == null)
                {
                    Debug.LogError("Ship is null for pilons");
                    return;
                }

                MainPilons.Clear();

                int max = int.MaxValue;
                if (MaximumOnPilons > 0) max = MaximumOnPilons;

                int cnt = 0;
                foreach (ShipPilos sp in ship.PilonsPoints)
                {
                    if (sp.Pilon != null)
                    {
                        Transform t = sp.Pilon.transform;
                        GameObject g = Instantiate(Pilon.gameObject, t.position, t.rotation) as GameObject;

                        if (g != null)
                        {
                            g.transform.parent = t;

                            WeaponPilon wp = g.GetComponent<WeaponPilon>();
                            MainPilons.Add(wp);
                            wp.Initialize(this);
                        }
                        else
                        {
                            Debug.LogError("Instantiate failed");
                        }
                    }
                    else
                    {
                        Debug.LogError("Pilon mesh is null");
                    }

                    // Points with no pilon object still count toward the cap, so with a cap of 2
                    // and an empty first point only one pilon is made.
                    cnt++;
                    if (cnt >= max) break;
                }

                FirePoints = new Transform[MainPilons.Count];
                for (int i = 0; i < MainPilons.Count; i++)
                {
                    FirePoints[i] = MainPilons[i].transform;
                }
            }
            else
            {
                Debug.LogError("Vehicle Is null");
            }
        }
    }

    private void DestroyPilons()
    {
        foreach (WeaponPilon w in MainPilons)
        {
            if (w != null)
            {
                Destroy(w.gameObject);
            }
        }
    }


    private void FixedUpdate()
    {
        // Deactivated weapons skip everything, including heat cooling and the stop check below.
        if (!Weapon_GetActivate()) return;

        if (Weapon_AmmoSet() && !WeaponOverheatState())
        {
            // Strict comparison: after Weapon_LauchStop zeroes _reloadTime, a new sequence can
            // start only once more than _reloadTimeMax seconds have built up.
            if (_reloadTime > _reloadTimeMax)
            {
                if (_openFire)
                {
                    // With _onlyFoTarget, a sequence starts only if the target list holds at least
                    // one entry.
                    if (!_onlyFoTarget || (_onlyFoTarget && VehicleTargets.Count > 0))
                    {
                        _fireProcess = true;
                    }
                }
            }
            else
            {
                _reloadTime += Time.deltaTime;
                _reloadPrecent = (1.0f / _reloadTimeMax) * _reloadTime;
            }

            if (_fireProcess)
            {
                bool playSound = true;

                // _lauchDelay is 0 right after a launch, so in a multi-launch sequence only the
                // first launch plays the fire sound.
                if (_lauchDelay == 0 && _lauchCnt > 1 && _lauchCurrentCnt > 0)
                {
                    playSound = false;
                }

                _lauchDelay += Time.deltaTime;

                // Once _lauchCnt launches are done, the sequence ends and the reload timer starts
                // again from 0.
                if (_lauchDelay > _lauchDelayMax)
                {
                    Weapon_Lauch(playSound);
                    _lauchDelay = 0;
                    _lauchCurrentCnt++;
                    if (_lauchCurrentCnt >= _lauchCnt)
                    {
                        Weapon_LauchStop();
                    }
                }
            }
        }
        else
        {
            // Reached when out of ammo or overheated; the empty click plays once for the global
            // player until a launch resets the latch.
            if (!_isSomeDisabled && _emptySound != null && _isGlobalPlayer)
            {
                if(Camera.main != null)
                    BB_AudioSys.instance.Play(_emptySound, Camera.main.transform, 1, 1, true);

                _isSomeDisabled = true;
            }
        }

        // A target-only launch ends when its targets are gone, or when out of ammo or overheated.
        if (_onlyFoTarget && VehicleTargets.Count == 0 && _fireProcess || !Weapon_AmmoSet() || WeaponOverheatState())
        {
            Weapon_LauchStop();
        }

        if (_isGlobalPlayer)
        {
            // Cooling runs only for the global player, which is also the only one blocked by
            // overheating.
            Weapon_OverheatUpdate();
        }

        // Read by UpdateSound to start or stop the looping fire sound.
        _fireSoundPlaying = _openFire && !_overheaded;
    }

    /// <summary>
    /// Replaces the targets with the single given one, which may be null. The first target pass in
    /// Weapon_Lauch skips nulls.
    /// </summary>
    public void Weapon_Fire(bool stat, VehicelTargetibles target, List<Transform> firePosition = null)
    {
        _openFire = stat;
        _overridedFirePosition = firePosition;
        VehicleTargets.Clear();
        VehicleTargets.Add(target);
    }

    public void Weapon_Fire(bool stat, List<VehicelTargetibles> targets, List<Transform> firePosition = null)
    {
        _openFire = stat;
        VehicleTargets = targets;
        _overridedFirePosition = firePosition;
    }

    /// <summary>
    /// Rotation index shared by pilon selection, override fire positions and Weapon_ForceLauch.
    /// </summary>
    private int lastPilonFireIndex;

    /// <summary>
    /// For each projectile of the burst, this picks a spawn transform and a target, spawns the
    /// bullet and effects, and spends ammo. Afterwards, for the global player only, it plays the
    /// sound, clears the empty latch and adds heat once.
    /// </summary>
    private void Weapon_Lauch(bool playSound = true)
    {
        Transform tr = null;
        for(int i = 0; i < _lauchBurstCnt;i++)
        {
            if (MainPilons.Count > 0)
            {
                int j = 0;
                // Round robin over loaded pilons. With pilons 0 to 3 where only 1 and 3 hold
                // projectiles and the index at 0, it becomes 1 and pilon 3 fires; next call it
                // wraps to 0 and pilon 1 fires. With none loaded, pilon 0 is used.
                List<int> avaliablePilons = new List<int>();

                foreach (WeaponPilon vp in MainPilons)
                {
                    if (vp.ProjectilesOnThisPilon > 0)
                    {
                        avaliablePilons.Add(j);
                    }
                    j++;
                }

                lastPilonFireIndex++;
                if (lastPilonFireIndex >= avaliablePilons.Count)
                {
                    lastPilonFireIndex = 0;
                }

                _fireCurrentWeapon = avaliablePilons.Count > 0 ? avaliablePilons[lastPilonFireIndex] : 0;
            }
            else
            {
                // Without pilons, fire points are cycled in order, wrapping to 0 below.
                _fireCurrentWeapon++;
            }

            if (_fireCurrentWeapon >= FirePoints.Length)
            {
                _fireCurrentWeapon = 0;
            }

            if (_overridedFirePosition == null || _overridedFirePosition.Count == 0)
            {
                if (FirePoints.Length > 0)
                {
                    tr = FirePoints[_fireCurrentWeapon].transform;
                    if (MainPilons.Count > 0)
                    {
                        try
                        {
                            MainPilons[_fireCurrentWeapon].Fire();
                        }
                        catch (System.Exception e)
                        {
                            Debug.LogError(e);
                        }

                    }
                }
                else
                {
                    Debug.LogError("Error with firecounts");
                    return;
                }
            }
            else
            {
                // Override positions are cycled with the same rotation index instead of
                // FirePoints, and no pilon fires.
                lastPilonFireIndex++;
                if (lastPilonFireIndex >= _overridedFirePosition.Count)
                {
                    lastPilonFireIndex = 0;
                }

                tr = _overridedFirePosition[lastPilonFireIndex];
            }

            GameObject _weaponbullet = Instantiate(WeaponBullet, tr.position, tr.rotation) as GameObject;

            bool effectsState = true;
            bool GunBulletFalling = true;

            if (BB_Settings.instance != null)
            {
                GunBulletFalling = BB_Settings.instance.GetGunControlState();
                effectsState = BB_Settings.instance.GetFxState();
            }

            List<VehicelTargetibles> avaliableTargets = new List<VehicelTargetibles>();
           
            {
                // Keeps non-null, locked targets not yet shot in this sequence. The first is used
                // and remembered. Once all are used, a random entry of the whole list is taken, so
                // two locked targets and a burst of 3 give A, B, then either.
                foreach (VehicelTargetibles targetIbles in VehicleTargets)
                {
                    VehicelTargetibles target = targetIbles;

                    if (target == null || target.Target == null)
                    {
                        continue;
                    }

                    if (!target.Locked) continue;

                    bool isTargetAlreadyShotAtCurrentAttackRun = TargetsInSingleLaunch.Any(oldTargets => oldTargets == target);

                    if (isTargetAlreadyShotAtCurrentAttackRun)
                    {
                        continue;
                    }

                    avaliableTargets.Add(target);
                }
            }

            VehicelTargetibles trg = null;

            if (avaliableTargets.Count > 0)
            {
                trg = avaliableTargets.First();
                TargetsInSingleLaunch.Add(trg);
            }
            else if (VehicleTargets.Count > 0)
            {
                trg = VehicleTargets[Random.Range(0, VehicleTargets.Count)];
            }


            if (_weaponbullet != null)
            {
                // Requires a WeapBullet on the bullet prefab and a BB_Item on this object.
                _weaponbullet.GetComponent<WeapBullet>().SetProjectileInfo(Vehicle, this, trg, _bulletDamage[0], _bulletDamage[1], GetComponent<BB_Item>().GetItemName(), GunBulletFalling);
            }

            if (Vehicle != null)
            {
                if (TargetibleMode == TargetibleModeType.MULTIPLY)
                {
                    Vehicle.OnWeaponLaunch(trg);
                }

                // Effects need the vehicle not optimised and effects enabled in settings; both
                // effects are parented to the weapon.
                if (!Vehicle._Optimize && effectsState)
                {
                    if (_WeaponFireEffect != null)
                    {
                        GameObject _weaponeffect = Instantiate(_WeaponFireEffect, tr.position, tr.rotation) as GameObject;
                        _weaponeffect.transform.parent = transform;
                    }

                    if (_WeaponCaseEffect != null)
                    {
                        GameObject _weaponeffect = Instantiate(_WeaponCaseEffect, tr.position, tr.rotation) as GameObject;
                        _weaponeffect.transform.parent = transform;
                    }
                }

                if (Vehicle.cameraControl != null && _isGlobalPlayer)
                {
                    Vehicle.cameraControl.Shake(_shakeCamera, _shake2Camera);
                    Vehicle.cameraControl.FOvAdd(_fovCamera);
                }
            }
            else
            {
                if (!_optimized)
                {
                    if (_WeaponFireEffect != null)
                    {
                        GameObject _weaponeffect = Instantiate(_WeaponFireEffect, tr.position, tr.rotation) as GameObject;
                        _weaponeffect.transform.parent = transform;
                    }
                }
            }

            // Ammo is spent per projectile, so a burst of 3 with _ammoSpendMultiply 2 removes 6.
            Weapon_SpendAmmo(1);

            if (OnWeaponFired != null)
            {
                OnWeaponFired();
            }
        }

        if (!_isGlobalPlayer) return;

        if (playSound)
        {
            FireSound();
        }
        _isSomeDisabled = false;
        Weapon_Overheat();
    }


    /// <summary>
    /// SINGLE plays a one-shot at the main camera per launch; the LOOP type is handled by
    /// UpdateSound instead.
    /// </summary>
    private void FireSound()
    {
        if (_fireSound != null)
        {
            switch (_fireSoundType)
            {
                case FireSoundType.SINGLE:

                    if(Camera.main != null)
                        BB_AudioSys.instance.Play(_fireSound, Camera.main.transform, 0.25f, 1f, true);

                    break;
                case FireSoundType.LOOP:

                    break;
                default:
                    break;
            }
        }
    }


    private void Update()
    {
        UpdateSound();
    }

    /// <summary>
    /// Starts the looping source while _fireSoundPlaying is true and stops it otherwise, for the
    /// global player's vehicle only.
    /// </summary>
    private void UpdateSound()
    {
        if (Vehicle == null || !Vehicle._isGlobalPlayer) return;

        switch (_fireSoundType)
        {
            case FireSoundType.SINGLE:

                break;
            case FireSoundType.LOOP:
                if (_fireSoundPlaying)
                {
                    if (!audio.isPlaying)
                    {
                        audio.Play();
                    }
                }
                else
                {
                    if (audio.isPlaying)
                    {
                        audio.Stop();
                    }
                }
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Fires one burst at targetForce right away, bypassing reload, ammo, heat and the target list.
    /// Unlike Weapon_Lauch it spends no ammo, adds no heat, shakes no camera, skips OnWeaponFired
    /// and ignores override fire positions. The sound plays on every call for the global player.
    /// </summary>
    public void Weapon_ForceLauch(VehicelTargetibles targetForce = null)
    {
        Transform tr = null;
        for (int i = 0; i < _lauchBurstCnt; i++)
        {
            if (MainPilons.Count > 0)
            {
                int j = 0;
                List<int> avaliablePilons = new List<int>();

                foreach (WeaponPilon vp in MainPilons)
                {
                    if (vp.ProjectilesOnThisPilon > 0)
                    {
                        avaliablePilons.Add(j);
                    }
                    j++;
                }

                lastPilonFireIndex++;
                if (lastPilonFireIndex >= avaliablePilons.Count)
                {
                    lastPilonFireIndex = 0;
                }

                _fireCurrentWeapon = avaliablePilons.Count > 0 ? avaliablePilons[lastPilonFireIndex] : 0;
            }
            else
            {
                _fireCurrentWeapon++;
            }

            if (_fireCurrentWeapon >= FirePoints.Length)
            {
                _fireCurrentWeapon = 0;
            }

            if (FirePoints.Length > 0)
            {
                tr = FirePoints[_fireCurrentWeapon].transform;
                if (MainPilons.Count > 0)
                {
                    try
                    {
                        MainPilons[_fireCurrentWeapon].Fire();
                    }
                    catch (System.Exception e)
                    {
                        Debug.LogError(e);
                    }

                }
            }
            else
            {
                Debug.LogError("Error with firecounts");
                return;
            }

            GameObject _weaponbullet = Instantiate(WeaponBullet, tr.position, tr.rotation) as GameObject;

            bool effectsState = true;
            bool GunBulletFalling = true;

            if (BB_Settings.instance != null)
            {
                GunBulletFalling = BB_Settings.instance.GetGunControlState();
                effectsState = BB_Settings.instance.GetFxState();
            }

            if (_weaponbullet != null)
            {
                _weaponbullet.GetComponent<WeapBullet>().SetProjectileInfo(Vehicle, this, targetForce, _bulletDamage[0], _bulletDamage[1], GetComponent<BB_Item>().GetItemName(), GunBulletFalling);
            }

            if (Vehicle != null && !Vehicle._Optimize && effectsState)
            {
                if (_WeaponFireEffect != null)
                {
                    GameObject _weaponeffect = Instantiate(_WeaponFireEffect, tr.position, tr.rotation) as GameObject;
                    _weaponeffect.transform.parent = transform;
                }

                if (_WeaponCaseEffect != null)
                {
                    GameObject _weaponeffect = Instantiate(_WeaponCaseEffect, tr.position, tr.rotation) as GameObject;
                    _weaponeffect.transform.parent = transform;
                }
            }
        }

        if (!_isGlobalPlayer) return;

        if (_fireSound != null)
            BB_AudioSys.instance.Play(_fireSound, Camera.main.transform, 0.25f, 1f, true);
    }

    /// <summary>
    /// At 0.03 per launch, heat reaches about 1.02 on the 34th launch. It is clamped to 1 and the
    /// overheat effect spawns once at every fire point.
    /// </summary>
    private void Weapon_Overheat()
    {
        if (!_overheatUse) return;

        _overheat += _overheatPerShop;
        if (_overheat >= 1 && !_overheaded)
        {
            _overheat = 1;
            _overheaded = true;

            bool effectsState = true;

            if (BB_Settings.instance != null)
            {
                effectsState = BB_Settings.instance.GetFxState();
            }

            if (_WeaponOverheatEffect != null && effectsState)
            {
                for (int i = 0; i < FirePoints.Length; i++)
                {
                    GameObject _efx = Instantiate(_WeaponOverheatEffect, FirePoints[i].transform.position, FirePoints[i].transform.rotation) as GameObject;
                    _efx.transform.parent = transform;
                }
            }
        }
    }

    private void Weapon_OverheatUpdate()
    {
        if (!_overheatUse) return;
        // The delay timer only advances while no fire sequence runs and heat is above 0; it resets
        // after each cooling step.
        if (_overheat > 0 && !_fireProcess)
        {
            _overheatCul += Time.deltaTime;
            if (_overheatCul >= _overheatCullingDelayMax)
            {
                _overheat -= _overheatCulling;
                // The overheated flag clears only when heat falls to 0 or below, so a gun cooled
                // from 1 in steps of 0.1 stays blocked until it fully cools.
                if (_overheat <= 0)
                {
                    _overheat = 0;
                    _overheaded = false;
                }
                _overheatCul = 0;
            }
        }
    }

    /// <summary>
    /// Only the global player is blocked by overheating; FixedUpdate ignores the flag for others.
    /// </summary>
    private bool WeaponOverheatState()
    {
        return _overheaded && _isGlobalPlayer;
    }

    public void Weapon_OverheadFlush()
    {
        _overheaded = false;
        _overheat = 0;
    }

    public bool GetWeaponOverheatState()
    {
        return _overheaded;
    }

    public float GetWeaponOverheat()
    {
        return _overheat;
    }

    /// <summary>
    /// Ends a launch sequence: reload restarts from 0, the launch count resets and the targets
    /// already shot are forgotten.
    /// </summary>
    private void Weapon_LauchStop()
    {
        _reloadTime = 0;
        _lauchCurrentCnt = 0;
        TargetsInSingleLaunch.Clear();
        _fireProcess = false;
    }

    private void Weapon_Reload()
    {
        Weapon_LauchStop();
        _reloadTime = _reloadTimeMax;
    }

    /// <summary>
    /// Average damage times projectiles per sequence divided by reload time, with 1 used when
    /// reload time is not positive. Defaults {20,20}, 1, 1 and 0.2 give 20 × 1 × 1 / 0.2 = 100.
    /// </summary>
    private void Weapon_CalculateFirePower()
    {
        _firePower = (((_bulletDamage[0] + _bulletDamage[1]) / 2) * _lauchCnt * _lauchBurstCnt) / ((_reloadTimeMax > 0) ? _reloadTimeMax : 1);
    }

    public float Weapon_GetRealTimeFirepower()
    {
        Weapon_CalculateFirePower();
        // With the defaults this is 60 / 0.2 × 100 = 30000.
        return ((60.0f) / _reloadTimeMax) * _firePower;
    }

    private void Weapon_CalculateFireRange()
    {
        if (WeaponBullet != null)
        {
            // The range comes from the bullet prefab's WeapBullet, so it stays 0 when no bullet
            // prefab is set.
            _fireRange = WeaponBullet.GetComponent<WeapBullet>().Projectile_GetFireRange();
        }
    }

    public float Weapon_GetFireRange()
    {
        return _fireRange;
    }

    public float Weapon_GetFirePower()
    {
        return _firePower;
    }

    public float Weapon_GetFirePowerCalculated()
    {
        Weapon_CalculateFirePower();
        return _firePower;
    }

    public void Weapon_Free()
    {
        Destroy(transform.gameObject);
    }

    /// <summary>
    /// Refills ammo to the maximum, clears all heat, then redistributes the ammo onto the pilons.
    /// </summary>
    public void Weapon_ReloadAmmo(bool activate = true)
    {
        _ammo = _ammoMax;
        Weapon_OverheadFlush();

        ReloadPilonsAmmo();

        OnAmmoCountChange();
    }

    /// <summary>
    /// All pilons are emptied, then ammo is loaded in pilon order up to each pilon's capacity. With
    /// 5 ammo and pilons of 4, the first gets 4, the second 1, and the loop stops.
    /// </summary>
    protected void ReloadPilonsAmmo()
    {
        int ammoReloaded = 0;

        foreach (WeaponPilon wp in MainPilons)
        {
            wp.EmptyFull();
        }

        foreach (WeaponPilon wp in MainPilons)
        {
            int cntOnThisPilon = wp.GetProjectilesCount();
            int cntToReloadOnThisPilon = Mathf.Clamp(_ammo - ammoReloaded, 0, cntOnThisPilon);
            wp.Reload(cntToReloadOnThisPilon);
            ammoReloaded += cntToReloadOnThisPilon;

            if (ammoReloaded >= _ammo) break;
        }

        ProjectilesOnPilons = ammoReloaded;
    }

    /// <summary>
    /// Capped at _ammoMax; the pilons are not reloaded here.
    /// </summary>
    public void Weapon_AddAmmo(int cnt = 1)
    {
        _ammo+= cnt;
        if (_ammo > _ammoMax) _ammo = _ammoMax;

        OnAmmoCountChange();
    }

    public void Weapon_SpendAmmo(int cnt = 1)
    {
        // No lower bound is applied, so _ammo can go below 0; Weapon_AmmoSet treats any value of 0
        // or less as empty.
        _ammo-= (cnt * _ammoSpendMultiply);

        OnAmmoCountChange();
    }

    private void OnAmmoCountChange()
    {
        // At zero or below, every pilon is emptied so no projectile remains shown.
        if(_ammo <= 0)
        {
            foreach (WeaponPilon wp in MainPilons)
            {
                wp.EmptyFull();
            }
        }
    }

    public int Weapon_GetAmmoCnt()
    {
        return _ammo;
    }

    private bool Weapon_AmmoSet()
    {
        // True while ammo remains, or always when ammo use is off.
        return (_ammo > 0 || !_ammoUse);
    }

    public void Weapon_SetActivate(bool isActive)
    {
        _isActive = isActive;
    }

    public bool Weapon_GetActivate()
    {
        return _isActive;
    }

    public void Free()
    {
        Destroy(gameObject);
    }

    public float GetReloadPrecent()
    {
        return _reloadPrecent;
    }

    public void UseUpgradeLevelGun(int upgrade)
    {

    }

    public void UseUpgradeLevelMissiles(int upgrade)
    {
        BB_Modifications mods = GetComponent<BB_Modifications>();

        if (mods != null) return;
    }

    public TargetibleModeType GetTargetibleMode()
    {
        return TargetibleMode;
    }

    public int GetTargetMultiplyCount()
    {
        return TargetCountMax;
    }

    public float GetTargetingDelay()
    {
        return TargetingDelay;
    }

    void OnDestroy()
    {
        // Each pilon is told to remove itself before the list is cleared.
        foreach (WeaponPilon wp in MainPilons)
        {
            wp.DestroyPilon();
        }

        MainPilons.Clear();
    }

    public void HideWeaponMesh()
    {
        if(WeaponMeshRendederRoot != null)
        {
            WeaponMeshRendederRoot.gameObject.SetActive(false);
        }
    }
}
