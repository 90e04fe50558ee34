/*
 * Moves, turns and zooms the main camera one step each time CameraTranslate is called. Each step
 * removes the last shake offset and moves toward the orbit point or the follow target. It then
 * eases roll and turn speed, turns toward the look target, and adds a new random shake. Last it
 * damps the shake and field-of-view kick and writes the field of view. The setters only change
 * fields that the next step reads.
 */
using UnityEngine;

/// <summary>
/// The main camera's driver. The vehicle calls CameraTranslate every frame: the camera moves
/// toward its view point (TranslateTargetObject), looks at FrontalVeiwObject, rolls with the
/// bank (SetTurnZ), shakes and sets the field of view (base FOvSet + speed FOvAddSet + kicks
/// from FOvAdd). While landed it can orbit the vehicle instead.
/// </summary>
public class CameraControl : MonoBehaviour
{
    public static CameraControl instance;

    public GameObject ObjectPrefab;
    public VehShip Vehicle;
    public Transform TranslateTargetObject;
    public Transform FrontalVeiwObject;

    [Header("Follow")]
    public float CameraTranslateSmoothess = 10f;
    public float RotationSmooth = 10f;

    [Header("Field of view")]
    public float FOvDef = 60f;
    public float FOvSmooth = 5f;
    public float FOvAddDamping = 5f;

    [Header("Shake")]
    public float ShakeScale = 0.05f;
    public float ShakeDamping = 5f;

    [Header("Orbit")]
    public float OrbitDistance = 20f;
    public float OrbitHeight = 5f;
    public float OrbitSpeed = 10f;

    private Camera _camera;

    private bool _enableTranslate = true;
    private bool _enableShake = true;
    private bool _moveEffects = true;

    private float _translateSmooth;
    private float _translateSmoothAdd = 1f;
    private float _rotationSmooth;
    private float _transX;

    private float _turnZ;
    private float _turnZTarget;
    private float _turnZSpeed = 50f;

    private float _shake;
    private float _shakeRotation;
    private Vector3 _shakeOffset;

    private float _fov;
    private float _fovTarget;
    private float _fovAdd;
    private float _fovAddSet;

    private Transform _orbitTarget;
    private float _orbitAngle;

    void Awake()
    {
        instance = this;
        _camera = GetComponent<Camera>();
        // Runtime copies let AssignToObject and ChangeBackToFrontal change speeds while the
        // inspector values stay as the resting targets.
        _translateSmooth = CameraTranslateSmoothess;
        _rotationSmooth = RotationSmooth;
        _fov = FOvDef;
        _fovTarget = FOvDef;
    }

    public void AssignToObject(Transform t, bool repos, float smooth)
    {
        TranslateTargetObject = t;
        // This replaces the follow speed until the next call. SetTransSmAdd then multiplies it.
        _translateSmooth = smooth;

        if (repos)
        {
            transform.position = t.position;
            transform.rotation = t.rotation;
        }
    }

    public void AssignLook(Transform t)
    {
        FrontalVeiwObject = t;
    }

    /// <summary>
    /// Kill camera: follow the killer's kill point (a) and look at the killer (b).
    /// </summary>
    public void ChangeCustom(Transform a, Transform b)
    {
        TranslateTargetObject = a;
        FrontalVeiwObject = b;
        // Takes one step at once, so the new targets apply from this frame.
        CameraTranslate();
    }

    /// <summary>
    /// Turning back after a flip: the camera's rotation follows at speed f, then eases back to
    /// RotationSmooth.
    /// </summary>
    public void ChangeBackToFrontal(float f)
    {
        _rotationSmooth = f;
    }

    public void CameraTranslate()
    {
        float dt = Time.deltaTime;

        // Takes off the offset added last step, so random jolts never pile up into the follow
        // position.
        transform.position -= _shakeOffset;
        _shakeOffset = Vector3.zero;

        Transform look = FrontalVeiwObject;

        if (_orbitTarget != null)
        {
            _orbitAngle += OrbitSpeed * dt;
            // With angle 0, height 5 and distance 20, the point is 5 up and 20 back along world
            // -Z. At OrbitSpeed 10 a full circle takes 36 s.
            Vector3 orbitPos = _orbitTarget.position + Quaternion.Euler(0f, _orbitAngle, 0f) * new Vector3(0f, OrbitHeight, -OrbitDistance);
            // The factor is clamped to 1, so a long frame lands on the point instead of
            // overshooting. For example, 10 × 0.02 s moves 20% of the gap.
            transform.position = Vector3.Lerp(transform.position, orbitPos, Mathf.Clamp01(_translateSmooth * dt));
            look = _orbitTarget;
        }
        else if (_enableTranslate && TranslateTargetObject != null)
        {
            Vector3 target = TranslateTargetObject.position;
            if (_moveEffects)
                target += TranslateTargetObject.right * _transX;

            transform.position = Vector3.Lerp(transform.position, target, Mathf.Clamp01(_translateSmooth * _translateSmoothAdd * dt));
        }

        _turnZ = Mathf.MoveTowards(_turnZ, _turnZTarget, _turnZSpeed * dt);
        // This eases a speed set by ChangeBackToFrontal back toward RotationSmooth. For example,
        // from 2 up to 10 at 10 per second takes 0.8 s.
        _rotationSmooth = Mathf.MoveTowards(_rotationSmooth, RotationSmooth, RotationSmooth * dt);

        Quaternion rotation = transform.rotation;
        // LookRotation needs a non-zero direction. When the look point sits on the camera, it uses
        // the follow target's rotation instead.
        if (look != null && look.position != transform.position)
            rotation = Quaternion.LookRotation(look.position - transform.position, Vector3.up);
        else if (TranslateTargetObject != null)
            rotation = TranslateTargetObject.rotation;

        // The roll is applied about the camera's own forward axis, after the look direction.
        rotation = rotation * Quaternion.Euler(0f, 0f, _turnZ);
        transform.rotation = Quaternion.Slerp(transform.rotation, rotation, Mathf.Clamp01(_rotationSmooth * dt));

        if (_enableShake && (_shake > 0f || _shakeRotation > 0f))
        {
            float s = _shake * ShakeScale;
            // With _shake 10 and ShakeScale 0.05, each axis jumps up to ±0.5 units.
            _shakeOffset = new Vector3(Random.Range(-s, s), Random.Range(-s, s), Random.Range(-s, s));
            transform.position += _shakeOffset;

            float r = _shakeRotation * ShakeScale;
            transform.rotation = transform.rotation * Quaternion.Euler(Random.Range(-r, r), Random.Range(-r, r), Random.Range(-r, r));
        }

        _shake = Mathf.Lerp(_shake, 0f, Mathf.Clamp01(ShakeDamping * dt));
        _shakeRotation = Mathf.Lerp(_shakeRotation, 0f, Mathf.Clamp01(ShakeDamping * dt));

        _fov = Mathf.Lerp(_fov, _fovTarget, Mathf.Clamp01(FOvSmooth * dt));
        _fovAdd = Mathf.Lerp(_fovAdd, 0f, Mathf.Clamp01(FOvAddDamping * dt));
        // For example, 60 + a kick of 5 + a speed add of 10 gives 75. The kick decays toward 0.
        _camera.fieldOfView = _fov + _fovAdd + (_moveEffects ? _fovAddSet : 0f);
    }

    public float GetCameraTranslateSmoothess()
    {
        return CameraTranslateSmoothess;
    }

    public void SetEnableTranslate(bool state)
    {
        _enableTranslate = state;
    }

    public void SetEnableShake(bool state)
    {
        _enableShake = state;
    }

    /// <summary>
    /// a moves the camera, b turns it; each call replaces the last and it dies away.
    /// </summary>
    public void Shake(float a, float b)
    {
        _shake = a;
        _shakeRotation = b;
    }

    public void SetTransSmAdd(float f)
    {
        _translateSmoothAdd = f;
    }

    public void SetTransX(float x)
    {
        _transX = x;
    }

    public void SetTurnZ(float z, float smooth)
    {
        _turnZTarget = z;
        _turnZSpeed = smooth;
    }

    public float GetFOvDef()
    {
        return FOvDef;
    }

    public void FOvSet(float f)
    {
        _fovTarget = f;
    }

    public void FOvAdd(float f)
    {
        // Kicks add up: two calls of 5 give 10 before the decay.
        _fovAdd += f;
    }

    public void FOvAddSet(float f)
    {
        _fovAddSet = f;
    }

    /// <summary>
    /// Speed effects (side offset, afterburner field of view) are off while landing or landed.
    /// </summary>
    public void StateMoveEffects(bool state)
    {
        _moveEffects = state;
    }

    public void StateOrbitCamera(Transform t, bool state)
    {
        // Starting at the target's yaw places the first orbit point behind the vehicle's facing.
        _orbitTarget = state ? t : null;
        if (state)
            _orbitAngle = t.eulerAngles.y;
    }
}
