using UnityEngine;

/// <summary>
/// Hangar camera. It glides to the look point of the current mode: 0 plane, 1 secondary weapons,
/// 2 primary weapon, 3 ability and color. In customize-rotate mode the mouse turns the vehicle.
/// </summary>
public class BB_LodoutCamera : MonoBehaviour
{
    public static BB_LodoutCamera instance;

    public Transform[] _lookPoints;

    public Transform _vehicle;

    public float _moveSpeed = 3f;

    public float _rotateSpeed = 5f;

    private int _lookMode;

    private bool _customizeRotate;

    void Awake()
    {
        instance = this;
    }

    public void SetCameraLookMode(int mode)
    {
        _lookMode = mode;
    }

    public void SetCustomizeRotateMode(bool state)
    {
        _customizeRotate = state;
    }

    void LateUpdate()
    {
        if (_lookPoints != null && _lookMode < _lookPoints.Length)
        {
            Transform point = _lookPoints[_lookMode];
            float t = Mathf.Clamp01(_moveSpeed * Time.deltaTime);
            transform.position = Vector3.Lerp(transform.position, point.position, t);
            transform.rotation = Quaternion.Slerp(transform.rotation, point.rotation, t);
        }

        if (_customizeRotate && _vehicle != null)
        {
            _vehicle.Rotate(0f, -Input.GetAxis("Mouse X") * _rotateSpeed, 0f);
        }
    }
}
