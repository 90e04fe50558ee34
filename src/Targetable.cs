/*
 * Marks an object as a lockable target for everyone but the local player. Enabling and disabling
 * register and unregister it in GameMode's target list, Start also creates its floating HUD
 * marker, and for player objects a coroutine colours allies and labels the marker once the local
 * player is known. Update then hides the marker whenever CanDrawTarget refuses, and switches the
 * component off once its ship becomes an observer, which removes it from the targets.
 * IsTargetInFovOf gives a camera view-cone test.
 */
using UnityEngine;
using System.Collections;

public class Targetable : MonoBehaviour
{
    [Header("Targetible type")]
    public TargetibleType _targetibleType = TargetibleType.Vehicle;

    public bl_HudInfo _hudInfo;
    private Player _player; // chache
    private Player _globalPlayer; // chache
    private bool _isGlobalPlayer;
    private VehShip _vehicle;
    /// <summary>
    /// Set by the coroutine when this player shares the local player's team; nothing here clears
    /// it.
    /// </summary>
    [HideInInspector]
    public bool _isAllyForLocalPlayer;

    [Header("Great target")]
    public bool _markInHudSystem = true;

    [Header("Shows only for global player")]
    public bool _onlyShowForGlobalPlayer = true;

    /// <summary>
    /// Copied into the marker's m_MaxSize when the marker is created.
    /// </summary>
    [Header("Setup hud info")]
    public float _minimumSize = 40f;

    #region Targetable IsFitsInCamera
    public bool IsFitsInCamera
    {
        get; private set;
    }
    public Bounds CurrentBounds
    {
        get; private set;
    }
    public Rect BoundsProjectionToMainScreen
    {
        get; private set;
    }
    #endregion Targetable IsFitsInCamera

    /// <summary>
    /// OnEnable runs before Start, so the global-player flag is read here, before the first
    /// AddToTargets, and the local player's object is not registered.
    /// </summary>
    void Awake()
    {
        _player = GetComponent<Player>();
        _isGlobalPlayer = _player != null && _player.IsGlobalPlayer;
    }

    void Start ()
    {
        _player = GetComponent<Player>();
        _vehicle = GetComponent<VehShip>();

        #region Check player
        if (_player != null)
        {
            // Refreshed so a flag set after Awake is honoured; the local player's own object gets
            // no marker, registration or team lookup.
            _isGlobalPlayer = _player.IsGlobalPlayer;
            // if player is me
            if (_isGlobalPlayer)
            {
                return;
            }
        }
        #endregion Check player

        // OnEnable has already called this on first activation, so GameMode.AddTarget receives
        // this object twice at startup.
        AddToTargets();

        if (_markInHudSystem)
        {
            if (bl_HudManager.instance != null)
            {
                bl_HudManager.instance.CreateHud(_hudInfo);
            }
            // The size is written even when no HUD manager exists to create the marker.
            _hudInfo.m_MaxSize = _minimumSize;
        }

        #region Search local player
        if (_player != null)
        {
            // Only objects with a Player component get ally colouring and a name label; others
            // keep _globalPlayer null.
            StartCoroutine(SearchPlayer());
        }
        #endregion Search local player
    }

    #region Update ally for popup
    /// <summary>
    /// Waits until GameMode has a local player, then colours allies and builds the "owner(model)"
    /// label. With no GameMode instance, it ends without either.
    /// </summary>
    IEnumerator SearchPlayer()
    {
        GameMode gmode = GameMode.instance;
        if (gmode != null)
        {
            while (gmode.GlobalPlayer == null) yield return null;
        }
        else
        {
            yield break;
        }
        _globalPlayer = gmode.GlobalPlayer;

        int playerTeam = _globalPlayer._Team;
        if (_player != null)
        {
            int myTeam = _player._Team;
            // Allies get a plain marker with no distance, no dynamic scaling and no off-screen
            // arrow.
            if (playerTeam == myTeam)
            {
                _hudInfo.m_Color = new Color(0f, 255f, 0f);
                _hudInfo.ShowDistance = false;
                _hudInfo.ShowDynamically = false;
                _hudInfo.Arrow.ShowArrow = false;
                _isAllyForLocalPlayer = true;
            }

            string modelName = string.Empty;
            if (_vehicle != null)
            {
                // The ship model can be attached after this component starts, so wait frame by
                // frame for it.
                while (_vehicle._ship == null)
                {
                    yield return new WaitForEndOfFrame();
                }

                BB_Item vehType = _vehicle._ship.GetComponent<BB_Item>();
                if (vehType != null)
                {
                    modelName = vehType._displayName;
                }
            }

            string name = modelName;
            PhotonView photon = _player.GetComponent<PhotonView>();
            // Without an owner name the label is just the model name; owner P1 flying model M
            // gives P1(M), and a ship with no BB_Item gives P1().
            if (photon != null && photon.owner != null && !string.IsNullOrEmpty(photon.owner.name))
            {
                name = photon.owner.name + "(" + modelName + ")";
            }

            _hudInfo.m_Text = name;
        }
    }
    #endregion Update ally for popup

    void OnEnable()
    {
        AddToTargets();
    }

    bool CanDrawTarget()
    {
        bool canDraw = true;

        // Only player objects get a _globalPlayer, so only they defer to the local ship's
        // CanDrawHud; any other object starts from true.
        if (_onlyShowForGlobalPlayer && _globalPlayer != null)
        {
            canDraw = _globalPlayer.Vehicle.CanDrawHud();
        }

        if (_vehicle != null)
        {
            // A dead or observing ship is hidden whatever the local ship answered.
            if (_vehicle.Vehicle_GetDeathStatus())
            {
                canDraw = false;
            }

            // to fix view target after observer
            if (_vehicle.IsObserver)
            {
                canDraw = false;
            }
        }

        return canDraw;
    }

    public VehShip GetVehicle()
    {
        return _vehicle;
    }

    public Player GetGlobalPlayer()
    {
        return _globalPlayer;
    }

    void Update()
    {
        // Other target types keep whatever Hide value they already have.
        if (_targetibleType == TargetibleType.Vehicle)
            _hudInfo.Hide = !CanDrawTarget();

        if (_vehicle != null && _vehicle.IsObserver)
        {
            // Disabling fires OnDisable, which removes this object from GameMode's targets, and
            // Update stops running.
            enabled = false;
        }
    }

    void OnDisable()
    {
        RemoveFromTargets();
    }

    void OnDestroy()
    {
        RemoveFromTargets();
    }

    public void AddToTargets()
    {
        // The local player and non-vehicle types are never registered or removed, and nothing
        // happens without a GameMode.
        if (_isGlobalPlayer)
        {
            return;
        }

        if (_targetibleType != TargetibleType.Vehicle)
        {
            return;
        }

        GameMode gmode = GameMode.instance;
        if (gmode != null)
            gmode.AddTarget(this);
    }

    public void RemoveFromTargets()
    {
        if (_isGlobalPlayer)
        {
            return;
        }

        if (_targetibleType != TargetibleType.Vehicle)
        {
            return;
        }

        GameMode gmode = GameMode.instance;
        if (gmode != null)
            gmode.RemoveTarget(this);
    }

    public bool IsTargetInFovOf(Camera camera)
    {
        if (camera == null)
        {
            return false;
        }

        var camTransform = camera.transform;

        var cameraForward = camTransform.forward;
        var directionFromCameraToTarget = transform.position - camTransform.position;

        var cameraFieldOfView = CalculateHorizontalFov(camera);

        // Passes when the direction to the target is within half the horizontal FOV of the
        // camera's forward axis; being a cone, the same angle limit applies vertically.
        return Vector3.Angle(cameraForward, directionFromCameraToTarget) < cameraFieldOfView / 2;
    }

    private float CalculateHorizontalFov(Camera camera)
    {
        var fieldOfViewRadians = camera.fieldOfView * Mathf.Deg2Rad;

        // Turns vertical FOV into horizontal: 60 degrees at aspect 16:9 gives 2 * atan(tan(30) *
        // 1.778), about 91.5, so targets within about 45.7 degrees pass.
        var horizontalFieldOfViewRadians = 2 * Mathf.Atan(Mathf.Tan(fieldOfViewRadians / 2) * camera.aspect);

        return horizontalFieldOfViewRadians * Mathf.Rad2Deg;
    }

    public bool RaycastObstaclesBetweenCamera()
    {
        return false;
    }
}
