/*
 * Flies one aircraft in a networked Unity match built on Photon, turning per-frame control inputs
 * into smoothed speed and orientation values that Vehicle_Forces writes onto the transform. Update
 * runs control, forces and, for the local player, targeting, the special-weapon charge, the
 * altitude warning and auto-aim. LateUpdate drives the camera and mothership checks, and
 * FixedUpdate runs effects, sound, regeneration, the map-leave countdown and the death timer.
 * Changes other clients must see go out as RPCs to all targets; when IsAIPlayer is true, several
 * of these paths call the _MP handler locally instead. Scores, rank, team and observer state live
 * in Photon player custom properties, and a room property "block" gates firing. Start sets up the
 * ship, weapons, camouflage and ability through InitialtemsMpSendEvent, and later code that reads
 * _ship relies on that having happened.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;
using CodeStage.AntiCheat.ObscuredTypes;

[AddComponentMenu("Black Bird/Game/Vehicle")]
public class VehShip : Photon.MonoBehaviour
{

    /// <summary>
    /// When false, Update and FixedUpdate return before control, forces, effects and the death
    /// timer run, and Start hides renderers and colliders; Activate sets it back to true and shows
    /// them.
    /// </summary>
    public bool _enableControl = true;

    public bool _enableWeapons = true;

    /// <summary>
    /// Respawn_MP returns at once while this is false, so the vehicle stays in its dead state.
    /// </summary>
    public bool _RespawnMode = true;

    /// <summary>
    /// Photon owner of the current _vehicleTarget; cleared with it at the start of every
    /// Vehicle_TargetControl pass.
    /// </summary>
    public PhotonPlayer _vehicleTargetNet;

    private GameModeBase _gameModeBase;
    private AritifitialInteligence _ai;

    public AircraftVoiceComputer _voiceComputer;

    public AircraftAlertDetector _alertDetector;

    public AircraftTileControl _tileControl;

    private SceneBehaviour _sceneBehaviour;

    [HideInInspector]
    public UiPlayerAcircrafthud AircraftHud;

    [HideInInspector]
    public HudSystemController HudSystem;

    private StatisticTracker _statTracker;

    private RewardTracker _rewardTracker;

    private CurrencyBehaviour _currencyBehaviour;

    private CameraAnimationControl _cameraAnimationControl;

    private RadarSystem _radarSystem;

    /// <summary>
    /// Seconds copied into _vehicle_Death_timer when the local player dies; Vehicle_UpdateDeath
    /// counts it down in FixedUpdate before respawn or mission failure.
    /// </summary>
    public float Vehicle_RespawnTimer = 5f;

    public int _playerTeam;

    public GameObject Aero;


    public GameObject ShipMesh;
    public Transform ShipRoot;
    public Transform CenterRoot;
    public Transform SpecFrontal;

    public Animator CameraAnimarionRoot;

    public GameObject Frontal;
    public GameObject KillRoot;

    public Player Pilot;

    public CameraControl cameraControl;

    /// <summary>
    /// Indexed by camera view mode (0 to 3) in Vehicle_CameraSetViewMode, and by 0 in FreeKiller
    /// and EnableCameraControl, so it needs an entry for every mode that can be selected.
    /// </summary>
    public Transform[] _cameraViewObject;

    /// <summary>
    /// Copied from the Player component in Start; gates camera, HUD, sound, targeting, scoring and
    /// respawn placement, which only the locally controlled vehicle performs.
    /// </summary>
    public bool _isGlobalPlayer = false;

    /// <summary>
    /// Copied from Player in Start; while true, Update and FixedUpdate skip local control, forces,
    /// effects and the death timer for this instance.
    /// </summary>
    public bool _isNetPlayer = false;

    /// <summary>
    /// Start sets it true for every vehicle that is not the local player; SetKiller clears it on
    /// the killer and FreeKiller sets it back.
    /// </summary>
    public bool _Optimize = false;

    /// <summary>
    /// Hangar mode: Update and LateUpdate return at once, Start does not respawn, and item setup
    /// calls the _MP handlers locally instead of sending RPCs.
    /// </summary>
    public bool isHangar;

    public VehicleNavigator Navigator;

    /// <summary>
    /// Starts at -1 so the first Vehicle_CameraUpdate sees a change from any requested mode and
    /// applies its camera setup.
    /// </summary>
    int _cameraViewMode = -1;

    public string _vehicleName;

    public GameObject VehicleShip;
    public Ship _ship;

    public GameObject[] PrimaryWeapons;
    /// <summary>
    /// Sized in Awake to PrimaryWeapons.Length but left holding nulls until
    /// Vehicle_WeaponSetPrimary_MP, Vehicle_ChangePrimaryWeapon or SetupWeaponFromPublicList fill
    /// it; the public getters take a 1-based slot number.
    /// </summary>
    VehWeapon[] _primaryWeapons;

    public GameObject[] SecondaryWeapons;
    VehWeapon[] _secondaryWeapons;
    /// <summary>
    /// Passed to every primary weapon's Weapon_Fire each frame; stays null until
    /// OverridePrimaryWeaponFirePosition sets it.
    /// </summary>
    List<Transform> _overridePrimaryWeaponFirePosition;

    //Ability
    public GameObject _theAbility;
    /// <summary>
    /// Seconds since the last ability use, counted up to _theAbilityDelayMax; the ability is ready
    /// once it reaches the max, and the procent field below is delay divided by max, e.g. 5 s of a
    /// 20 s timer gives 0.25.
    /// </summary>
    public float _theAbilityDelay;
    float _theAbilityDelayMax;
    float _theAbilityDelayProcent;
    /// <summary>
    /// Remaining ability uses, set from the ability's GetAbilityUseMax in Vehicle_ChangeAbility_MP
    /// and lowered by one per use in Vehicle_Control.
    /// </summary>
    public int _abilityUseCnt;

    /// <summary>
    /// Counts up to _ship._shipAbilityDelayMax like the ability timer; _shipAbilityUsed blocks a
    /// second launch until the next Vehicle_ToogleSpecial RPC clears it.
    /// </summary>
    public float _shipAbilityDelay;
    float _shipAbilityDelayProcent;
    bool _shipAbilityUsed;
    /// <summary>
    /// Ship ability charges, reloaded from _ship._shipAbilityUseCnt in Vehicle_ReloadAllAmmo.
    /// </summary>
    int _shipAbilityUseCnt;

    public GameObject[] _theConsumables;
    /// <summary>
    /// The max is taken from the spawned consumable's _abTimer; both fields start at 0, so 0 &gt;=
    /// 0 lets the first consumable be used at once.
    /// </summary>
    public float _theConsumablesDelay;
    float _theConsumablesDelayMax;
    float _theConsumablesDelayProcent;
    public int _consumablesUseCnt;

    public FireableObjects _fireable;

    EffectStreak StreakCmp;
    public GameObject EffectDeath;
    public GameObject EffectImpact;

    /// <summary>
    /// Set true in Death_MP and false in Respawn_MP; Vehicle_GetDeathStatus reads it and most
    /// per-frame logic branches on it.
    /// </summary>
    public bool Vehicle_Death = false;
    float _vehicle_Death_timer = 0f;
    public float _vehicleForwardSpeedMinTange;

    /// <summary>
    /// Normalised throttle, smoothed each frame toward a target between the ship's prop_forwardMin
    /// or prop_forwardMed and 1; multiplied by prop_forwardMax to get units per second.
    /// </summary>
    public float _forwardSpeed;
    public float _vehicleForwardSpeedSmooth = 15f;
    float _forwardSpeedSmoothRef = 0f;

    /// <summary>
    /// Afterburner level, smoothed toward _controlMoveForsage and multiplied by prop_forsageMax in
    /// Vehicle_Forces.
    /// </summary>
    public float _forsageSpeed;
    public float _vehicleForsageSpeedSmooth = 5f;
    float _forsageSpeedSmoothRef = 0f;

    public float _rlstraifSpeed;
    public float _vehicleRLStraifSpeedSmooth = 20f;
    float _rlstraifSpeedSmoothRef = 0f;

    /// <summary>
    /// Pitch, yaw and roll in degrees that Vehicle_Forces writes to localRotation every frame;
    /// Awake seeds it from the transform, and landing, collision and respawn overwrite it directly.
    /// </summary>
    [System.NonSerialized]
    public Vector3 _orient;
    /// <summary>
    /// SmoothDamp velocities for _orient; pitch uses the .y slot and yaw the .x slot.
    /// </summary>
    Vector3 _orient_ref;
    public float _vehicleOrientSpeedSmooth = 5f;

    /// <summary>
    /// Smoothed stick deflection, |y|/2 + |x|/2, so full input on both axes gives 1; it sets engine
    /// volume and, above 0.6, arms the push-point burst in Vehicle_Control.
    /// </summary>
    public float _orientAX;
    public float _orientAXInverse;
    float _orientAX_ref;
    float _orientAXInverse_ref;

    /// <summary>
    /// Health fraction below which Damage sets _vehicleCriticalStatus and above which OnRegen
    /// clears it; 0.3 means 30% of max health.
    /// </summary>
    public float _vehicleCriticalStatCoef = 0.3f;
    public bool _vehicleCriticalStatus = false;

    public bool _vehicleTargeting = false;
    public GameObject _vehicleTarget;
    public GameObject _vehicleTarget_last;
    public GameObject[] _vehicleTargetSec;
    public List<VehicelTargetibles> VehicleTargets = new List<VehicelTargetibles>();

    /// <summary>
    /// Dot-product threshold between the nose and the direction to a target; 0.982 is a cone of
    /// roughly 11 degrees either side of the nose (cos 11° ≈ 0.9816).
    /// </summary>
    float _vehicleTargetArrayCone = 0.982f;

    /// <summary>
    /// Length of _vehicleTargetSec; Vehicle_TargetControl_DeleteTargets clears exactly this many
    /// slots.
    /// </summary>
    public const int BB_MAXTARGETLIST = 15;

    /// <summary>
    /// Enables the forward raycast in Vehicle_SearchPath and the collision response in
    /// OnTriggerEnter; Start forces it false for every vehicle that is not the local player.
    /// </summary>
    public bool _vehicleSearchCollider = false;

    public bool _AudioSoundEnable = false;
    public AudioClip _EngineSound;
    private AudioSource _engineSound;

    public AudioClip _ForsageSound;
    private AudioSource _forsageSound;

    public AudioClip[] _OverPowerSound;

    public AudioClip _SwitchSound;

    public AudioClip _ContactSound;

    public AudioClip _lockSound;
    AudioSource _lockSource;

    /// <summary>
    /// One clip from this array is picked at random every 8 seconds by Vehicle_Sound_RadioUpdate.
    /// </summary>
    public AudioClip[] _radioSound;
    public float _radioSoundTime;

    public bool _animationControl;
    public Transform _animationRoot;
    string[] _animationState;
    /// <summary>
    /// Set when a side-roll animation starts; Vehicle_AeroUpdate calls SetCanHit(false) once the
    /// animation has stopped and then clears it.
    /// </summary>
    bool _aero_Roll;
    /// <summary>
    /// Set while the BackSide animation plays; it blocks the orientation and ability block in
    /// Vehicle_Control, and when the animation ends Vehicle_AeroUpdate turns the heading 180
    /// degrees and mirrors the pitch.
    /// </summary>
    bool _aero_BackSide;

    public VehShip Killer;

    /// <summary>
    /// Control flags and values written by input code and read by Vehicle_Control and
    /// Vehicle_WeaponControl; Vehicle_FlushInput zeroes the discrete ones but not the orient axes.
    /// </summary>
    public bool _controlFirePrimary;
    public bool _controlFireSecodary;
    public bool _controlAbilityUse;
    public bool _controlSpecialWeapon;
    public int _controlConsumableUse;
    public int _controlMoveForward;
    public int _controlMoveForsage;
    public int _controlMoveRLStraif;
    /// <summary>
    /// 1 plays RollLeft, -1 RollRight, 2 BackSide and 0 means no roll request; Vehicle_Control also
    /// writes ±1 here itself when the push-point burst fires.
    /// </summary>
    public int _controlRollStates;
    public float _controlOrientX;
    public float _controlOrientY;
    /// <summary>
    /// Camera view index 0 to 3; 3 is the free orbit view, which suspends stick steering and rolls.
    /// </summary>
    public int _controlCameraView;

    /// <summary>
    /// When true, a roll request is cleared once it has been sent, so holding the input does not
    /// queue another roll.
    /// </summary>
    public bool ClearInput = true;

    /// <summary>
    /// Counted down by Vehicle_Control; orientation, abilities and consumables are only processed
    /// once it reaches 0, so nothing steers during the first second.
    /// </summary>
    public float _switchControlTimer = 1f;

    //Hashtable
    private ObscuredInt Frags;
    /// <summary>
    /// Frags, Deaths and Points are running totals held as ObscuredInt and published as player
    /// custom properties by Hashtable_AddValue.
    /// </summary>
    private ObscuredInt Deaths;
    private ObscuredInt Points;

    /// <summary>
    /// Kill rewards gathered by AddKill and handed to BB_PlayerInfo by SaveReward once
    /// FragIncrement reaches FragIncrementMax (3 kills) or when the local vehicle is destroyed.
    /// </summary>
    private int MoneyIncrement;
    private int FragIncrement;
    private int FragIncrementMax = 3;

    private float _deltaUpdate;
    /// <summary>
    /// Last table sent as the local player's custom properties; Hashtable_AddValue replaces it and
    /// ChangeObserver adds the "observer" key to it.
    /// </summary>
    public Hashtable networkHash;

    [HideInInspector]
    public bool CenterFlying = false;

    public string player_net_name;

    /// <summary>
    /// Set through SetChatBlock; while true, Vehicle_Control flushes inputs every frame and
    /// Vehicle_Control_Forsage ignores changes.
    /// </summary>
    private bool control_chatBlock;
    /// <summary>
    /// Set by SetStunStatus; while true, the roll sway in Vehicle_Control is multiplied by 50.
    /// </summary>
    private bool _vehicleDreif = false;
    /// <summary>
    /// Latch so the push-point burst fires once per afterburner use; reset only when _forsageSpeed
    /// drops below 0.1.
    /// </summary>
    private bool usedPushpoit;

    /// <summary>
    /// Caches components and sizes the weapon and target arrays before any Start runs; the weapon
    /// arrays hold nulls until the item RPCs fill them.
    /// </summary>
    void Awake()
    {
        _ai = GetComponent<AritifitialInteligence>();
        _sceneBehaviour = FindObjectOfType<SceneBehaviour>();

        _vehicleTargetSec = new GameObject[BB_MAXTARGETLIST];
        _primaryWeapons = new VehWeapon[PrimaryWeapons.Length];
        _secondaryWeapons = new VehWeapon[SecondaryWeapons.Length];
        _killLog = FindObjectOfType<KillLogUI>();
        if (_voiceComputer == null)
            _voiceComputer = GetComponent<AircraftVoiceComputer>();
        if (_alertDetector == null)
            _alertDetector = GetComponent<AircraftAlertDetector>();

        _animationState = new string[2];
        _orient = transform.eulerAngles;
        // The collider stays off until Respawn_MP enables it, so a vehicle that has not spawned
        // cannot collide or take trigger hits.
        this.gameObject.collider.enabled = false;
    }

    void Hashtable_Init()
    {
        // The local player clears the local copy of its custom properties and publishes a fresh
        // set with zero scores, its rank, ping, status flags and initial team; for other vehicles,
        // team mode 2 reads the owner's "team" property onto the Player component.
        if (_isGlobalPlayer)
        {
            PhotonNetwork.player.customProperties.Clear();

            networkHash = new Hashtable();

            networkHash.Add(CustomProperties.POINTS_SCORE.ToString(), 0);
            networkHash.Add(CustomProperties.FRAG_SCORE.ToString(), 0);
            networkHash.Add(CustomProperties.DEATH_SCORE.ToString(), 0);

            int currentLevel = 0;

            if (BB_PlayerInfo.instance != null)
            {
                // _currencyBehaviour is found in Start just before Hashtable_Init is called, which
                // is why Start looks it up first for the local player.
                currentLevel = BB_PlayerInfo.instance.RecalculateLevel((int)_currencyBehaviour.GetCurency(CurrencyType.EXPIRIENCE).Value);
            
            }

            networkHash.Add(CustomProperties.PLAYER_RANK.ToString(), currentLevel);
            networkHash.Add("png", PhotonNetwork.GetPing());
            // Without BB_PlayerInfo both the "mod" and "vip" entries fall back to true.
            networkHash.Add("mod", BB_PlayerInfo.instance != null ? BB_PlayerInfo.instance.GetModeratorStatus() : true);
            networkHash.Add("vip", BB_PlayerInfo.instance != null ? BB_PlayerInfo.instance.GetVIPStatus() : true);
            networkHash.Add("team", base.GetComponent<Player>().TeamInitial());

            PhotonNetwork.player.SetCustomProperties(networkHash);
        }
        else
        {
            // The cast expects the owner's "team" property to be present and boxed as an int.
            if(GameMode.instance.GetCurrentMode() == 2)
            base.GetComponent<Player>().Plyer_SetTeam((int)photonView.owner.customProperties["team"]);
        }
    }

    /// <summary>
    /// Applies the team on every client through ChangeTeamMP, then writes it into the owner's
    /// "team" custom property, adding the key if it is missing, so code reading properties such as
    /// Vehicle_TargetControl sees the new team.
    /// </summary>
    public void ChangeTeam(int newTeam)
    {
        object[] args = { newTeam };
        this.gameObject.GetPhotonView().RPC("ChangeTeamMP", PhotonTargets.All, args, string.Empty);

        Hashtable ht = photonView.owner.customProperties;

        if (ht.ContainsKey("team"))
            ht["team"] = newTeam;
        else
            ht.Add("team", newTeam);

        photonView.owner.SetCustomProperties(ht);
    }

    [RPC]
    void ChangeTeamMP(object[] args, string s, PhotonMessageInfo info)
    {
        // Recolours this vehicle's target marker relative to the local player's team: same team
        // gets distance, dynamic display, an arrow and green, any other team gets red and is no
        // longer an ally.
        int newTeam = (int)args[0];

        Pilot.Plyer_SetTeam(newTeam);

        Targetable targetibleCmp = base.GetComponent<Targetable>();

        if (targetibleCmp != null)
        {
            int teamLocalPlayer = GameMode.instance.GlobalPlayer._Team;
            targetibleCmp._hudInfo.ShowDistance = teamLocalPlayer == newTeam;
            targetibleCmp._hudInfo.ShowDynamically = teamLocalPlayer == newTeam;
            targetibleCmp._hudInfo.Arrow.ShowArrow = teamLocalPlayer == newTeam;
            targetibleCmp._hudInfo.m_Color = teamLocalPlayer == newTeam ? new Color(0, 255, 0) : Color.red;
            targetibleCmp._isAllyForLocalPlayer = teamLocalPlayer == newTeam;
        }

        Debug.LogError("Team change: " + newTeam);
    }

    public bool IsAIPlayer()
    {
        return _ai != null;
    }

    public string GetNameFromHashtable()
    {
        return player_net_name;
    }

    /// <summary>
    /// Adds the given increments to the running totals and publishes all three; e.g. Frags 2 with a
    /// call of (1, 0, 50) publishes 3 frags and Points raised by 50. networkHash is replaced by a
    /// table holding only these three keys.
    /// </summary>
    void Hashtable_AddValue(int frags, int deaths, int points = 0)
    {
        if (PhotonNetwork.player.isLocal)
        {
            Hashtable h = new Hashtable();
            this.Frags += frags;
            this.Deaths += deaths;
            this.Points += points;

            h.Add(CustomProperties.FRAG_SCORE.ToString(), (int)Frags);
            h.Add(CustomProperties.DEATH_SCORE.ToString(), (int)Deaths);
            h.Add(CustomProperties.POINTS_SCORE.ToString(), (int)Points);

            networkHash = h;
            PhotonNetwork.player.SetCustomProperties(networkHash);
        }
    }

    /// <summary>
    /// Order matters: Player links and flags first, then service lookups for the local player,
    /// Hashtable_Init (which needs _currencyBehaviour), item setup, sound, camera, respawn, voice
    /// and ammo reload; Vehicle_ReloadAllAmmo reads _ship, so it relies on the item setup having
    /// created the ship.
    /// </summary>
    void Start()
    {
        _fireable = GetComponent<FireableObjects>();
        gameObject.GetComponent<Player>().Vehicle = this;
        _isGlobalPlayer = GetComponent<Player>().IsGlobalPlayer;
        _isNetPlayer = GetComponent<Player>().IsNetPlayer;

        // Every vehicle that is not the local player starts optimised.
        _Optimize = _isGlobalPlayer ? false : true;

        if (_isGlobalPlayer)
        {
            _gameModeBase = FindObjectOfType<GameModeBase>();
            _currencyBehaviour = FindObjectOfType<CurrencyBehaviour>();

            if (_statTracker == null)
                _statTracker = FindObjectOfType<StatisticTracker>();

            if (_rewardTracker == null)
                _rewardTracker = FindObjectOfType<RewardTracker>();

            if (_lockSound != null)
            {
                // A looping lock tone on the camera; Vehicle_TargetControl sets its volume to 0.07
                // while any target is locked and 0 otherwise.
                _lockSource = BB_AudioSys.instance.Play(_lockSound, Camera.main.transform, 0, 1, true, true);
            }

            if (_radarSystem == null)
                _radarSystem = FindObjectOfType<RadarSystem>();
        }

        Hashtable_Init();

        InitialtemsMpSendEvent();

        if (_isGlobalPlayer)
        {
            /* Sound Control */
            if (_AudioSoundEnable)
            {
                if (_EngineSound != null)
                {
                    _engineSound = BB_AudioSys.instance.Play(_EngineSound, transform, 0f, 1, true, true);
                }

                if (_ForsageSound != null)
                {
                    _forsageSound = BB_AudioSys.instance.Play(_ForsageSound, transform, 0f, 1, true, true);
                }
            }

            //Get Camera
            if (cameraControl != null)
            {
                if (Hud.instance != null)
                {
                    Hud.instance.Vehicle = gameObject.GetComponent<VehShip>();
                }

                if (_cameraAnimationControl == null)
                {
                    _cameraAnimationControl = cameraControl.GetComponent<CameraAnimationControl>();
                }
                // The camera animation control is taken from the camera object and receives this
                // vehicle and its camera animator root.
                _cameraAnimationControl.Initialization(cameraControl, this, CameraAnimarionRoot);
            }

            // Respawn moves the vehicle to a spawn point and enables its collider; the hangar
            // skips it so the display model stays where it was placed.
            if (!isHangar)
                Respawn();

            if (_voiceComputer != null)
                _voiceComputer.StartVoiceComputer(this);

            Vehicle_ReloadAllAmmo();
        }
        else
        {
            // Remote vehicles never run the forward collision search, and their Navigator is
            // removed.
            _vehicleSearchCollider = false;

            if (Navigator != null)
            {
                Navigator.DeleteSelf();
            }
        }

        if (!_enableControl)
            RenderStatus(false);


        CameraInitial();

        // Every object tagged "Mothership" with a Mothership component is added to theMothership
        // for CheckMotherships to test each frame.
        var findShips = GameObject.FindGameObjectsWithTag("Mothership")
           .Select(ship => ship.GetComponent<Mothership>())
           .Where(shipComp => shipComp != null);

        foreach (var item in findShips)
        {
            theMothership.Add(item);
        }
    }

    void CameraInitial()
    {
        // CAMERA
        Vector3 angles = Camera.main.transform.eulerAngles;
        // Seeds the orbit yaw and pitch from the current main camera angles so the first orbit
        // frame starts from the camera's present view.
        camOrbit_x = angles.y;
        camOrbit_y = angles.x;
        if (Camera.main.rigidbody)
        {
            Camera.main.rigidbody.freezeRotation = true;
        }
    }

    void UpdateAltitude()
    {
        // Height at or below 60 raises the alert; only a change of state acts, so entering the
        // zone queues voice 1 twice and the HUD warning follows each transition.
        if (GetLanding())
            return;

        bool isAlertStatus = GetVehcileHeight() <= 60f;

        if (isAlertStatus != lastAltitudeStatus)
        {
            lastAltitudeStatus = isAlertStatus;

            if(isAlertStatus)
            {
                if (_voiceComputer == null)
                    return;

                for (int i = 0; i < 2; ++i)
                {
                    _voiceComputer.AddVoice(_voiceComputer.GetVoice(1));
                }
            }

            if (AircraftHud != null)
                AircraftHud.AltitudeWarning = isAlertStatus;
        }
    }

    void Update()
    {
        // Reading IsObserver can refresh the flag from the owner's properties; observers are
        // hidden every frame.
        if (IsObserver)
            RenderStatus(false);

        if (isHangar)
            return;

        // Runs for every vehicle, including remote and dead ones; for those states it only forces
        // the fire flags off before passing them to the weapons.
        Vehicle_WeaponControl();

        // Local control, movement, targeting and the special-weapon charge run only for a live
        // vehicle that is not a network replica and whose control is enabled.
        if (!Vehicle_GetDeathStatus() && !_isNetPlayer)
        {

            if (!_enableControl)
                return;

            Vehicle_Control();
            Vehicle_Forces();

            if (_isGlobalPlayer)
            {
                Vehicle_TargetControl();
                UpdateSpecialWeapon();
                UpdateAltitude();
                UpdateAutoTargeting();
            }
        }
    }

    Vector3 _aimingControlVector3 = Vector3.zero;

    void UpdateAutoTargeting()
    {

        // The yaw and pitch offset toward the target nearest the sight line; Vehicle_Control adds
        // it to _orient at 2 units per second, so the nose drifts toward that target, and it is
        // zero when no target is listed.
        VehicelTargetibles proximalTarget = GetProximalToSightTarget();

        if (proximalTarget != null)
        {
            _aimingControlVector3 = Utilities.GetAngleToTarget(transform, proximalTarget.Target.transform.position);
        }
        else
        {
            _aimingControlVector3 = Vector3.zero;
        }
    }
  
    void LateUpdate()
    {
        // The local player's camera follows the vehicle while alive; once dead with a known
        // killer, it follows the killer instead.
        if (isHangar)
            return;

        // CAMERA
        if (!Vehicle_GetDeathStatus())
        {
            if (_isGlobalPlayer)
            {
                Vehicle_CameraUpdate();
                CheckMotherships();
            }
        }
        else
        {
            if (_isGlobalPlayer && Killer != null)
            {
                SetCameraToKiller();
            }
        }
    }

    void FixedUpdate()
    {
        // Time.deltaTime inside FixedUpdate returns the fixed step, so timers here advance at the
        // physics rate.
        if (!_isNetPlayer)
        {

            if (!_enableControl)
                return;

            _deltaUpdate += Time.deltaTime;
            if (!Vehicle_GetDeathStatus())
            {
                if (_isGlobalPlayer)
                {
                    Vehicle_FX_Update();
                    Vehicle_Sound_Control();
                    Vehicle_UpdateFireable();
                    Vehicle_UpdateLeaveProcess();
                }
            }
            else
            {
                Vehicle_UpdateDeath();
            }
        }

        // Runs for every vehicle so roll and BackSide animation endings are handled on replicas
        // too.
        Vehicle_AeroUpdate();
    }

    void Vehicle_UpdateFireable()
    {
        _fireable.Regeneration();
    }

    public void SetStunStatus(bool status)
    {
        _vehicleDreif = status;
    }

    float offset;

    void Vehicle_Control()
    {
        // Does nothing until the ship exists, since every step below reads its properties.
        if (_ship == null)
            return;

        if (!_isNetPlayer)
        {
            if (control_chatBlock)
            {
                Vehicle_FlushInput();
            }

            float forTarget = 0f;
            // Throttle target when forward is held: afterburner input 1 gives 1, input 0 gives
            // prop_forwardMin.
            float forOrinst = Mathf.Clamp(_controlMoveForsage, _ship.prop_forwardMin, 1f);

            // With forward held the target floor is prop_forwardMin and the smooth time is
            // doubled, otherwise the floor is prop_forwardMed; e.g. at 60 fps, 15 × 2 × 0.0167 ≈
            // 0.5 s smooth time.
            if (_controlMoveForward == 1)
                forTarget = Mathf.SmoothDamp(_forwardSpeed, forOrinst, ref _forwardSpeedSmoothRef, _vehicleForwardSpeedSmooth * 2f * Time.deltaTime);
            else forTarget = Mathf.SmoothDamp(_forwardSpeed, Mathf.Clamp(_controlMoveForsage, _ship.prop_forwardMed, 1f), ref _forwardSpeedSmoothRef, _vehicleForwardSpeedSmooth * Time.deltaTime);

            _forwardSpeed = forTarget;

            // Afterburner smooth time is 5 × 0.01 = 0.05 s and strafe uses the ship's
            // prop_rlStrailSmooth × 0.01, both capped at 999 per second.
            _forsageSpeed = Mathf.SmoothDamp(_forsageSpeed, _controlMoveForsage, ref _forsageSpeedSmoothRef, _vehicleForsageSpeedSmooth * 0.01f, 999f, Time.deltaTime);
            _rlstraifSpeed = Mathf.SmoothDamp(_rlstraifSpeed, _controlMoveRLStraif, ref _rlstraifSpeedSmoothRef, _ship.prop_rlStrailSmooth * 0.01f, 999f, Time.deltaTime);

            // During a landing approach the speeds keep updating for UpdateLanding, but steering,
            // abilities and consumables are skipped.
            if (landingProcess) return;

            if (_switchControlTimer <= 0f && !_aero_BackSide)
            {

                // Average of throttle and afterburner, 0 to 1; it scales the bank angle and the
                // sway so a stopped vehicle does not bank.
                float forSpeed = (_forwardSpeed / 2f + _forsageSpeed / 2f);

                // Pitch and yaw are stepped each frame by SmoothDamp from 0 toward input ×
                // prop_orientSMax × (1 + (1 − _forwardSpeed)/2); e.g. SMax 2, input 1, throttle
                // 0.5 gives a step target of 2.5, so lower throttle turns up to 1.5 times faster.
                if (!GetCameraOrientationMode())
                {
                    // Orient
                    _orient.x += Mathf.SmoothDamp(0f, _controlOrientY * _ship.prop_orientSMax + (_controlOrientY * _ship.prop_orientSMax / 2) * (1 - _forwardSpeed), ref _orient_ref.y, _vehicleOrientSpeedSmooth * 0.018f, 999f, Time.deltaTime);
                    // Pitch is held within ±85 degrees so the Euler angles never reach vertical.
                    _orient.x = Mathf.Clamp(_orient.x, -85, 85);

                    _orient.y += Mathf.SmoothDamp(0f, _controlOrientX * _ship.prop_orientSMax + (_controlOrientX * _ship.prop_orientSMax / 2) * (1 - _forwardSpeed), ref _orient_ref.x, _vehicleOrientSpeedSmooth * 0.018f, 999f, Time.deltaTime);

                    // A time-based sway of up to about 17 degrees that adds to the bank; stun
                    // multiplies it by 50.
                    float dreif = (-Mathf.Sin(Time.time * 2f) * 10f - Mathf.Cos(Time.time) * 7f);
                    dreif = _vehicleDreif ? dreif * 50 : dreif;
          
                    // Bank target is −prop_angleZMax × horizontal input × forSpeed plus sway ×
                    // forSpeed, smoothed over prop_angleZSmooth × 0.01 seconds.
                    _orient.z = Mathf.SmoothDamp(_orient.z, -_ship.prop_angleZMax * _controlOrientX * forSpeed + dreif * forSpeed, ref _orient_ref.z, _ship.prop_angleZSmooth * 0.01f, 999f, Time.deltaTime);

                    _orient.x += _aimingControlVector3.x * 2f * Time.deltaTime;
                    _orient.y += _aimingControlVector3.y * 2f * Time.deltaTime;
                }
                else _orient.z *= 0.9f;

                _orientAX = Mathf.SmoothDamp(_orientAX, Mathf.Abs(_controlOrientY / 2f) + Mathf.Abs(_controlOrientX / 2f), ref _orientAX_ref, 0.05f, 999f, Time.deltaTime);
                _orientAXInverse = Mathf.SmoothDamp(_orientAXInverse, _controlOrientY / 2f + _controlOrientX / 2f, ref _orientAXInverse_ref, 0.05f, 999f, Time.deltaTime);


                //Overwight
                if (_orientAX > 0.6f && _forsageSpeed > 0.5f && !usedPushpoit)
                {
                    _ship.UsePushPoint();
                    if (StreakCmp != null)
                        StreakCmp.UseOverheavy();

                    _controlRollStates = _controlOrientX > 0f ? -1 : 1;
                    usedPushpoit = true;
                }
                else if (_forsageSpeed < 0.1f)
                {
                    usedPushpoit = false;

                }

                // The ability fires only when its timer is full, it is requested, one is equipped
                // and uses remain; the request flag is cleared so one press gives one use.
                if (_theAbilityDelay >= _theAbilityDelayMax)
                {
                    if (_controlAbilityUse && _theAbility != null && _abilityUseCnt > 0)
                    {
                        Vehicle_UseAbility();
                        _abilityUseCnt--;
                        _controlAbilityUse = false;
                    }
                }
                else
                {
                    _theAbilityDelay += Time.deltaTime;
                    _theAbilityDelayProcent = (1f / _theAbilityDelayMax) * _theAbilityDelay;
                }

                // The ship ability needs special mode on, secondary fire held, charges left and no
                // use since the last toggle; after firing, _shipAbilityDelayClose gives one second
                // before special mode is switched off for everyone.
                if (_shipAbilityDelay >= _ship._shipAbilityDelayMax)
                {
                    if (_controlSpecialWeapon && _controlFireSecodary && (_ship.GetShipAbility() != null) && (_shipAbilityUseCnt > 0) && (!_shipAbilityUsed))
                    {
                        Vehicle_UseShipAbility();
                        _shipAbilityUseCnt--;
                        _ship._shipAbilityDelayClose = 1f;
                        _shipAbilityUsed = true;
                        _specialWeaponReadyStatus = 0;
                    }
                }
                else
                {
                    _shipAbilityDelay += Time.deltaTime;
                    _shipAbilityDelayProcent = (1f / _ship._shipAbilityDelayMax) * _shipAbilityDelay;
                }

                if ((_ship._shipAbilityDelayClose) > 0f)
                {
                    _ship._shipAbilityDelayClose -= Time.deltaTime;
                    if ((_ship._shipAbilityDelayClose <= 0f))
                    {
                        Vehicle_ToogleSpecial_MP(false);
                    }
                }

                // _controlConsumableUse is a 1-based slot, so slot 1 reads Consumables[0]; the
                // request is not cleared, but Vehicle_UseConsumable_MP resets the delay to 0,
                // which blocks repeats until the timer refills.
                if (_theConsumablesDelay >= _theConsumablesDelayMax)
                {
                    if (_controlConsumableUse > 0 && BB_PlayerInfo.instance != null &&
                        BB_PlayerInfo.instance.CanUseConsumables(_controlConsumableUse - 1) &&
                        BB_LodoutData.instance.Consumables[_controlConsumableUse - 1].GetComponent<BB_Consumable_Base>().
                        ConsumablePreUseCheck(this.gameObject.GetComponent<VehShip>()))
                    {
                        Vehicle_UseConsumable(_controlConsumableUse);
                        BB_PlayerInfo.instance.SpendConsumables(_controlConsumableUse - 1, 1);
                    }
                }
                else
                {
                    _theConsumablesDelay += Time.deltaTime;
                    _theConsumablesDelayProcent = (1f / _theConsumablesDelayMax) * _theConsumablesDelay;
                }
            }
            else
            {
                _switchControlTimer -= Time.deltaTime;
            }
        }

        // Rolls are limited to one every 2 seconds, are not started in the orbit view (3) or
        // special mode, and a BackSide (2) waits until the ship reports GetFastback, leaving the
        // request pending.
        if (Aero != null && !GetCameraOrientationMode())
        {
            if (Time.time - lastAeroRoll < 2f)
                return;
            if (_controlRollStates != 0 && _controlCameraView != 3 && !GetSpecialStatus())
            {
                switch (_controlRollStates)
                {
                    case 2:
                        {
                            if (!_ship.GetFastback())
                                return;
                        }
                        break;
                }

                Vehicle_AeroRoll(_controlRollStates);
                if (ClearInput)
                    _controlRollStates = 0;              
            }

        }
    }

    /// <summary>
    /// Clears discrete inputs only; the orient axes are left as they are.
    /// </summary>
    void Vehicle_FlushInput()
    {
        _controlFirePrimary = false;
        _controlFireSecodary = false;
        _controlAbilityUse = false;
        _controlSpecialWeapon = false;
        _controlMoveRLStraif = 0;
        _controlConsumableUse = 0;
        _controlMoveForward = 0;
        _controlMoveForsage = 0;
        _controlCameraView = 0;
        _controlRollStates = 0;
    }

    public float GetShipAbilityReloadProcent()
    {
        return _shipAbilityDelayProcent;
    }

    /// <summary>
    /// Special-weapon charge builds only when a ship ability with charges exists, special mode is
    /// off, a target is near the sight, the reload is full, the target is within primary range and
    /// firing is not blocked.
    /// </summary>
    bool CanChargeSpecialAbility()
    {
        if (_ship.GetShipAbility() == null)
            return false;

        if (_shipAbilityUseCnt <= 0)
            return false;

        if (GetSpecialStatus())
            return false;

        if (GetProximalToSightTarget() == null)
            return false;

        if (GetShipAbilityReloadProcent() < 1)
            return false;

        if (!InFireRange())
            return false;

        if (IsBlockedFire())
            return false;

        return true;
    }

    void UpdateSpecialWeapon()
    {
        // The charge rises and falls by one per second and is clamped to 0..1, so the conditions
        // must hold for a full second; e.g. 0.6 s of charge then 0.2 s of loss leaves 0.4.
        if (CanChargeSpecialAbility())
            _specialWeaponReadyStatus += Time.deltaTime;
        else
            _specialWeaponReadyStatus -= Time.deltaTime;

        _specialWeaponReadyStatus = Mathf.Clamp(_specialWeaponReadyStatus, 0f, 1f);

        // The routine flag keeps a second launch coroutine from starting while one is waiting.
        if (_specialWeaponReadyStatus >= 1f && !_specialWeaponLaunchRoutine)
        {
            StartCoroutine(LaunchSpecialWeapon());
        }
    }

    IEnumerator LaunchSpecialWeapon()
    {
        // Turns special mode on for everyone, waits 0.6 s, then sets secondary fire so the ship
        // ability branch in Vehicle_Control fires on a following frame and resets the charge to 0.
        _specialWeaponLaunchRoutine = true;

        if (!Vehicle_GetDeathStatus() && !GetSpecialStatus())
           Vehicle_ToogleSpecial_MP(true);      

        yield return new WaitForSeconds(0.6f);

        OnPlayerMissileFire();
        _controlFireSecodary = true;
        _specialWeaponLaunchRoutine = false;
    }

    void OnPlayerMissileFire()
    {
        if (!_isGlobalPlayer)
            return;

        if (_gameModeBase != null)
            _gameModeBase.OnPlayerLaunchMissile();

        if (_statTracker != null)
            _statTracker.AddStatisticValue("LaunchedMissiles", 1);
    }

    void OnPlayerDestoyTarget()
    {
        if (!_isGlobalPlayer)
            return;

        if (_gameModeBase != null)
            _gameModeBase.OnPlayerDestroyTarget();
    }

    public float GetSpecialWeaponReadyProcent()
    {
        return _specialWeaponReadyStatus;
    }

    /// <summary>
    /// The three reload helpers set each timer to its max so that item is usable at once, and the
    /// procent to 1.
    /// </summary>
    void Vehicle_ReloadAbility()
    {
        _theAbilityDelay = _theAbilityDelayMax;
        _theAbilityDelayProcent = 1;
    }

    void Vehicle_ReloadShipAbility()
    {
        if (_ship != null)
            _shipAbilityDelay = _ship._shipAbilityDelayMax;
        _shipAbilityDelayProcent = 1;
    }

    void Vehicle_ReloadConsumable()
    {
        _theConsumablesDelay = _theConsumablesDelayMax;
        _theConsumablesDelayProcent = 1;
    }

    public void Vehicle_Control_Forsage(int state)
    {
        if (control_chatBlock)
            return;

        // The overpower clip is picked by the new state value, so _OverPowerSound needs an entry
        // at each state index used.
        if (state != _controlMoveForsage)
        {
            Vehicle_Sound_OverPower(state);
        }

        _controlMoveForsage = state;
    }

    float _specialWeaponReadyStatus = 0f;
    bool _specialWeaponLaunchRoutine = false;

    [RPC]
    public void Vehicle_ToogleSpecial(object[] args, string s, PhotonMessageInfo info)
    {
        // Clears the used flag on every call, so a new toggle allows one more ship ability use;
        // the crosshair and switch sound (index 0 on, 1 off) change only for the local player.
        _shipAbilityUsed = false;

        if (_ship != null)
        {
            bool status = Convert.ToBoolean(args[0]);
            if (status != _controlSpecialWeapon)
            {
                _controlSpecialWeapon = status;
                _ship.ActivateSpecialWeapon(_controlSpecialWeapon);

                if (_isGlobalPlayer)
                {
                    if (Hud.instance != null)
                        Hud.instance.EnableSpecCrosshair(_controlSpecialWeapon);

                    if (AircraftHud != null)
                        AircraftHud.EnableSpecCrosshair(_controlSpecialWeapon);

                    if (_controlSpecialWeapon)
                    {
                        if (_ship._SpecSwitchSound[0] != null)
                        {
                            BB_AudioSys.instance.Play(_ship._SpecSwitchSound[0], Camera.main.transform, 0.8f, 1f, true, false);
                        }
                    }
                    else
                    {
                        if (_ship._SpecSwitchSound[1] != null)
                        {
                            BB_AudioSys.instance.Play(_ship._SpecSwitchSound[1], Camera.main.transform, 0.8f, 1f, true, false);
                        }
                    }
                }
            }
        }
    }

    public void Vehicle_ToogleSpecial_MP(bool status)
    {
        // Only ships that have a ship ability toggle special mode; the status goes to every client
        // through Vehicle_ToogleSpecial.
        if (_ship.GetShipAbility() != null)
        {
            object[] args = { status };
            if (photonView != null)
                this.photonView.RPC("Vehicle_ToogleSpecial", PhotonTargets.All, args, string.Empty);
        }
    }

    public bool GetSpecialStatus()
    {
        return _controlSpecialWeapon;
    }


    /* Weapons */
    void Vehicle_WeaponControl()
    {
        // Landing, observing, death or a room-wide fire block force both fire flags off before
        // they reach the weapons.
        if (GetLandingComplete() || GetLandingProcess() || _isObserver || Vehicle_GetDeathStatus() || IsBlockedFire())
        {
            _controlFirePrimary = false;
            _controlFireSecodary = false;
        }

        // Each primary weapon gets the fire flag, the target nearest the sight and any override
        // fire positions.
        foreach (var pWeapon in _primaryWeapons)
        {
            if (pWeapon != null)
                pWeapon.Weapon_Fire(_controlFirePrimary, GetProximalToSightTarget(), _overridePrimaryWeaponFirePosition);
        }

        bool specialWeaponStatus = _controlSpecialWeapon;

        // In special mode the secondary weapons are not driven at all.
        if (specialWeaponStatus)
        {
            return;
        }

        foreach (var sWeapon in _secondaryWeapons)
        {
            if (sWeapon != null)
            {
                // Replicas only fire secondaries that use SIMPLE targeting; the local player fires
                // any mode with the full lock list.
                if (_isGlobalPlayer || sWeapon.TargetibleMode == VehWeapon.TargetibleModeType.SIMPLE)
                {
                    sWeapon.Weapon_Fire(_controlFireSecodary, VehicleTargets, null);
                }
            }
        }
    }

    /// <summary>
    /// Passes false to every weapon once so they receive a stop, not just a cleared flag.
    /// </summary>
    void Vehicle_FlushWeapons()
    {
        _controlFirePrimary = false;
        _controlFireSecodary = false;

        Vehicle_WeaponControl();
    }

    /* Projection to scene */
    void Vehicle_Forces()
    {
        // Observers do not move.
        if (IsObserver)
        {
            return;
        }

        if (!_isNetPlayer)
        {
            if (_ship != null)
            {
                // Moves along the nose at prop_forwardMax × throttle + prop_forsageMax ×
                // afterburner units per second; e.g. 50 × 0.6 + 100 × 0.2 = 50. Strafe adds motion
                // along the right vector, then the rotation is rebuilt from _orient.
                if (!landingProcess)
                {

                    // Vehicles without camera control keep roll at 0.
                    if (cameraControl == null)
                    {
                        _orient.z = 0;
                    }

                    //forward translate
                    transform.position += transform.forward * ((_ship.prop_forwardMax * _forwardSpeed) + (_forsageSpeed * _ship.prop_forsageMax)) * Time.deltaTime;
                    transform.position += transform.right * (_rlstraifSpeed * _ship.prop_rlStrailMax * Time.deltaTime);

                    //orient
                    transform.localRotation = Quaternion.Euler(_orient.x, _orient.y, _orient.z);
                }
                else UpdateLanding();
            }
        }
    }

    public void Vehicle_SearchPath()
    {
        // Ray length is a tenth of the current speed and at least 1; e.g. 50 units per second
        // gives a 5-unit probe, and trigger colliders are ignored.
        if (_vehicleSearchCollider)
        {
            Ray ship_ray = new Ray(transform.position, transform.forward);
            RaycastHit ship_hit = new RaycastHit();


            float tsra = ((_forwardSpeed * _ship.prop_forwardMax) + (_forsageSpeed * _ship.prop_forsageMax)) / 10f;

            if (Physics.Raycast(ship_ray, out ship_hit, Mathf.Clamp(tsra, 1f, tsra)))
            {
                if (ship_hit.collider.isTrigger)
                    return;

                GameObject findedObject = ship_hit.collider.gameObject;

                if (findedObject != null)
                {
                    ShipCollide(ship_hit);
                }
            }
        }
    }

    void ShipCollide(RaycastHit hit)
    {
        // Aligns the orientation to the surface normal that was hit, then damages itself through
        // the network with half of max health scaled by the average speed fraction; e.g. max 1000,
        // throttle 1, afterburner 0 gives 1000 × 0.5 / 2 = 250.
        _orient.x = (Quaternion.FromToRotation(Vector3.up, hit.normal).eulerAngles.x) - 90;
        _orient.y = (Quaternion.FromToRotation(Vector3.up, hit.normal).eulerAngles.y);
        _orient.z = (Quaternion.FromToRotation(Vector3.up, hit.normal).eulerAngles.z);

        NetworkDamageHim(gameObject, _fireable.GetHealthMax() * ((_forwardSpeed / 2f) + (_forsageSpeed / 2f)) / 2f, "KAMIKADZE STRIKE");

        if (EffectImpact != null)
        {
            GameObject ei = Instantiate(EffectImpact, transform.position, transform.rotation) as GameObject;
            ei.transform.parent = gameObject.transform;
        }
    }

    public void Vehicle_SetCantHit(bool isTrue = true)
    {
        if (_fireable != null)
        {
            _fireable.SetCanHit(isTrue);
        }
    }

    /* Effects && Engine animation */
    void Vehicle_AeroUpdate()
    {
        // Only vehicles with an Aero object animate rolls.
        if (!Aero)
            return;

        // While a roll plays the local camera shakes; once it stops, the one-shot cleanups below
        // run.
        if (Aero.animation.isPlaying)
        {
            if(_isGlobalPlayer)
                CameraControl.instance.Shake(10, 0);
        }
        else
        {
            if (_aero_Roll)
            {
                _fireable.SetCanHit(false);
                _aero_Roll = false;
            }

            if (_aero_BackSide)
            {
                if (_isGlobalPlayer)
                {            
                    // After BackSide the flight direction turns 180 degrees and the pitch is
                    // mirrored to match the flipped model, and the camera swings back to the
                    // front.
                    _orient.y += 180f;
                    _orient.x = -_orient.x;

                    CameraControl.instance.ChangeBackToFrontal(10);
                }

                _aero_BackSide = false;
            }
        }
    }

    void Vehicle_FX_Update()
    {
        if (StreakCmp != null)
        {
            StreakCmp._force = _forwardSpeed + 1 * _forsageSpeed;
            StreakCmp.ChangeStage(_controlMoveForsage, true);
            StreakCmp.SetEngineRoll(_controlOrientY * 10f * _forsageSpeed, -_controlOrientX * 10f * _forsageSpeed);
            StreakCmp.SetForces(_forsageSpeed);
        }
    }

    void Vehicle_StreakFxEnable(bool state)
    {
        if (StreakCmp != null)
        {
            StreakCmp.SetSereakActive(state);
        }
    }

    public void Vehicle_UseStreakStage()
    {
        if (StreakCmp != null)
        {
            StreakCmp.ChangeStage(1, false);
        }
    }


    /* Targeting */
    void Vehicle_TargetControl()
    {
        // The lock list is refreshed first, then the primary target is rebuilt from scratch; for
        // the local player the early return below never triggers, since the method is only called
        // for that player.
        Vehicle_TargetibleControl();

        if (!_vehicleTargeting && !_isGlobalPlayer)
            return;

        Vehicle_TargetControl_DeleteTargets();

        int index = 0;

        List<Targetable> currentArrayTargets = GameMode.instance.Targets;
        foreach (Targetable t in currentArrayTargets)
        {
            // Skips itself and dead vehicles; the last target in the list that passes the cone and
            // team checks becomes _vehicleTarget.
            if (t.gameObject != gameObject)
            {
                VehShip vehicleShip = t.gameObject.GetComponent<VehShip>();

                if (vehicleShip != null)
                {
                    if (vehicleShip.Vehicle_GetDeathStatus())
                        continue;
                }

                Vector3 targetDirection = (t.transform.position - transform.position).normalized;
                offset = Vector3.Dot(transform.forward, targetDirection);

                if (offset > _vehicleTargetArrayCone)
                {
                    bool isNetPlayer = false;

                    // Team check: if the target's owner is found and has a "team" property equal
                    // to this pilot's team, it is skipped; without an owner or a PhotonView, the
                    // two pilots' teams are compared directly.
                    if (t.gameObject.GetPhotonView() != null)
                    {
                        PhotonPlayer photonFindPlayer = PhotonPlayer.Find(t.gameObject.GetPhotonView().ownerId);
                        if (photonFindPlayer != null)
                        {
                            if (photonFindPlayer.customProperties.ContainsKey("team")
                                && (int)photonFindPlayer.customProperties["team"] == Pilot.Plyer_GetTeam())
                                continue;
                        }
                        else
                            isNetPlayer = true;
                    } else
                        isNetPlayer = true;

                    if (isNetPlayer && vehicleShip != null && Pilot.Plyer_GetTeam() == vehicleShip.Pilot.Plyer_GetTeam())
                        continue;


                    _vehicleTarget = t.gameObject;
                    PhotonView p = _vehicleTarget.GetPhotonView();
                    if (p != null)
                        _vehicleTargetNet = PhotonPlayer.Find(p.ownerId);
                }

                // Targets within about 37 degrees (dot > 0.8) fill _vehicleTargetSec up to its 15
                // slots, without the team filter.
                if (offset > 0.8f && index < _vehicleTargetSec.Length)
                {
                    _vehicleTargetSec[index] = t.gameObject;
                    ++index;
                }
            }
        }

        Vehicle_TargetControl_RevertTarget();

        if (_lockSource != null)
        {
            _lockSource.volume = AnyTargetLocked() ? 0.07f : 0f;
        }
    }


    void Vehicle_TargetControl_RevertTarget()
    {
        // A contact sound plays only when the primary target changes to a new non-null object.
        if (_vehicleTarget_last != _vehicleTarget && _vehicleTarget != null)
        {
            _vehicleTarget_last = _vehicleTarget;
            if (_ContactSound != null)
            {
                BB_AudioSys.instance.Play(_ContactSound, Camera.main.transform, 0.4f, 1f, true, false);
            }
        }
    }

    void Vehicle_TargetControl_DeleteTargets()
    {
        for (int i = 0; i < BB_MAXTARGETLIST; ++i)
        {
            _vehicleTargetSec[i] = null;
        }

        _vehicleTarget = null;
        _vehicleTargetNet = null;
    }

    void Vehicle_TargetControl_DeleteMeFromTargets()
    {
        // On death or observer change, also strips this vehicle from every live bullet's homing
        // target in the scene so none keep chasing it.
        Vehicle_TargetControl_DeleteTargets();

        var missiles = FindObjectsOfType(typeof(WeapBullet)) as WeapBullet[];
        foreach (var item in missiles)
        {
            if (item.Targetibles != null && item.Targetibles.Target.gameObject == this.gameObject)
            {
                item.Targetibles = null;
            }
        }
    }

    void Vehicle_TargetibleControl()
    {
        // Keeps VehicleTargets, the lock list used by secondaries, in step with the scene: entries
        // whose target was destroyed are dropped, and only enemy vehicle-type targets other than
        // itself are considered.
        if (!_vehicleTargeting && !_isGlobalPlayer)
            return;

        if (GameMode.instance == null)
        {
            Debug.LogError("Gamemode is null");
            return;
        }

        VehicleTargets = VehicleTargets.Where(item => item != null && item.Target != null).ToList();

        List<Targetable> currentArrayTargets = GameMode.instance.Targets;
        foreach (Targetable t in currentArrayTargets)
        {
            if (t == null)
                continue;

            if (t._targetibleType != TargetibleType.Vehicle)
            {
                continue;
            }

            if (t._isAllyForLocalPlayer)
            {
                continue;
            }

            if (t.gameObject != gameObject)
            {
                VehShip vehicleShip = t.gameObject.GetComponent<VehShip>();

                if (vehicleShip != null)
                {
                    // Dead, disabled or observing ships are removed from the list; the break right
                    // after Remove keeps the foreach from advancing over the changed list.
                    if (vehicleShip.Vehicle_GetDeathStatus() || !vehicleShip._enableControl || vehicleShip.IsObserver)
                    {
                        foreach (VehicelTargetibles item in VehicleTargets)
                        {
                            if (t == item.Target)
                            {
                                VehicleTargets.Remove(item);
                                break;
                            }
                        }
                        continue;
                    }
                }

                Vector3 targetDirection = (t.transform.position - transform.position).normalized;


                offset = Vector3.Dot(transform.forward, targetDirection);

                if (offset > _vehicleTargetArrayCone)
                {
                    if (vehicleShip != null)
                    {
                        bool netPlayer = false;

                        PhotonView photonObjectView = t.gameObject.GetPhotonView();
                        if (photonObjectView != null)
                        {
                            PhotonPlayer photonFindPlayer = PhotonPlayer.Find(photonObjectView.ownerId);
                            if ( photonFindPlayer != null &&
                                photonFindPlayer.customProperties != null && Pilot != null
                                && photonFindPlayer.customProperties.ContainsKey("team"))
                            {
                                {
                                    // Same-team targets are skipped using the owner's "team"
                                    // property, or the pilot teams when the owner or its property
                                    // is missing.
                                    if ((int)photonFindPlayer.customProperties["team"] == Pilot.Plyer_GetTeam())
                                    {
                                        continue;
                                    }
                                }

                            }
                            else
                                netPlayer = true;
                        }
                        else
                            netPlayer = true;

                        if (netPlayer && Pilot!= null && Pilot.Plyer_GetTeam() == vehicleShip.Pilot.Plyer_GetTeam())
                            continue;
                    }

                    // A target already in the list only has its sight dot refreshed, so its lock
                    // progress carries over.
                    VehicelTargetibles finded = VehicleTargets.Find(oldT => t == oldT.Target);

                    if (finded != null)
                    {
                        finded._distanceDot = offset;
                    }
                    else
                    {
                        float delayTime = 0.1f;
                        VehWeapon secondaryCmp = GetCurrentSecondaryWeapon();
                        if (secondaryCmp != null)
                        {
                            // New entries take the secondary weapon's targeting delay, or 0.1 s
                            // without one.
                            delayTime = secondaryCmp.GetTargetingDelay();

                            switch (secondaryCmp.TargetibleMode)
                            {
                                case VehWeapon.TargetibleModeType.SIMPLE:
                                    {
                                        // SIMPLE weapons lock one target at a time; MULTIPLY
                                        // weapons cap the list at the multiply count clamped to
                                        // 0.._lauchCnt, e.g. count 4 with 2 launches allows 2
                                        // targets.
                                        if (VehicleTargets.Count > 0)
                                        {
                                            continue;
                                        }
                                    }
                                    break;
                                case VehWeapon.TargetibleModeType.MULTIPLY:
                                    {
                                        int targetMultiplyCountMax = Mathf.Clamp(secondaryCmp.GetTargetMultiplyCount(), 0, secondaryCmp._lauchCnt);

                                        if (VehicleTargets.Count >= targetMultiplyCountMax)
                                        {
                                            continue;
                                        }
                                    }
                                    break;
                                default:
                                    break;
                            }
                        }

                        VehicleTargets.Add(new VehicelTargetibles(this, t, delayTime));
                    }
                }
                else
                {
                    // Targets that leave the cone are removed from the lock list.
                    foreach (VehicelTargetibles item in VehicleTargets)
                    {
                        if (t == item.Target)
                        {
                            VehicleTargets.Remove(item);
                            break;
                        }
                    }
                }
            }
        }

        // Recomputes distances, lock progress and the nearest-to-sight target from the updated
        // list.
        UpdateVehicleTargetibles();
    }

    public void CopyTargetList(List<VehicelTargetibles> targetList)
    {
        // Stores the caller's list itself, so later changes by either side are seen by both.
        VehicleTargets = targetList;
    }

    /// <summary>
    /// The entry with the largest sight dot after the last UpdateVehicleTargetibles pass; null when
    /// the list is empty.
    /// </summary>
    public VehicelTargetibles ProximalToSightTarget = null;
    bool _anyTagerLocked = false;

    void UpdateVehicleTargetibles()
    {
        // Walks the lock list in order: the highest dot (later entries win ties) becomes
        // ProximalToSightTarget, each entry's distance and lock update run, and _anyTagerLocked
        // records any finished lock.
        float disTargetProcent = (float)0;
        _anyTagerLocked = false;
        ProximalToSightTarget = null;

        foreach (var target in VehicleTargets)
        {
            if (target == null || target.Target == null)
                continue;

            target._distanceToTarget = Vector3.Distance(transform.position, target.Target.transform.position);

            if (target._distanceDot >= disTargetProcent)
            {
                disTargetProcent = (float)target._distanceDot;
                ProximalToSightTarget = target;
            }

            target.Update();

            if (!target.GetLockedStatus())
            {

                VehWeapon secondaryCmp = GetCurrentSecondaryWeapon();

                if (secondaryCmp == null)
                    continue;

                bool mode = false;

                // With ORDERED weapons the walk stops at the first unlocked entry, so later
                // targets neither progress nor compete for nearest-to-sight until earlier ones
                // lock; ALL lets every entry progress.
                switch(secondaryCmp.TargetibleSimultaneously)
                {
                    case VehWeapon.TargetibleSimultaneouslyMode.ALL:
                        break;
                    case VehWeapon.TargetibleSimultaneouslyMode.ORDERED:
                        mode = true;
                        break;
                }

                if (mode)
                    break;
            }
            else
            {
                _anyTagerLocked = true;
            }
        }
    }

    public void OnTargetLock()
    {
        if (_ContactSound != null)
        {
            BB_AudioSys.instance.Play(_ContactSound, Camera.main.transform, 0.4f, 1f, true, false);
        }
    }

    public bool AnyTargetLocked()
    {
        return _anyTagerLocked;
    }

    public VehicelTargetibles GetProximalToSightTarget()
    {
        return ProximalToSightTarget;
    }

    public VehicelTargetibles GetFirstTarget()
    {
        VehicelTargetibles firstTarget = GetProximalToSightTarget();
        if (firstTarget != null && firstTarget.Target != null)
        {
            return firstTarget;
        }
        return null;
    }

    public float GetDisanceToTarget()
    {
        // Returns 0 when there is no target, which makes InFireRange true whenever the primary
        // range is 0 or more.
        VehicelTargetibles firstTarget = GetFirstTarget();

        if (firstTarget != null)
        {
            return firstTarget._distanceToTarget;
        }

        return 0f;
    }

    public bool InFireRange()
    {
        if (Vehicle_GetPrimaryFireRange() >= GetDisanceToTarget())
        {
            return true;
        }

        return false;
    }

    /* Sound */
    void Vehicle_Sound_Control()
    {
        // Engine volume is 0.1 + 2 × _orientAX, e.g. 0.7 at a deflection of 0.3, and the
        // afterburner clip's volume equals the afterburner level.
        if (!_AudioSoundEnable)
            return;

        if (_engineSound != null)
        {
            _engineSound.volume = 0.1f + _orientAX * 2f;
        }

        if (_forsageSound != null)
        {
            _forsageSound.volume = _forsageSpeed;
        }

        Vehicle_Sound_RadioUpdate();
    }

    public void Vehicle_Sound_OverPower(int cur = -1)
    {

        int find;
        // -1 picks a random clip; any other value is used as the clip index.
        if (cur == -1)
        {
            find = UnityEngine.Random.Range(0, _OverPowerSound.Length);
        }
        else
        {
            find = cur;
        }

        BB_AudioSys.instance.Play(_OverPowerSound[find], transform, 0.4f, 1f, true, false);
    }

    void Vehicle_Sound_RadioUpdate()
    {
        _radioSoundTime += Time.deltaTime;
        // Every 8 seconds of control time a random radio clip plays and the counter restarts.
        if (_radioSoundTime > 8f)
        {
            _radioSoundTime = 0f;
            int p = UnityEngine.Random.Range(0, _radioSound.Length);
            BB_AudioSys.instance.Play(_radioSound[p], transform, 1f, 1f, true, false);
        }
    }

    /* Camera View */
    void Vehicle_CameraUpdate()
    {
        // Without camera control there is nothing to drive.
        if (cameraControl == null)
        {
            return;
        }

        int cm = _controlCameraView;

        // Special mode on a ship with SpecialWeaponCamera forces view 2.
        if (_ship != null && _controlSpecialWeapon && _ship.SpecialWeaponCamera)
            cm = 2;

        Vehicle_camera();
        // Shake amplitude is (1 − f) × f × 0.3, which peaks at 0.075 when the afterburner is half
        // engaged and is zero when fully on or off, so it only shakes while ramping.
        cameraControl.Shake((1f - _forsageSpeed) * _forsageSpeed * 0.3f, 0f);

        cameraControl.SetTransSmAdd(1f - _forsageSpeed * 0.5f);
        // Camera roll follows half the bank plus a quarter per view step, minus strafe; e.g. bank
        // 20 in view 1 gives 15, and the second argument 50 / (1 + cm) uses integer division (view
        // 3 gives 12).
        cameraControl.SetTurnZ((_orient.z / 2f) + (_orient.z / 2f) * (cm) / 2f - 10f * _rlstraifSpeed, 50 / (1 + cm));

        if (_switchControlTimer <= 0f && !_aero_BackSide)
        {
            cameraControl.SetTransX((-_rlstraifSpeed / 10f + _controlOrientX / 10f) * (_forwardSpeed / 2f + _forsageSpeed / 2f));
        }

        cameraControl.FOvAddSet(-8 * _forsageSpeed);

        // On a view change each mode gets its smoothing and FOV: 0 default, 1 and 2 zoomed to a
        // third of default with smoothing 20, 3 default FOV with smoothing 1.
        if (_cameraViewMode != cm)
        {
            float csm = 0;
            float fov = 0;
            if (cm == 0)
            {
                csm = cameraControl.GetCameraTranslateSmoothess();
                fov = cameraControl.GetFOvDef();
            }
            else if (cm == 1)
            {
                csm = 20;
                fov = cameraControl.GetFOvDef() / 3;
            }
            else if (cm == 2)
            {
                csm = 20;
                fov = cameraControl.GetFOvDef() / 3;
            }
            else if (cm == 3)
            {
                csm = 1;
                fov = cameraControl.GetFOvDef();
            }

            if (cm <= 3)
                Vehicle_CameraSetViewMode(cm, false, csm, fov);
        }


        // Only the orbit view (3) drives the camera from the mouse; every other view resets the
        // orbit state and frees the cursor each frame.
        if (_cameraViewMode == 3)
        {
            UpdateCameraOrient();
        }
        else
        {
            CameraOrientStop();
        }

        OnOrientCameraChange();
    }

    void Vehicle_CameraSetViewMode(int mode = 0, bool repos = true, float smooth = 10, float fov = 40)
    {
        // Acts only on a change: the camera attaches to that view's anchor, the FOV is set, and
        // the switch sound plays.
        if (_cameraViewMode != mode && cameraControl != null)
        {
            cameraControl.AssignToObject(_cameraViewObject[mode], repos, smooth);
            cameraControl.FOvSet(fov);
            _cameraViewMode = mode;

            if (_SwitchSound != null)
            {
                BB_AudioSys.instance.Play(_SwitchSound, Camera.main.transform, 0.5f, 1f, true, false);
            }
        }
    }

    /// <summary>
    /// Orbit distance starts at 9 and the scroll wheel keeps it between 8 and 25; pitch stays
    /// within -60..80 degrees.
    /// </summary>
    float distance = 9f;
    float xSpeed = 60f;
    float ySpeed = 60f;

    float yMinLimit = -60f;
    float yMaxLimit = 80f;
    float distanceMin = 8f;
    float distanceMax = 25f;

    float localForce_x = 0.02f;

    bool[] cameraOrientEnabled = new bool[2];

    void UpdateCameraOrient()
    {
        // Locks the cursor, smooths mouse deltas scaled by the current distance into orbit
        // velocities that decay by 1% per frame, clamps pitch, and places the camera behind the
        // vehicle at that distance.
        cameraOrientEnabled[0] = true;
        Screen.lockCursor = cameraOrientEnabled[0];

        camOrbit_xf = Mathf.SmoothDamp(camOrbit_xf, Input.GetAxis("Mouse X") * distance, ref camOrbit_ref_xf, Time.deltaTime * 10f);
        camOrbit_yf = Mathf.SmoothDamp(camOrbit_yf, -Input.GetAxis("Mouse Y") * distance, ref camOrbit_ref_yf, Time.deltaTime * 10f);


        camOrbit_x += camOrbit_xf;
        camOrbit_xf *= 0.99f;

        camOrbit_y += camOrbit_yf;
        camOrbit_yf *= 0.99f;

        camOrbit_y = ClampAngle(camOrbit_y, yMinLimit, yMaxLimit);

        Quaternion rotation = Quaternion.Euler(camOrbit_y, camOrbit_x, 0);

        distance = Mathf.Clamp(distance - Input.GetAxis("Mouse ScrollWheel") * 5f, distanceMin, distanceMax);

        RaycastHit hit;
        // If anything lies between the vehicle and the camera, the distance is shortened to the
        // hit so the camera sits in front of it.
        if (Physics.Linecast(transform.position, Camera.main.transform.position, out hit))
        {
            distance = hit.distance;
        }

        Vector3 negDistance = new Vector3(0f, 0f, -distance);
        Vector3 position = rotation * negDistance + transform.position;

        Camera.main.transform.rotation = rotation;
        Camera.main.transform.position = position;
    }

    void CameraOrientStop()
    {
        // Resets the orbit state and releases the cursor.
        camOrbit_x = transform.rotation.x;
        camOrbit_y = transform.rotation.y;
        camOrbit_xf = transform.rotation.x;
        camOrbit_yf = transform.rotation.y;
        cameraOrientEnabled[0] = false;
        Screen.lockCursor = cameraOrientEnabled[0];
    }

    public void OnOrientCameraChange()
    {
        // Keeps element 1 as the previous orbit state.
        if (cameraOrientEnabled[0] != cameraOrientEnabled[1])
        {
            cameraOrientEnabled[1] = cameraOrientEnabled[0];
        }
    }

    bool GetCameraOrientationMode()
    {
        // While true, Vehicle_Control ignores stick steering and rolls, and ToogleHud does
        // nothing.
        return cameraOrientEnabled[0];
    }

    float camOrbit_xf;
    float camOrbit_ref_xf;
    float camOrbit_x;

    float camOrbit_yf;
    float camOrbit_ref_yf;
    float camOrbit_y;
    float lastAeroRoll = 0;

    public static float ClampAngle(float angle, float min, float max)
    {
        // Wraps the angle by one turn if it is beyond ±360 and then clamps it; e.g. -370 becomes
        // -10 before the clamp.
        if (angle < -360F)
            angle += 360F;
        if (angle > 360F)
            angle -= 360F;
        return Mathf.Clamp(angle, min, max);
    }


    //Setting killer
    public void SetKiller(PhotonView killerPhotonView, VehShip killer)
    {
        // The killer is marked not optimised so it can be followed by the kill camera.
        Killer = killer;
        killer.Vehicle_SetOptimizeStatus(false);
    }

    //Free Killer
    public void FreeKiller()
    {
        // Returns the camera to the frontal look and view 0, restores the killer's optimised flag
        // and hides the kill-camera HUD.
        if (Killer != null)
        {
            cameraControl.AssignLook(Frontal.transform);
            cameraControl.AssignToObject(_cameraViewObject[0], true, 6f);
            Killer.Vehicle_SetOptimizeStatus(true);
            Killer = null;
        }

        if (HudSystem != null)
        {
            HudSystem.ShowKillCamera(false, null);
        }
    }

    /* Kill Cam */
    public void SetCameraToKiller()
    {
        // Called every LateUpdate while dead; the camera is placed at the killer's kill root
        // looking at the killer.
        cameraControl.ChangeCustom(Killer.GetKillDir().transform, Killer.transform);

        if (HudSystem != null)
        {
            HudSystem.ShowKillCamera(true, Killer.gameObject.GetPhotonView());
        }

        cameraControl.Shake(1, 0);
    }

    void Vehicle_camera()
    {
        cameraControl.CameraTranslate();
    }
    /* Damage */

    public void Damage()
    {
        // Only the local player reacts to damage here: destruction visuals follow the lost health
        // fraction, the bank is jolted by up to 20 degrees, the screen flashes, and health below
        // the critical fraction (e.g. 0.25 < 0.3) sets critical status.
        if (_isGlobalPlayer)
        {
            _ship.UseDistructionModel_SetDamage((1f - _fireable.GetHealthProc(false)), true);

            _orient.z += UnityEngine.Random.Range(-20f, 20f);


            if (cameraControl != null)
            {
                cameraControl.Shake(1f, 0f);
                cameraControl.FOvAdd(5f);
                CameraBright.instance.BB_SetDamage(1);
                CameraBright.instance.BB_SetDamageMin(1f - _fireable.GetHealthProc(false));
            }

            if (_fireable.GetHealthProc(false) < _vehicleCriticalStatCoef)
            {
                _vehicleCriticalStatus = true;
            }
        }
    }

    public void OnRegen()
    {
        if (_isGlobalPlayer)
        {
            // Regeneration eases the damage overlay and destruction visuals, and clears critical
            // status once health is back above the critical fraction.
            float hp = _fireable.GetHealthProc(false);
            CameraBright.instance.BB_SetDamageMin(1f - hp);
            _ship.UseDistructionModel_SetDamage(1f - hp, false);

            if (_vehicleCriticalStatus && _fireable.GetHealthProc(false) > _vehicleCriticalStatCoef)
            {
                _vehicleCriticalStatus = false;
            }
        }
    }

    /* Hits */
    void MissionObjectives()
    {
    }

    /* Visibility */
    public void RenderStatus(bool state)
    {
        // Switches every renderer and collider on this object and its children that carry a
        // MeshRenderer; objects without one keep their colliders as they are.
        Transform[] components = GetComponentsInChildren<Transform>();
        foreach (var item in components)
        {

            if (item.GetComponent<MeshRenderer>() == null)
                continue;

            item.renderer.enabled = state;

            if (item.collider != null)
            {
                item.collider.enabled = state;
            }
        }
    }

    /* Death Control */
    public bool Vehicle_GetDeathStatus()
    {
        return Vehicle_Death;
    }

    public float Vehicle_GetDeathTimer()
    {
        return _vehicle_Death_timer;
    }

    public void Free()
    {
        // Stops missiles homing on this vehicle and plays the death effect before destroying it.
        Vehicle_TargetControl_DeleteMeFromTargets();

        if (EffectDeath != null)
            GameObject.Instantiate(EffectDeath, transform.position, transform.rotation);

        Destroy(this.gameObject);
    }

    /* Weapons */
    public void Vehicle_Weapons_StopFire()
    {
        // Sets _openFire false on every weapon.
        foreach (var pWeapon in _primaryWeapons)
        {
            if (pWeapon != null)
                pWeapon._openFire = false;
        }

        foreach (var sWeapon in _secondaryWeapons)
        {
            if (sWeapon != null)
                sWeapon._openFire = false;
        }
    }

    public float Vehicle_GetPrimaryFirePower(int num = 1, bool real = false)
    {
        float fp = 0f;
        // Slot numbers are 1-based: num 1 reads index 0; all these getters return 0 or false when
        // the slot is empty.
        if (_primaryWeapons.Length > 0 && _primaryWeapons[num - 1] != null)
        {
            if (real)
                fp = _primaryWeapons[num - 1].GetComponent<VehWeapon>().Weapon_GetRealTimeFirepower();
            else
                fp = _primaryWeapons[num - 1].GetComponent<VehWeapon>().Weapon_GetFirePower();
        }

        return fp;
    }

    public float Vehicle_GetSecondaryFirePower(int num = 1, bool real = false)
    {
        float fp = 0f;
        if (_secondaryWeapons.Length > 0 && _secondaryWeapons[num - 1] != null)
        {
            if (real)
                fp = _secondaryWeapons[num - 1].GetComponent<VehWeapon>().Weapon_GetRealTimeFirepower();
            else
                fp = _secondaryWeapons[num - 1].Weapon_GetFirePower();
        }

        return fp;
    }
    public float Vehicle_GetPrimaryOverheat(int num = 1)
    {
        float fhp = 0f;
        if (_primaryWeapons.Length > 0 && _primaryWeapons[num - 1] != null)
        {
            fhp = _primaryWeapons[num - 1].GetWeaponOverheat();
        }

        return fhp;
    }

    public bool Vehicle_GetPrimaryOverheatState(int num = 1)
    {
        bool fhp = false;
        if (_primaryWeapons.Length > 0 && _primaryWeapons[num - 1] != null)
        {
            fhp = _primaryWeapons[num - 1].GetWeaponOverheatState();
        }

        return fhp;
    }

    public VehWeapon GetCurrentSecondaryWeapon()
    {
        // Always slot 0; the targeting and launch code expects at least one secondary slot.
        return _secondaryWeapons[0];
    }

    public float Vehicle_GetPrimaryFireRange(int num = 1)
    {
        float fp = 0f;
        if (_primaryWeapons.Length > 0 && _primaryWeapons[num - 1] != null)
        {
            fp = _primaryWeapons[num - 1].Weapon_GetFireRange();
        }

        return fp;
    }

    public float Vehicle_GetSecondaryFireRange(int num = 1)
    {
        float fp = 0f;
        if (_secondaryWeapons.Length > 0 && _secondaryWeapons[num - 1] != null)
        {
            fp = _secondaryWeapons[num - 1].Weapon_GetFireRange();
        }

        return fp;
    }

    public int Vehicle_GetSecondaryAmmo(int num = 1)
    {
        int ca = 0;

        if (_secondaryWeapons.Length > 0 && _secondaryWeapons[num - 1] != null)
        {
            ca = _secondaryWeapons[num - 1].Weapon_GetAmmoCnt();
        }

        return ca;
    }

    public float Vehicle_GetSecondaryReloading(int num = 1)
    {
        float fab = 0f;

        if (_secondaryWeapons.Length > 0 && _secondaryWeapons[num - 1] != null)
        {
            fab = _secondaryWeapons[num - 1].GetReloadPrecent();
        }

        return fab;
    }

    public void Vehicle_ReloadAllAmmo()
    {
        // Reloads all weapons and restores the ship ability charges, which needs _ship to exist.
        if (_primaryWeapons.Length > 0)
        {
            foreach (var pWeapon in _primaryWeapons)
            {
                if (pWeapon != null)
                    pWeapon.Weapon_ReloadAmmo(true);
            }
        }

        if (_secondaryWeapons.Length > 0)
        {
            foreach (var sWeapon in _secondaryWeapons)
            {
                if (sWeapon != null)
                    sWeapon.Weapon_ReloadAmmo(true);
            }
        }

        if (_ship.GetShipAbility() != null)
        {
            _shipAbilityUseCnt = _ship._shipAbilityUseCnt;
        }
    }

    public void Vehicle_SetOptimizeStatus(bool isOptimize)
    {
        _Optimize = isOptimize;
    }

    public void Activate()
    {
        _enableControl = true;
        RenderStatus(true);
    }

    public bool isAlive() { return true; }

    public void Vehicle_ChangeShip(GameObject ship, string name)
    {

        // Frees the current ship first, then builds the new one under Aero when present so the
        // roll animations move it, or under the root otherwise.
        Ship checkOldShipCmp = _ship;

        if (checkOldShipCmp != null)
        {
            _ship.Free();
            _ship = null;
        }

        GameObject newShip = Instantiate(ship, transform.position, transform.rotation) as GameObject;
        if (Aero != null)
        {
            newShip.transform.parent = Aero.transform;
        }
        else
        {
            newShip.transform.parent = transform;
        }

        _ship = newShip.GetComponent<Ship>();
        _ship.SetVehicle(this);

        if (_isGlobalPlayer)
        {
            Vehicle_UpdateUpgrade();
        }

        if (_ship.AnimationRoot != null)
        {
            _animationRoot = _ship.AnimationRoot.transform;
        }

        // Remote and hangar vehicles drop the streak lens and push point, and the local player in
        // flight turns off trails.
        if (_ship.GetComponent<EffectStreak>() != null)
        {
            StreakCmp = _ship.GetComponent<EffectStreak>();
            Vehicle_UseStreakStage();

            if (!_isGlobalPlayer || isHangar)
            {
                StreakCmp.DestroyLens();
                _ship.DisablePushPoint();
            }
            else
            {
                _ship.DisableTrails();
            }

        }

        // Health and regeneration are reset to the new ship's values, the vehicle is placed for
        // the menu view, and secondary pylons are rebuilt for the new hull.
        ShipMesh = newShip;
        _fireable.SetHealth(_ship.prop_hpMax);
        _fireable.SetRegenSpeed(_ship.prop_hpRegen);

        UpdateChassingStateFast();

        foreach (var item in GetSecondaryWeapons())
        {
            if (item != null)
                item.ReloadPilons();
        }
    }

    void UpdateChassingStateFast(bool force = false, Vector3 currentPosition = default(Vector3), bool changeRotate = true)
    {
        // Only acts in the main menu or when forced; a requested position of exactly (0,0,0)
        // counts as absent and the customizer's default is used, then the landing gear height is
        // added and, optionally, the gear rotation.
        if (Utilities.IsMainMenu() || force)
        {
            ShipChassing chassingCmp = _ship.GetComponent<ShipChassing>();

            if (chassingCmp != null)
            {
                chassingCmp.SetStateFast(true);
                transform.position = currentPosition != default(Vector3) ? currentPosition : BB_Customizer.instance.GetDefaultAircraftPosition();
                transform.rotation = Quaternion.Euler(BB_Customizer.instance.GetDefaultAircraftRotation());

                if (_ship != null)
                {
                    transform.position += chassingCmp.AircraftLandingGearHeight;

                    if (changeRotate)
                    {
                        transform.Rotate(chassingCmp.AircraftLandingGearOrientation);
                    }
                }
                else
                {
                    Debug.LogError("ship is null");
                }
            }
            else
            {
                Debug.LogError("Chassing is null");
            }
        } else
        {
            Debug.LogError("Not menu");
        }
    }

    public void Vehicle_ChangePrimaryWeapon(GameObject weapon, int num = 1)
    {
        // Frees whatever occupies slot num (1-based), instantiates the new weapon under Aero or
        // the root, applies upgrades for the local player and tells the ship.
        VehWeapon weaponCmp = _primaryWeapons[num - 1];

        if (weaponCmp != null)
        {
            _primaryWeapons[num - 1].Free();
            _primaryWeapons[num - 1] = null;
        }

        GameObject newWeapon = Instantiate(weapon, transform.position, transform.rotation) as GameObject;

        newWeapon.GetComponent<VehWeapon>().Vehicle = this;

        if (Aero != null)
        {
            newWeapon.transform.parent = Aero.transform;
        }
        else
        {
            newWeapon.transform.parent = transform;
        }

        _primaryWeapons[num - 1] = newWeapon.GetComponent<VehWeapon>();

        if (_isGlobalPlayer)
        {
            Vehicle_UpdateGunUpgrade();
        }

        if (_ship != null)
        {
            _ship.OnShipWeaponPrimaryChanged();
        }
    }

    public void Vehicle_ChangeSecondaryWeapon(GameObject weapon, int num = 1)
    {
        VehWeapon weaponCmp = _secondaryWeapons[num - 1];
        if (weaponCmp != null)
        {
            _secondaryWeapons[num - 1].Free();
            _secondaryWeapons[num - 1] = null;
        }

        GameObject newWeapon = Instantiate(weapon, transform.position, transform.rotation) as GameObject;

        newWeapon.GetComponent<VehWeapon>().Vehicle = this;

        if (Aero != null)
        {
            newWeapon.transform.parent = Aero.transform;
        }
        else
        {
            newWeapon.transform.parent = transform;
        }

        _secondaryWeapons[num - 1] = newWeapon.GetComponent<VehWeapon>();

        if (_isGlobalPlayer)
        {
            Vehicle_UpdateMissilesUpgrade();
        }

        if (_ship != null)
        {
            _ship.OnShipWeaponSecondaryChanged();
        }
    }

    public float GetVehicleAX()
    {
        return _orient.z;
    }

    public void EnableCameraControl()
    {
        // Takes the main camera's CameraControl and points it at this vehicle, view 0 and the
        // frontal anchor.
        cameraControl = Camera.main.GetComponent<CameraControl>();
        cameraControl.enabled = true;
        cameraControl.ObjectPrefab = gameObject;
        cameraControl.Vehicle = this;
        cameraControl.TranslateTargetObject = _cameraViewObject[0];
        cameraControl.FrontalVeiwObject = Frontal.transform;

    }

    public void Reset()
    {
        // Unity also calls a method named Reset in the editor when the component is added or
        // reset, which tags the object "Player" there too.
        gameObject.tag = "Player";
    }

    public void SaveReward()
    {
        // Hands accumulated frags and money to BB_PlayerInfo and zeroes them, but only when there
        // is something to add.
        if (FragIncrement > 0 || MoneyIncrement > 0)
        {

            if (BB_PlayerInfo.instance != null)
            {
                BB_PlayerInfo.instance.AddKillRewards(FragIncrement, MoneyIncrement);
            }

            FragIncrement = 0;
            MoneyIncrement = 0;
        }
    }

    public void RewardThisPlayer(PhotonPlayer player)
    {
        // Sends AddKill with an empty weapon name to that player on this vehicle's view.
        object[] args = { string.Empty };
        this.gameObject.GetPhotonView().RPC("AddKill", player, args, string.Empty);
    }

    public void OfflineKill(KillReward killReward, string weaponName)
    {

        // Kill bookkeeping for offline play; each currency type listed in the reward adds a reward
        // entry and runs OnKIllEvent with that entry's value, and a missing reward tracker throws.
        OnPlayerDestoyTarget();

        if (_statTracker != null)
            _statTracker.AddStatisticValue("Kills", 1);

        if (_gameModeBase != null)
        {
            _gameModeBase.OnKIllObject();
        }

        CheckKillAchievements(weaponName);

        if (killReward != null)
        {
            List<CurrencyType> rewardCosts = killReward.GetRewardCosts();
            if (rewardCosts != null)
            {
                foreach (var cType in rewardCosts)
                {

                    if (_rewardTracker != null)
                    {
                        RewardItem killRewardItem = _rewardTracker.AddReward(killReward._rewardName, (int)killReward._level, true);
                        ObscuredInt rewardValue = killRewardItem.GetRewardValue(cType);

                        OnKIllEvent(rewardValue);


                    }
                    else
                        throw new System.NullReferenceException("no statistic reward to add reward");
                }
            }
        }

    }

    [RPC]
    public void AddKill(object[] args, string s, PhotonMessageInfo info)
    {
        // Runs on the killer's client; info.sender is the client that reported the kill from
        // DamageMe, and its rank property sets the payout.
        OnPlayerDestoyTarget();

        if (_statTracker != null)
            _statTracker.AddStatisticValue("Kills", 1);

        if (_gameModeBase != null)
        {
            _gameModeBase.OnKIllObject();
        }

        if (args != null)
        {
            String weaponName = args[0].ToString();
            CheckKillAchievements(weaponName);
        }

        int rankLevel = 1;

        if (info.sender.customProperties.ContainsKey(CustomProperties.PLAYER_RANK.ToString()))
        {
            // Money is rank (clamped 1..99) × _moneyFromKill, doubled for VIP; e.g. rank 5 and 10
            // per rank give 50, or 100 with VIP. Every third kill flushes the totals through
            // SaveReward.
            rankLevel = Mathf.Clamp((int)info.sender.customProperties[CustomProperties.PLAYER_RANK.ToString()], 1, 99);

            float moneyFromKill = 1f;
            if (BB_PlayerInfo.instance != null)
            {
                moneyFromKill = BB_PlayerInfo.instance._moneyFromKill;
            }

            int moneyFinal = (int)(rankLevel * moneyFromKill);

            if (BB_PlayerInfo.instance != null && BB_PlayerInfo.instance.GetVIPStatus())
                moneyFinal *= 2;

            FragIncrement += 1;
            MoneyIncrement += moneyFinal;

            if (FragIncrement > FragIncrementMax - 1)
            {
                SaveReward();
            }

        }

        // Without a rank property, rankLevel stays 1 and only this "Kill" reward is recorded.
        RewardItem killRewardItem = _rewardTracker.AddReward("Kill", rankLevel, true);
        ObscuredInt rewardValue = killRewardItem.GetRewardValue(CurrencyType.SOFT);

        OnKIllEvent(rewardValue);
    }

    void OnKIllEvent(int rewardValue)
    {
        // Adds one frag and the reward as points to the published score, then plays voice 3, logs
        // analytics and shows the HUD kill effect.
        Hashtable_AddValue(1, 0, rewardValue);

        if (_voiceComputer != null)
        {
            _voiceComputer.AddVoice(_voiceComputer.GetVoice(3));
        }

        if (AnalyticsBehaviour.Instance != null)
        {
            Dictionary<string, object> analyticData = new Dictionary<string, object>();
            analyticData.Add("UsedShip", _ship._shipDisplayName);
            analyticData.Add("EarnedMoney", ((int)rewardValue));
            AnalyticsBehaviour.Instance.AddEvent("Kill", analyticData);
        }

        if (AircraftHud != null)
        {
            if (AircraftHud._killEffect != null)
            {
                AircraftHud._killEffect.gameObject.SetActive(true);
                AircraftHud._killEffect.StartEffect(rewardValue.ToString());
            }
        }
    }

    void CheckKillAchievements(string weaponName)
    {
        // Finds the first loadout item whose name matches the weapon and, if it is a weapon,
        // counts the kill under its classification; the search stops at that first match either
        // way.
        if (BB_LodoutData.instance != null)
        {
            GameObject[] items = BB_LodoutData.instance.Items;

            foreach (var item in items)
            {
                BB_Item itemCmp = item.GetComponent<BB_Item>();
                if(itemCmp == null)
                {
                    continue;
                }

                if (itemCmp.GetItemName() != weaponName)
                    continue;

                VehWeapon weaponCmp = itemCmp.GetComponent<VehWeapon>();
                if (weaponCmp != null)
                {
                    string targetStatisticName = string.Empty;

                    switch (weaponCmp.Classification)
                    {
                        case WeaponClassification.PRIMARY:
                            targetStatisticName = "WeaponPrimaryKills";
                            break;
                        case WeaponClassification.SECONDARY:
                            targetStatisticName = "WeaponSecondaryKills";
                            break;
                        case WeaponClassification.SHIPSPECIALWEAPON:
                            targetStatisticName = "WeaponShipSpecialKills";
                            break;
                        default:
                            break;
                    }

                    if(!string.IsNullOrEmpty(targetStatisticName))
                    {
                        if (_statTracker != null)
                            _statTracker.AddStatisticValue(targetStatisticName, 1);

                        return;
                    }
                    else
                    {
                        return;
                    }
                }
                else
                    return;
            }
        }
    }

    public void NetworkDamageHim(GameObject damageObject, float dmg, string weaponName)
    {
        // Reports damage from this vehicle to every client, passing the damage, the damaged
        // object's view id, this vehicle's view id and the weapon name; the damaged object needs a
        // PhotonView.
        if (damageObject != null)
        {
            object[] args = { dmg, damageObject.GetPhotonView().viewID, gameObject.GetPhotonView().viewID, weaponName };
            this.gameObject.GetPhotonView().RPC("DamageMe", PhotonTargets.All, args, string.Empty);
        }
        else
            Debug.Log("NetworkDamageHim: null");
    }

    [RPC]
    public void DamageMe(object[] args, string s, PhotonMessageInfo info)
    {
        // If the damaged view is not found here, the damage is applied to this vehicle's own
        // FireableObjects with no source.
        PhotonView photonObjectFind = PhotonView.Find(Convert.ToInt32(args[1]));
        if (photonObjectFind == null)
        {
            _fireable.AddDamage(null, Convert.ToInt32(args[0]));
            return;
        }

        GameObject me = photonObjectFind.gameObject;

        VehShip meVehModule = me.GetComponent<VehShip>();
        if (meVehModule == null)
            return;

        if (meVehModule.Pilot == null)
            return;

        // Every client receives this, but only the one where the damaged vehicle is the local
        // player or not a network replica applies the damage, so a hit counts once.
        if (meVehModule._isGlobalPlayer || !meVehModule.Pilot.IsNetPlayer)
        {

            GameObject HimObj = me;
            FireableObjects HimFireableObject = HimObj.GetComponent<FireableObjects>();
            // Convert.ToInt32 rounds the float damage to the nearest integer, e.g. 250.6 becomes
            // 251.
            bool killed = HimFireableObject.AddDamage(HimObj, Convert.ToInt32(args[0]));

            if (killed)
            {
                PhotonView killerView = PhotonView.Find(Convert.ToInt32(args[2]));
                GameObject him = killerView != null ? killerView.gameObject : null;
                // A kill by another vehicle pays AddKill to the shooter once per life
                // (RewardWasSended is reset at respawn), sets the kill camera and logs the kill; a
                // kill with attacker equal to victim, as in a collision, logs the local player for
                // both.
                if (HimObj != him)
                {                 
                    String weaponName = args[3].ToString();

                    if (HimFireableObject.RewardWasSended == false)
                    {
                        object[] newargs = { weaponName };
                        info.photonView.RPC("AddKill", info.sender, newargs, string.Empty);
                        HimFireableObject.RewardWasSended = true;
                    }

                    if (him != null)
                    {
                        Debug.Log("Your Killer: " + him);
                        HimObj.GetComponent<VehShip>().SetKiller(him.GetPhotonView(), him.GetComponent<VehShip>());
                        KillMessage(info.sender.ID, PhotonNetwork.player.ID, weaponName);
                    }
                }
                else
                    KillMessage(PhotonNetwork.player.ID, PhotonNetwork.player.ID, string.Empty);
            }
        }
    }

    public void OnWeaponLaunch(VehicelTargetibles target)
    {
        // The local player tells other clients which target it launched on, or -1 when the target
        // has no PhotonView, which the receivers ignore.
        if (!_isGlobalPlayer)
            return;

        if (target == null || target.Target == null)
            return;

        int photonObjectViewId = -1;

        PhotonView photonObjectView = target.Target.gameObject.GetPhotonView();

        if (photonObjectView)
        {
            photonObjectViewId = photonObjectView.viewID;
        }

        object[] args = { photonObjectViewId };
        photonView.RPC("OnWeaponLaunchMP", PhotonTargets.Others, args, string.Empty);
    }

    [RPC]
    public void OnWeaponLaunchMP(object[] args, string s, PhotonMessageInfo info)
    {
        int targetViewId = (int)args[0];

        if (targetViewId == -1)
            return;

        PhotonView targetView = PhotonView.Find(targetViewId);
        GameObject target = targetView != null ? targetView.gameObject : null;

        if (target != null)
        {
            Debug.Log("Launched on: " + target.name);

            // Replicas force-launch their current secondary at the same target with zero lock
            // delay, so the missile appears on every client.
            VehWeapon sWeapon = GetCurrentSecondaryWeapon();

            if (sWeapon == null)
                return;

            GameMode gm = GameMode.instance;

            VehicelTargetibles targetHomming = new VehicelTargetibles(this, gm.FindTargetByGameObject(target), 0);

            sWeapon.Weapon_ForceLauch(targetHomming);
        }
        else
            Debug.LogError("Target int photon!");
    }

    [RPC]
    public void Vehicle_UseAbility_MP(string text, PhotonMessageInfo info)
    {
        // Spawns the ability as a child of the vehicle and restarts the ability timer; AI vehicles
        // call this directly with null info.
        if (_theAbility == null)
            return;

        GameObject ability = Instantiate(_theAbility, transform.position, transform.rotation) as GameObject;
        ability.transform.parent = transform;

        ability.GetComponent<BB_Ability_Base>()._abVehicle = this;
        _theAbilityDelay = 0f;
    }

    void Vehicle_UseAbility()
    {
        if (!IsAIPlayer())
        {
            this.photonView.RPC("Vehicle_UseAbility_MP", PhotonTargets.All, new object[] { string.Empty });
        }
        else
        {
            Vehicle_UseAbility_MP(string.Empty, null);
        }
    }

    void Vehicle_UseShipAbility()
    {
        if (!IsAIPlayer())
        {
            this.photonView.RPC("Vehicle_UseShipAbility_MP", PhotonTargets.All, new object[] { string.Empty });
        }
        else
        {
            Vehicle_UseShipAbility_MP(string.Empty, null);
        }
    }

    public int GetShipAbilityCnt()
    {
        return _shipAbilityUseCnt;
    }

    [RPC]
    public void Vehicle_UseShipAbility_MP(string text, PhotonMessageInfo info)
    {
        if (_ship != null)
        {
            GameObject ability = _ship.GetShipAbility();

            if (ability == null)
            {
                return;
            }

            GameObject objAbility = Instantiate(ability, transform.position, transform.rotation) as GameObject;
            objAbility.transform.parent = transform;

            BB_Ability_Base abilityCmp = objAbility.GetComponent<BB_Ability_Base>();
            abilityCmp._abVehicle = this;
            abilityCmp._sendFireAbilityEvents = true;
        }

            // The ship ability timer restarts even when no ship or ability exists.
            _shipAbilityDelay = 0f;
    }

    public void OnSpecialAbilityFire()
    {
        _ship.OnSpecialWeaponFired(1);
    }

    public float Vehicle_AbilityGetProcent()
    {
        return _theAbilityDelayProcent;
    }

    public float Vehicle_ConsumablesGetProcent()
    {
        return _theConsumablesDelayProcent;
    }

    [RPC]
    public void Vehicle_UseConsumable_MP(int[] args, string s, PhotonMessageInfo info)
    {
        // args[0] is the 1-based consumable slot; the spawned consumable's _abTimer becomes the
        // new consumable cooldown.
        GameObject cons = Instantiate(BB_LodoutData.instance.Consumables[args[0] - 1], transform.position, transform.rotation) as GameObject;
        cons.transform.parent = transform;

        cons.GetComponent<BB_Consumable_Base>()._abVehicle = this;
        _theConsumablesDelay = 0f;
        _theConsumablesDelayMax = cons.GetComponent<BB_Consumable_Base>()._abTimer;
    }

    void Vehicle_UseConsumable(int num)
    {
        int[] args = { num };
        this.photonView.RPC("Vehicle_UseConsumable_MP", PhotonTargets.All, new object[] { args, string.Empty });
    }

    [RPC]
    void Vehicle_AeroRoll_MP(int state, PhotonMessageInfo info)
    {
        if (state == 0)
            return;

        // A request is ignored while any Aero animation plays; 1 plays RollLeft, -1 RollRight,
        // both marking the hit state, and 2 plays BackSide.
        if (!Aero.animation.isPlaying)
        {
            if (state == 1)
            {
                Aero.animation.Play("RollLeft");
                _aero_Roll = true;
                Vehicle_SetCantHit();
            }
            else
                if (state == -1)
                {
                    Aero.animation.Play("RollRight");
                    _aero_Roll = true;
                    Vehicle_SetCantHit();
                }

            else
                    if (state == 2)
                    {
                        Aero.animation.Play("BackSide");
                        _aero_BackSide = true;

                        if (_isGlobalPlayer)
                        {
                            // The camera swing value falls with speed: 100 minus current speed in
                            // units per second, e.g. 100 − 60 = 40.
                            CameraControl.instance.ChangeBackToFrontal(100 - _forwardSpeed * _ship.prop_forwardMax - _forsageSpeed * _ship.prop_forsageMax);
                            _ship.UsePushPoint();
                        }
                    }

            if (_isGlobalPlayer && StreakCmp != null)
            {
                StreakCmp.ChangeStage(1, true);
                Vehicle_Sound_OverPower();
                CameraControl.instance.Shake(10, 0);

                Aero.transform.localScale = new Vector3(1f, 1f, 1f);
            }
        }
    }

    void Vehicle_AeroRoll(int state)
    {
        // The timestamp is taken before sending, which drives the 2-second roll cooldown in
        // Vehicle_Control.
        lastAeroRoll = Time.time;

        if (!IsAIPlayer())
        {
            this.photonView.RPC("Vehicle_AeroRoll_MP", PhotonTargets.All, new object[] { state });
        }
        else
        {
            Vehicle_AeroRoll_MP(state, null);
        }
    }

    /* Respawn */
    public void Respawn()
    {
        // Networked vehicles respawn on every client through Respawn_MP; AI vehicles run it
        // locally.
        if (!IsAIPlayer())
        {
            photonView.RPC("Respawn_MP", PhotonTargets.All);
        }
        else
        {
            Respawn_MP();
        }
    }

    [RPC]
    public void Respawn_MP()
    {
        if (!_RespawnMode)
            return;

        // Every client shows the vehicle, clears death and damage visuals and resets the reward
        // flag; only the local player restores health, HUD, camera, reloads, clears the map-leave
        // state and moves to a spawn point.
        RenderStatus(true);
        Vehicle_Death = false;

        if (_ship != null)
        {
            _ship.UseDistructionModel_SetDamage(0f, false);
        }

        FireableObjects fireableCmp = gameObject.GetComponent<FireableObjects>();

        if (fireableCmp != null)
        {
            fireableCmp.RewardWasSended = false;
        }

        if (_isGlobalPlayer)
        {
            FreeKiller();
            if (fireableCmp != null)
            {
                fireableCmp.SetMaxHealth();
                fireableCmp.RewardWasSended = false;
            }

            if (_ship != null)
            {
                _ship.OnVehicleRespawn();
            }

            Vehicle_StreakFxEnable(true);

            if (Hud.instance != null)
                Hud.instance.SetEnableDraw(true, true, false);

            _vehicleCriticalStatus = false;

            if (cameraControl != null)
            {
                CameraControl.instance.SetEnableTranslate(true);
                bool shaking = true;

                if (BB_Settings.instance != null)
                {
                    shaking = BB_Settings.instance.GetShakeControlState();
                }

                CameraControl.instance.SetEnableShake(shaking);

                if (CameraBright.instance != null)
                {
                    CameraBright.instance.BB_SetBright(1f, 0f, 150f, false);
                    CameraBright.instance.BB_SetDamageMin(0);
                }
            }

            //Reload Ability
            Vehicle_ReloadAbility();
            //Reload Ship Ability
            Vehicle_ReloadShipAbility();
            //Reload Consumables
            Vehicle_ReloadConsumable();

            //Reload ammo
            Vehicle_ReloadAllAmmo();

            FreeLeaveProcess();



            Transform spawnPoint = GameMode.instance.GetRepawnPoint();
            transform.position = spawnPoint.position;
            _orient = spawnPoint.rotation.eulerAngles;
        }

        // The collider is turned back on for every instance, ending the disabled state set in
        // Awake or at death.
        this.gameObject.collider.enabled = true;
    }

    void Death()
    {
        // Networked vehicles die on every client through Death_MP; AI vehicles run it locally.
        if (!IsAIPlayer())
        {
            this.photonView.RPC("Death_MP", PhotonTargets.All, new object[] { string.Empty });
        }
        else
        {
            Death_MP(string.Empty, null);
        }
    }

    [RPC]
    public void Death_MP(string text, PhotonMessageInfo info)
    {
        Vehicle_TargetControl_DeleteMeFromTargets();

        // The death-status check makes a repeated death call do nothing beyond clearing targets.
        if (!Vehicle_GetDeathStatus())
        {

            _ship.UseDistructionModel_SetDamage(0, false);

            Vehicle_Death = true;

            RenderStatus(false);
            Vehicle_DeathEffect();

            //chunkParts
            if (_ship.Chunk != null)
            {
                GameObject chunkPartObj = Instantiate(_ship.Chunk, transform.position, transform.rotation) as GameObject;
                Chunk chunk = chunkPartObj.GetComponent<Chunk>();
                // The wreck is pushed with random sideways and upward force plus forward force
                // growing with the ship's top speeds.
                chunk.Push(new Vector3(UnityEngine.Random.Range(-3000, 3000), UnityEngine.Random.Range(0, 3000), 500f * _ship.prop_forwardMax + 300f * _ship.prop_forsageMax),
                    new Vector3(UnityEngine.Random.Range(-3000, 3000), UnityEngine.Random.Range(-3000, 3000), 2500));
            }
            //chunkParts

            if (Pilot != null)
            {
                Pilot.OnDeath();
            }

            // The local player leaves any landing, drops its collider and fire, switches the HUD
            // to the killed view, starts the respawn timer and records the death in score,
            // statistics and analytics.
            if (_isGlobalPlayer)
            {
                if (GetLandingProcess() || GetLandingComplete() || GetLandingUppinge())
                {
                    SetLandingProcess(null, false);
                }

                this.gameObject.collider.enabled = false;

                Vehicle_FlushWeapons();
     
                Vehicle_StreakFxEnable(true);

                if (Hud.instance != null)
                    Hud.instance.SetEnableDraw(false, true, true);

                if(Hud.instance!= null)
                    Hud.instance.SetKilledBy(this.name, string.Empty, string.Empty);

                if (cameraControl != null)
                {
                    cameraControl.SetEnableShake(false);
                    cameraControl.Shake(0f, 0f);
                    cameraControl.SetTurnZ(0, 50);
                }

                _vehicle_Death_timer = Vehicle_RespawnTimer;

                Hashtable_AddValue(0, 1, 0);

                if (_statTracker != null)
                    _statTracker.AddStatisticValue("Deaths", 1);

                if (AnalyticsBehaviour.Instance != null)
                {
                    Dictionary<string, object> analyticData = new Dictionary<string, object>();
                    analyticData.Add("UsedShip", _ship._shipDisplayName);
                    AnalyticsBehaviour.Instance.AddEvent("Death", analyticData);
                }

            }
            else
            {
                // Non-local vehicles whose pilot is not a network player are destroyed outright.
                if (Pilot == null)
                    return;

                if (!Pilot.IsNetPlayer)
                {
                    Destroy(gameObject);
                }
            }
        }
    }



    void Vehicle_DeathEffect()
    {
        if (EffectDeath != null)
            GameObject.Instantiate(EffectDeath, transform.position, transform.rotation);
    }

    void Vehicle_UpdateDeath()
    {
        // When the timer runs out, deathmatch modes respawn and mission or survival modes end the
        // game for this player; other round types wait.
        if (Vehicle_Death)
        {
            if (_vehicle_Death_timer > 0)
            {
                _vehicle_Death_timer -= Time.deltaTime;
            }
            else
            {
                switch (Utilities.GetRounType())
                {
                    case RoundType.BB_DEATHMATCH:
                        Respawn();
                        break;
                    case RoundType.BB_TEAMDEATHMATCH:
                        Respawn();
                        break;
                    case RoundType.BB_MISSION:
                        PlayerFailedMissionOrSurvival();
                        break;
                    case RoundType.BB_SURVIVAL:
                        PlayerFailedMissionOrSurvival();
                        break;
                    default:
                        break;
                }
            }
        }
    }

    void PlayerFailedMissionOrSurvival()
    {
        Debug.LogError("Player is failed");
        // Leaves the battle; a scene without LeaveBattleBehaviour throws.
        if (FindObjectOfType<LeaveBattleBehaviour>() != null)
        {
            FindObjectOfType<LeaveBattleBehaviour>().LeaveGame();
        }
        else
            throw new System.NullReferenceException("No leave behaviour!");
    }

    /* Map Leaving Management */

    void OnTriggerEnter(Collider me)
    {

        // Only the local player outside any landing state reacts; entering MapTrigger ends the
        // leave countdown, and any other trigger triggers a collision when collision search is on.
        if (!_isGlobalPlayer)
            return;

        if (GetLanding()) return;

        if (me.name == "MapTrigger")
        {
            CheckTrigger(me.name, false);
        }
        else
        {
            if (!_vehicleSearchCollider)
                return;

            ShipCollide();
        }
    }

    void ShipCollide()
    {
        // Same surface alignment and self-damage as the raycast overload, but the ray has no
        // length limit and the damage is multiplied by kamikadzeDmg (1).
        Ray ship_ray = new Ray(transform.position, transform.forward);
        RaycastHit ship_hit = new RaycastHit();

        if (!Physics.Raycast(ship_ray, out ship_hit))
            return;

        _orient.x = (Quaternion.FromToRotation(Vector3.up, ship_hit.normal).eulerAngles.x) - 90;
        _orient.y = (Quaternion.FromToRotation(Vector3.up, ship_hit.normal).eulerAngles.y);
        _orient.z = (Quaternion.FromToRotation(Vector3.up, ship_hit.normal).eulerAngles.z);

        float kamikadzeDmg = 1f;

        if (kamikadzeDmg > 0)
        {
            NetworkDamageHim(gameObject, _fireable.GetHealthMax() * ((_forwardSpeed / 2f) + (_forsageSpeed / 2f)) / 2f * kamikadzeDmg, "KAMIKADZE STRIKE");
        }

        if (EffectImpact == null)
            return;

        GameObject effectImpact = Instantiate(EffectImpact, transform.position, transform.rotation) as GameObject;

        if (effectImpact != null)
        {
            effectImpact.transform.parent = gameObject.transform;
        }
    }

    void OnTriggerExit(Collider me)
    {
        // Leaving MapTrigger starts the countdown; other triggers are ignored by CheckTrigger.
        if (GetLanding()) return;

        CheckTrigger(me.name, true);
    }

    void CheckTrigger(string name, bool leave)
    {
        if (name == "MapTrigger")
            ChangeLeaveProcess(leave);
    }

    void ChangeLeaveProcess(bool state)
    {
        // Each change resets the countdown to LeaveMapTimer and shows or hides the HUD
        // self-destruct warning.
        mapLeaveProcess = state;

        if (Hud.instance != null)
            Hud.instance.ActivateAutodistruct(mapLeaveProcess);

        ReloadLeaveTimer();
    }

    void Vehicle_UpdateLeaveProcess()
    {
        // Counts down while outside the map; at zero the vehicle dies and the leave state is
        // cleared; the HUD value is rounded, e.g. 3.6 shows 4.
        if (mapLeaveProcess && !Vehicle_GetDeathStatus())
        {
            _leaveMapTimer -= Time.deltaTime;

            if (_leaveMapTimer <= 0f)
            {
                Death();
                FreeLeaveProcess();
            }

            if (Hud.instance != null)
                Hud.instance.SetAutodistructTime(Convert.ToInt16(_leaveMapTimer));
        }
    }

    void ReloadLeaveTimer()
    {
        _leaveMapTimer = LeaveMapTimer;
    }

    void FreeLeaveProcess()
    {
        ReloadLeaveTimer();
        ChangeLeaveProcess(false);
    }

    /* Weapon and Ship Update */
    public void Vehicle_UpdateUpgrade()
    {
        // Upgrades are skipped without BB_PlayerInfo; otherwise the purchased level for the item's
        // DB index is applied.
        if (BB_PlayerInfo.instance == null)
        {
            Debug.Log("Upgrades is skipped");
            return;
        }

        _ship.UseUpgradeLevel(BB_PlayerInfo.instance.FindBuyedItem(_ship.GetComponent<BB_Item>().GetDBidx()));
    }

    public void Vehicle_UpdateGunUpgrade()
    {
        if (BB_PlayerInfo.instance == null)
        {
            Debug.Log("Upgrades is skipped");
            return;
        }

        _primaryWeapons[0].UseUpgradeLevelGun(BB_PlayerInfo.instance.FindBuyedItem(this._primaryWeapons[0].GetComponent<BB_Item>().GetDBidx()));
    }

    public void Vehicle_UpdateMissilesUpgrade()
    {
        if (BB_PlayerInfo.instance == null)
        {
            Debug.Log("Upgrades is skipped");
            return;
        }

        _secondaryWeapons[0].UseUpgradeLevelMissiles(BB_PlayerInfo.instance.FindBuyedItem(this._secondaryWeapons[0].GetComponent<BB_Item>().GetDBidx()));
    }

    /* Multiplayer */

    [RPC]
    public void Vehicle_SetShip_MP(string Weapons, PhotonMessageInfo info)
    {
        // Only the first ship RPC creates a ship; it is resolved by name through the customizer,
        // parented like in Vehicle_ChangeShip and rotated 90 degrees on X.
        if (_ship == null)
        {
            GameObject newShip = Instantiate(BB_Customizer.instance.GetItemFromClass(Weapons), transform.position, transform.rotation) as GameObject;
            if (Aero != null)
            {
                newShip.transform.parent = Aero.transform;
            }
            else
            {
                newShip.transform.parent = transform;
            }

            _ship = newShip.GetComponent<Ship>();
            _ship.SetVehicle(this);

            if (_isGlobalPlayer)
            {
                Vehicle_UpdateUpgrade();
            }

            ShipMesh = newShip.gameObject;

            if (_ship.AnimationRoot != null)
            {
                _animationRoot = _ship.AnimationRoot.transform;
            }

            if (_ship.GetComponent<EffectStreak>() != null)
            {
                StreakCmp = _ship.GetComponent<EffectStreak>();
                if (!_isGlobalPlayer || isHangar)
                {
                    StreakCmp.DestroyLens();
                    _ship.DisablePushPoint();
                }
                else
                {
                    _ship.DisableTrails();
                }
            }

            if (_fireable != null)
            {
                _fireable.SetHealth(_ship.prop_hpMax);
                _fireable.SetRegenSpeed(_ship.prop_hpRegen);
            }

            _ship.transform.localRotation = Quaternion.Euler(90f, 0f, 0f);
        }
    }

    [RPC]
    public void Vehicle_WeaponSetPrimary_MP(string Weapons, PhotonMessageInfo info)
    {
        // Fills slot 0 only when empty, so repeated setup RPCs do not add weapons.
        if (_primaryWeapons[0] == null)
        {
            GameObject newWeapon = Instantiate(BB_Customizer.instance.GetItemFromClass(Weapons), transform.position, transform.rotation) as GameObject;
            newWeapon.GetComponent<VehWeapon>().Vehicle = this;

            if (Aero != null)
            {
                newWeapon.transform.parent = Aero.transform;
            }
            else
            {
                newWeapon.transform.parent = transform;
            }

            newWeapon.transform.localRotation = Quaternion.Euler(90f, 0, 0);
            _primaryWeapons[0] = newWeapon.GetComponent<VehWeapon>();

            if (_isGlobalPlayer)
            {
                Vehicle_UpdateGunUpgrade();
            }
        }
    }

    [RPC]
    public void Vehicle_WeaponSetSecondary_MP(string Weapons, PhotonMessageInfo info)
    {
        // Same pattern as the primary handler for secondary slot 0.
        if (_secondaryWeapons[0] == null)
        {
            GameObject newWeapon = Instantiate(BB_Customizer.instance.GetItemFromClass(Weapons), transform.position, transform.rotation) as GameObject;
            newWeapon.GetComponent<VehWeapon>().Vehicle = this;

            if (Aero != null)
            {
                newWeapon.transform.parent = Aero.transform;
            }
            else
            {
                newWeapon.transform.parent = transform;
            }

            newWeapon.transform.localRotation = Quaternion.Euler(90f, 0f, 0);
            _secondaryWeapons[0] = newWeapon.GetComponent<VehWeapon>();

            if (_isGlobalPlayer)
            {
                Vehicle_UpdateMissilesUpgrade();
            }
        }
    }

    [RPC]
    public void Vehicle_ChangeMaterial_MP(string camouflage, PhotonMessageInfo info)
    {
        // The camouflage item is looked up by id; an unknown id leaves the ship as it is.
        GameObject objectMaterial = BB_LodoutData.instance.GetItemById(camouflage);

        if (objectMaterial == null)
        {
            return;
        }

        ShipCamo camuflageCmp = _ship.GetComponent<ShipCamo>();

        if (camuflageCmp != null)
        {
            camuflageCmp.Camouflage = objectMaterial.GetComponent<ItemShipCamouflage>().Camouflage;
        }
    }

    void ChangeInChilderen(Transform root, Material m)
    {
        // Recurses depth-first and sets the material on every mesh except objects named "Glass" or
        // tagged "SkipMaterial".
        foreach (Transform tr in root)
        {
            ChangeInChilderen(tr, m);

            if (tr.name == "Glass" || tr.tag == "SkipMaterial")
            {
            }
            else if (tr.GetComponent<MeshRenderer>() != null)
            {
                tr.GetComponent<MeshRenderer>().material = m;
            }
        }
    }

    /* Ability */
    [RPC]
    public void Vehicle_ChangeAbility_MP(string ability, PhotonMessageInfo info)
    {
        // Also sets the use count and timer from the ability and makes it ready at once.
        _theAbility = BB_Customizer.instance.GetItemFromClass(ability);
        if (_theAbility != null)
        {
            _abilityUseCnt = _theAbility.GetComponent<BB_Ability_Base>().GetAbilityUseMax();
            _theAbilityDelayMax = _theAbility.GetComponent<BB_Ability_Base>()._abTimer;
            Vehicle_ReloadAbility();
        }
    }

    public int GetAbilityCnt()
    {
        return _abilityUseCnt;
    }


    [RPC]
    public void InitialtemsMpSendEvent_MP(string temp, PhotonMessageInfo info)
    {
        // Only the instance owned by the local player answers; it uses the loadout when
        // BB_LodoutData exists and the customizer's current picks otherwise.
        if (!_isGlobalPlayer)
            return;

        if (BB_LodoutData.instance == null)
        {
           
            Vehicle_SetPlayerItems(BB_Customizer.instance.Ship.gameObject, BB_Customizer.instance.PrimaryWeapon.gameObject
                , BB_Customizer.instance.SecondaryWeapon.gameObject, BB_Customizer.instance.ShipMaterial.gameObject
                , BB_Customizer.instance.Ability.gameObject);
        }
        else if (BB_Customizer.instance != null)
        {           
            Vehicle_SetPlayerItems(BB_LodoutData.instance.GetShip(), BB_LodoutData.instance.GetPrimaryWeapon()
            , BB_LodoutData.instance.GetSecondaryWeapon(), BB_LodoutData.instance.GetMaterial(), BB_LodoutData.instance.GetAbility());
        }
    }

    public void InitialtemsMpSendEvent()
    {
        // In battle the setup request goes out as an RPC; in the hangar it runs locally.
        if (!isHangar)
        {
            if (photonView != null)
            {
                this.photonView.RPC("InitialtemsMpSendEvent_MP", PhotonTargets.All, string.Empty);
            }
        }
        else
        {
            InitialtemsMpSendEvent_MP(string.Empty, null);
        }
    }

    public void Vehicle_SetPlayerItems(GameObject Ship, GameObject Weapons, GameObject Missiles, GameObject Material, GameObject Ability)
    {
        // Items are sent by name and resolved on each client by BB_Customizer; the ship goes first
        // so the other handlers find it, and camouflage is sent only when given.
        if (!isHangar)
        {
            this.photonView.RPC("Vehicle_SetShip_MP", PhotonTargets.All, Ship.name);
            this.photonView.RPC("Vehicle_WeaponSetPrimary_MP", PhotonTargets.All, Weapons.name);
            this.photonView.RPC("Vehicle_WeaponSetSecondary_MP", PhotonTargets.All, Missiles.name);

            if (Material != null)
            {
                this.photonView.RPC("Vehicle_ChangeMaterial_MP", PhotonTargets.All, Material.GetComponent<BB_Item>().GetDBidx());
            }

            this.photonView.RPC("Vehicle_ChangeAbility_MP", PhotonTargets.All, Ability.name);
        }
        else
        {
            Debug.Log("Vehicle_WeaponSetPrimary(): Not hangar");
            Vehicle_SetShip_MP(Ship.name, null);
            Vehicle_WeaponSetPrimary_MP(Weapons.name, null);
            Vehicle_WeaponSetSecondary_MP(Missiles.name, null);

            if (Material != null)
            {
                Vehicle_ChangeMaterial_MP(Material.GetComponent<BB_Item>().GetDBidx(), null);
            }

            Vehicle_ChangeAbility_MP(Ability.name, null);
        }

    }

    public GameObject GetKillDir()
    {
        return KillRoot;
    }

    void KillMessage(int name, int killer, string weapon)
    {
        // Sends the two player ids and the weapon name to every client's kill log.
        object[] args = { name, killer, weapon };
        this.photonView.RPC("KillMessage_MP", PhotonTargets.All, args, string.Empty);
    }

    KillLogUI _killLog;
    [RPC]
    public void KillMessage_MP(object[] args, string s, PhotonMessageInfo info)
    {
        if (_killLog != null)
            _killLog.LogKill(PhotonPlayer.Find((int)args[0]), PhotonPlayer.Find((int)args[1]), args[2].ToString());
    }

    public void HitHighlight(GameObject damagedObject, float damage)
    {
        if (Hud.instance != null)
        {
            Hud.instance.HitTarget();
        }

        if (AircraftHud != null)
            AircraftHud.OnHitTarget();
    }

    public void ToogleHud()
    {
        // The HUD toggle is ignored in the orbit view.
        if (!GetCameraOrientationMode() && Hud.instance != null)
        {
            Hud.instance.ToogleHudActive();
        }
    }

    public void OnDestroy()
    {
        // Unsaved kill rewards are flushed when the local player's battle vehicle is destroyed.
        if (_isGlobalPlayer && !isHangar)
        {
            SaveReward();
        }
    }

    //TRIGGER SESSION
    bool lastAltitudeStatus = false;
    /// <summary>
    /// Map-leave state: the countdown runs while mapLeaveProcess is set and restarts at
    /// LeaveMapTimer seconds.
    /// </summary>
    bool mapLeaveProcess = false;
    float _leaveMapTimer = 10f;
    public float LeaveMapTimer = 10f;

    //Lading System
    [HideInInspector]
    public Mothership LandingMothership;

    Vector3 lastRealPosition = Vector3.zero;
    public AudioClip DogfightEnterSnd;
    public AudioClip LandingCompleteSnd;

    [HideInInspector]
    public Transform LandingTargetAim;

    [HideInInspector]
    public Transform LandingTargetTranslate;

    /// <summary>
    /// landingProcess covers the approach, landingComplete being docked, landingUpping the take-off
    /// and landingBlock the 2 seconds after an abort when no mothership can be detected.
    /// </summary>
    bool landingProcess = false;
    bool landingBlock = false;
    bool landingComplete = false;
    bool landingUpping = false;

    /// <summary>
    /// Filled in Start with every tagged mothership; CheckMotherships tests each one.
    /// </summary>
    [HideInInspector]
    public List<Mothership> theMothership;
    /// <summary>
    /// Default Aero pitch during landing; UpdateLanding tilts it up to 20 degrees less as the
    /// vehicle nears its aim point.
    /// </summary>
    float LandingOrientDefaultX = 270f;
    Vector3 landingTargetTranslateRef = Vector3.zero;
    /// <summary>
    /// Landing thrust multiplier from 0 to 1: it winds down after docking and back up on take-off.
    /// </summary>
    float LandingEngine = 1f;

    [Range(0.1f, 1f)]
    public float LandingSmoothTranslateToFirts = 0.35f;

    [Range(0.1f, 1f)]
    public float LandingSmoothEngineDown = 0.3f;

    [Range(1f, 100f)]
    public float LandingSpeedOptimal = 30f;

    public void SetChatBlock(bool isTrue)
    {
        control_chatBlock = isTrue;
    }

    public void ToogleChassing()
    {
        if (_ship != null)
        {
            _ship.LandingGear(!_ship.GetLandingGearStatus());
        }
    }

    public void SetupWeaponFromPublicList()
    {
        // Uses the VehWeapon components on the assigned objects directly instead of instantiating
        // copies.
        _primaryWeapons = new VehWeapon[PrimaryWeapons.Length];
        for (int i = 0; i < PrimaryWeapons.Length; i++)
        {
            GameObject item = PrimaryWeapons[i];
            _primaryWeapons[i] = item.GetComponent<VehWeapon>();
        }

        _secondaryWeapons = new VehWeapon[SecondaryWeapons.Length];
        for (int i = 0; i < SecondaryWeapons.Length; i++)
        {
            GameObject item = SecondaryWeapons[i];
            _secondaryWeapons[i] = item.GetComponent<VehWeapon>();
        }
    }

    public VehWeapon[] GetPrimaryWeapons()
    {
        return _primaryWeapons;
    }

    public VehWeapon[] GetSecondaryWeapons()
    {
        return _secondaryWeapons;
    }

    public void OverridePrimaryWeaponFirePosition(List<Transform> newPosition)
    {
        _overridePrimaryWeaponFirePosition = newPosition;
    }

    public bool CanDrawHud()
    {
        return !Vehicle_GetDeathStatus();
    }

    public int GetVehicleSpeedInMetrics()
    {
        // Weights afterburner 0.7 and throttle 0.3; e.g. 0.5 and 1 with a metric max of 1000 give
        // 650.
        return (int)((_forsageSpeed * 0.7f + _forwardSpeed * 0.3f) * (_ship._shipMetricsSpeedMax));
    }

    public float GetVehcileHeight()
    {
        // World height corrected by the scene's height error; UpdateAltitude compares it with 60.
        float height = transform.position.y;

        if (_sceneBehaviour != null)
            height += _sceneBehaviour.GetSceneHeightError();

        return height;
    }

    public int GetSpeed()
    {
        // Docked vehicles report 0.
        return landingComplete ? 0 : (int)((_forwardSpeed * _ship.prop_forwardMax + _forsageSpeed * _ship.prop_forsageMax));
    }

    public float GetRealSpeed()
    {
        // The owner computes speed from its controls, counting afterburner only while held; others
        // estimate it from distance moved since the last call × 10, which treats calls as 0.1 s
        // apart.
        if (photonView == null || photonView.isMine)
        {

            if (_ship == null)
                return 0f;

            return _forwardSpeed * _ship.prop_forwardMax + (_controlMoveForsage == 1 ? _forsageSpeed * _ship.prop_forsageMax : 0);
        }
        else
        {
            float vel = Vector3.Distance(transform.position, lastRealPosition) * 10f;
            lastRealPosition = transform.position;
            return vel;
        }
    }

    void ResetLanding()
    {
        // Clears docking and take-off, restores full thrust, detaches from any mothership and
        // resets the Aero pitch.
        landingComplete = false;
        landingUpping = false;
        LandingEngine = 1f;
        transform.parent = null;

        Aero.transform.localRotation = Quaternion.Euler(LandingOrientDefaultX, 0, 0);
    }

    public void ReloadCamera()
    {
        if (cameraControl != null)
        {
            cameraControl.Shake(0, 0);
            cameraControl.SetTurnZ(0, 50);
        }
    }

    void OnLandingStart()
    {
        // Lowers the gear, stops tile control, runs the camera landing animation and mutes camera
        // move effects; OnLandingEnd reverses these except the animation.
        if (_ship.Chassing != null)
        {
            _ship.Chassing.Chassing = true;
        }

        if (_tileControl != null)
        {
            _tileControl.EnableTile = false;
        }

        if (_cameraAnimationControl != null)
        {
            _cameraAnimationControl.OnLandingStart();
        }

        if (cameraControl != null)
        {
            cameraControl.StateMoveEffects(false);
        }
    }

    void OnLandingEnd()
    {
        if (_ship.Chassing != null)
        {
            _ship.Chassing.Chassing = false;
        }

        if (_tileControl != null)
        {
            _tileControl.EnableTile = true;
        }

        if (cameraControl != null)
        {
            cameraControl.StateMoveEffects(true);
        }
    }

    public void SetLandingProcess(Mothership mother, bool status = true)
    {
        // Central landing switch: runs start or end callbacks, resets state, moves registration
        // from the old mothership to the new one, aims at the last landing waypoint while steering
        // toward the first, and sets FOV, sound, depth of field and the push point.
        Debug.Log("Call Landing: " + status);

        if (status)
        {
            OnLandingStart();
        }
        else
        {
            OnLandingEnd();
        }

        ReloadCamera();
        landingProcess = status;
        ResetLanding();

        if (LandingMothership != null)
        {
            LandingMothership.ClearMyLandedShip(this);
        }

        if (mother != null)
        {
            mother.SetLandingShip(status ? this : null);
        }

        LandingMothership = mother;

        // When status is true, mother must not be null, since its LandingWay is read.
        LandingTargetAim = landingProcess ? mother.LandingWay.Last() : null;
        LandingTargetTranslate = landingProcess ? mother.LandingWay.First() : null;

        cameraControl.FOvSet(landingProcess ? cameraControl.GetFOvDef() / 1.5f : cameraControl.GetFOvDef());

        cameraControl.Shake(10, 0);

        if (DogfightEnterSnd != null && landingProcess)
        {
            BB_AudioSys.instance.Play(DogfightEnterSnd, Camera.main.transform, 1f, 1f, true, false);
        }

        //VFX
        DepthOfField34 depthOfField = Camera.main.GetComponent<DepthOfField34>();
        if (depthOfField != null)
        {
            depthOfField.enabled = landingProcess;
            depthOfField.objectFocus = landingProcess ? mother.transform : null;
        }

        if (_ship != null)
        {
            _ship.UsePushPoint();
        }

        if (StreakCmp != null)
        {
            StreakCmp.UseOverheavy();
        }
    }

    public void UpdateLanding()
    {
        // Until docked the vehicle turns toward the aim point at 1.5 per second and the Aero pitch
        // eases from 250 toward 270; e.g. at 50 units the pitch is 270 − 20 × 0.5 = 260.
        if (LandingTargetAim != null)
        {
            if (!landingComplete)
            {
                Quaternion newrot = Quaternion.LookRotation(LandingTargetAim.position - transform.position); ;

                transform.rotation = Quaternion.Slerp(transform.rotation, newrot, Time.deltaTime * 1.5f);

                float disToTarget = Vector3.Distance(LandingTargetAim.position, transform.position);

                if (Aero != null)
                {
                    float clampToOnFrame = Mathf.Clamp(disToTarget, 0, 100f) / 100f;
                    Aero.transform.localRotation = Quaternion.Euler(LandingOrientDefaultX - 20f * clampToOnFrame, 0, 0);
                }



                // Within 1 unit the vehicle docks: it copies and parents to the mothership,
                // registers, plays the sound and refuels.
                if (disToTarget <= 1f)
                {
                    Debug.Log("Landed!");

                    landingComplete = true;

                    if (LandingMothership != null)
                    {
                        _orient = LandingMothership.transform.rotation.eulerAngles;
                        transform.rotation = LandingMothership.transform.rotation;
                        transform.parent = LandingMothership.transform;

                        LandingMothership.SetLandedShip(this);
                    }

                    if (LandingCompleteSnd != null)
                    {
                        BB_AudioSys.instance.Play(LandingCompleteSnd, Camera.main.transform, 0.5f, 1f, true, false);
                    }

                    OnLandingComplete();
                }
            }
            else // full complete land
            {

                // Space or a forward or afterburner input starts take-off once; OnLandingUp
                // schedules the release.
                if (Input.GetKeyDown(KeyCode.Space) || _controlMoveForsage == 1 || _controlMoveForward == 1)
                {
                    if (!GetLandingUppinge())
                    {
                        landingUpping = true;
                        OnLandingUp();
                    }
                }

                if (GetLandingUppinge())
                {
                    if (Aero != null)
                    {
                        float clampToOnFrame = Mathf.Clamp(Vector3.Distance(LandingTargetAim.position, transform.position), 0, 100f) / 100f;
                        Aero.transform.localRotation = Quaternion.Euler(LandingOrientDefaultX - 20f * clampToOnFrame, 0, 0);
                    }
                }
            }
        }

        // First the vehicle glides to the first waypoint with a 0.35 s smooth time; afterwards it
        // flies forward at least prop_forwardMax times LandingEngine, up to 99 units per second.
        if (LandingTargetTranslate != null)
        {
            transform.position = Vector3.SmoothDamp(transform.position, LandingTargetTranslate.position, ref landingTargetTranslateRef, LandingSmoothTranslateToFirts, 999f, Time.deltaTime);
        }
        else
        {
            if (landingComplete)
            {

                // Thrust changes by 0.3 per second, so from 1 it reaches 0 after about 3.3 s
                // docked and climbs back while taking off.
                LandingEngine = landingUpping ? Mathf.MoveTowards(LandingEngine, 1, LandingSmoothEngineDown * Time.deltaTime) : Mathf.MoveTowards(LandingEngine, 0, LandingSmoothEngineDown * Time.deltaTime);
            }

            if (LandingEngine > 0f)
            {
                float speedCopy = Mathf.Abs(_ship.prop_forwardMax * _forwardSpeed + _ship.prop_forwardMax * _forsageSpeed);
                transform.position += transform.forward * (Mathf.Clamp(speedCopy, _ship.prop_forwardMax, 99f) * LandingEngine) * Time.deltaTime;
            }
        }

        // C aborts an approach before docking and blocks re-detection for 2 seconds.
        if (GetLandingProcess() && !GetLandingComplete() && !GetLandingUppinge() && Input.GetKeyDown(KeyCode.C))
        {
            SetLandingProcess(LandingMothership, false);
            SetLandingTimeBlock();
        }

        if (LandingTargetTranslate != null)
        {
            float disToTarget = Vector3.Distance(LandingTargetTranslate.position, transform.position);

            // Within 15 units of the first waypoint the glide ends and forward flight toward the
            // aim point takes over.
            if (disToTarget < 15f)
            {
                Debug.Log("Attaching complete");
                LandingTargetTranslate = null;
            }
        }
    }

    void OnLandingUp()
    {
        cameraControl.FOvSet(cameraControl.GetFOvDef() / 1.5f);

        cameraControl.Shake(10, 0);

        if (DogfightEnterSnd != null && landingProcess)
        {
            BB_AudioSys.instance.Play(DogfightEnterSnd, Camera.main.transform, 1f, 1f, true, false);
        }

        DepthOfField34 depthOfField = Camera.main.GetComponent<DepthOfField34>();
        if (depthOfField != null)
        {
            depthOfField.enabled = false;
            depthOfField.objectFocus = null;
        }

        if (StreakCmp != null)
        {
            StreakCmp.UseOverheavy();
        }

        // Landing state is cleared 6 seconds after take-off begins.
        Invoke("ReleaseLanding", 6f);
        cameraControl.StateOrbitCamera(transform, false);

        if (cameraControl != null)
        {
            cameraControl.StateMoveEffects(true);
        }
    }

    void ReleaseLanding()
    {
        // The rotation is read before SetLandingProcess detaches the vehicle and becomes the new
        // _orient, so steering resumes from the current attitude.
        Quaternion current = transform.localRotation;
        SetLandingProcess(null, false);
        Vector3 rot = Quaternion.identity.eulerAngles;

        if (LandingMothership != null)
        {
            rot = LandingMothership.transform.rotation.eulerAngles;
        }
        else
        {
            Debug.LogError("Mother is null");
        }

        _orient = current.eulerAngles;

        OnLandingEnd();

        if (_radarSystem != null)
            _radarSystem.enabled = true;
    }

    void OnLandingComplete()
    {
        // Docking ends the camera animation, fully repairs, reloads ammo, ability and ship
        // ability, grants the "Landing" reward and turns the radar off.
        if (cameraControl != null)
        {
            if (_cameraAnimationControl != null)
            {
                _cameraAnimationControl.OnLandingEnd();
            }

            DepthOfField34 depthOfField = cameraControl.GetComponent<DepthOfField34>();
            if (depthOfField != null)
            {
                depthOfField.enabled = false;
                depthOfField.objectFocus = null;
            }

            cameraControl.AssignLook(transform);
            cameraControl.FOvSet(landingProcess ? cameraControl.GetFOvDef() * 1.4f : cameraControl.GetFOvDef());

        }

        if (_fireable != null)
        {
            _fireable.Repair((int)_fireable.GetHealthMax());
        }

        Vehicle_ReloadAllAmmo();
        Vehicle_ReloadAbility();
        Vehicle_ReloadShipAbility();
        cameraControl.Shake(10, 0);


        if (_rewardTracker != null)
            _rewardTracker.AddReward("Landing", 1, true);

        if (cameraControl != null)
        {
            cameraControl.StateMoveEffects(false);
        }

        if (_radarSystem != null)
            _radarSystem.enabled = false;
    }

    /// <summary>
    /// One-shot landing request, as an alternative to the C key; cleared at the end of every
    /// CheckMotherships pass.
    /// </summary>
    [HideInInspector]
    public bool _landingPresed = false;
    [HideInInspector]
    public bool _landingDetected = false;

    void CheckMotherships()
    {
        if (!theMothership.Any())
            return;

        foreach (Mothership checker in theMothership)
        {
            // A mothership is in range within 100 units of its first landing waypoint while not
            // landing, not blocked and with no roll pending; _landingDetected ends holding the
            // last mothership's result.
            float dist = Vector3.Distance(checker.LandingWay.First().transform.position, transform.position);

            _landingDetected = dist < 100f && !GetLandingProcess() && !landingBlock && _controlRollStates == 0;

            checker.SetLandingDetected(_landingDetected ? this : null);

            if (!_landingDetected)
                continue;

            if (Input.GetKeyDown(KeyCode.C) || _landingPresed)
            {
                SetLandingProcess(checker, true);
            }
        }

        if (_landingPresed)
        {
            _landingPresed = false;
        }
    }

    public void FastLandingToMothership(Mothership mothership, Transform point, bool enableOrbitCamera = true)
    {
        // Goes straight to the docked state at the given point, placing the gear without changing
        // the rotation, and parents to the mothership.
        LandingMothership = mothership;
        LandingTargetAim = LandingMothership.LandingWay.Last();
        landingProcess = true;
        landingComplete = true;
        UpdateChassingStateFast(true, LandingTargetAim.position, false);
        transform.position = point.position;
        transform.rotation = point.rotation;
        transform.parent = mothership.transform;

        if (enableOrbitCamera)
        {
            cameraControl.StateOrbitCamera(transform, true);
        }

        if (cameraControl != null)
        {
            cameraControl.StateMoveEffects(false);
        }

        if (_radarSystem != null)
            _radarSystem.enabled = false;

    }

    public float GetLandingSpeedOptimal()
    {
        return LandingSpeedOptimal;
    }

    public bool GetLandingComplete()
    {
        return landingComplete;
    }

    public bool GetLandingUppinge()
    {
        return landingUpping;
    }

    public bool GetLanding()
    {
        return GetLandingProcess() || GetLandingUppinge() || GetLandingComplete();
    }

    public void SetLandingTimeBlock(bool useTime = true)
    {
        // With useTime, UnlockLandingBlock clears the block after 2 seconds.
        landingBlock = true;
        if (useTime)
        {
            Invoke("UnlockLandingBlock", 2);
        }
    }

    public void UnlockLandingBlock()
    {
        landingBlock = false;
    }

    public bool GetLandinBlock()
    {
        return landingBlock;
    }

    public bool GetLandingProcess()
    {
        return landingProcess;
    }

    public bool IsFiring()
    {
        // Primary fire counts only while slot 1 is not overheated.
        return _controlFirePrimary && !Vehicle_GetPrimaryOverheatState(1);
    }

    bool _isObserver = false;

    public bool IsObserver
    {
        get
        {
            // In a room outside the main menu, a remote vehicle reads the owner's "observer"
            // property on each get; setting the property starts the observer change.
            if (PhotonNetwork.room != null && !Utilities.IsMainMenu())
            {
                bool oldStatus = _isObserver;
                if (photonView != null && !photonView.isMine && photonView.owner != null && photonView.owner.customProperties.ContainsKey("observer"))
                {
                    oldStatus = (bool)photonView.owner.customProperties["observer"];

                    _isObserver = oldStatus;
                }
            }
            return _isObserver;
        }
        set
        {
            _isObserver = value;
            OnObserveChanged();
        }
    }

    void OnObserveChanged()
    {
        // The local player can only observe when ObserverBehaviour exists and can start the kill
        // camera; otherwise a message appears and the flag reverts without sending the RPC.
        if (_isGlobalPlayer)
        {
            ObserverBehaviour observComp = FindObjectOfType<ObserverBehaviour>();
            if (observComp == null || !observComp.CanStartKillCam())
            {
                var messageBox = FindObjectOfType<MainMenuUiMessageBox>();
                if (messageBox != null)
                    messageBox.ShowMessageBox(I2.Loc.ScriptLocalization.Get("WARNING", false, 0), "Cant start observer, playes list is empty", MainMenuUiMessageBoxType.Message, null, null, true);

                _isObserver = false;
                return;
            }
        }

        gameObject.GetPhotonView().RPC("ChangeObserver", PhotonTargets.All);
    }

    [RPC]
    void ChangeObserver()
    {
        ObserverBehaviour observComp = FindObjectOfType<ObserverBehaviour>();

        Vehicle_TargetControl_DeleteMeFromTargets();
        // All clients hide or show the vehicle and drop it from targeting; the local player also
        // leaves landing, drops collider, fire, effects, HUD and camera, starts or stops observing
        // and publishes "observer".
        RenderStatus(!IsObserver);

        if (_isGlobalPlayer)
        {
            if (GetLandingProcess() || GetLandingComplete() || GetLandingUppinge())
            {
                SetLandingProcess(null, !IsObserver);
            }

            this.gameObject.collider.enabled = !IsObserver;

            Vehicle_FlushWeapons();
   
            Vehicle_StreakFxEnable(!IsObserver);

            if (Hud.instance != null)
                Hud.instance.SetEnableDraw(!IsObserver, !IsObserver, false);

            if (CameraControl.instance != null)
                CameraControl.instance.gameObject.SetActive(!IsObserver);

            if (observComp != null)
            {
                if (IsObserver)
                    observComp.NextPlayerObserver();
                else
                    observComp.StopObserve();
            }

            HudSystem.IsObserver = IsObserver;

            if (!networkHash.ContainsKey("observer"))
                networkHash.Add("observer", IsObserver);
            else
                networkHash["observer"] = IsObserver;

            PhotonNetwork.player.SetCustomProperties(networkHash);
        }
    }

    public void BlockFire()
    {
        BlockingFire(true);
    }

    public void UnBlockFire()
    {
        BlockingFire(false);
    }

    public bool IsBlockedFire()
    {
         // Reads the room's "block" property, so one call to BlockingFire stops firing and special
         // charging for every client.
         if(PhotonNetwork.room != null)
         {
             Hashtable ht = PhotonNetwork.room.customProperties;

             if(ht.ContainsKey("block"))
             {
                 bool block = (bool)ht["block"];
                 return block;
             }
         }

         return false;
    }

    public void BlockingFire(bool block = true)
    {
         // Needs an active room, since the room's properties are read and written directly.
         Hashtable ht = PhotonNetwork.room.customProperties;

         if(ht.ContainsKey("block"))
             ht["block"] = block;
         else ht.Add("block",block);

         PhotonNetwork.room.SetCustomProperties(ht);
    }
}
