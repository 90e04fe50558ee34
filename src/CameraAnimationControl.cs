using UnityEngine;

/// <summary>
/// Landing camera animation: on landing the vehicle's camera animation root plays its "Landing"
/// state until the ship is down.
/// </summary>
public class CameraAnimationControl : MonoBehaviour
{
    private Animator _root;

    public void Initialization(CameraControl cam, VehShip vehicle, Animator root)
    {
        _root = root;
    }

    public void OnLandingStart()
    {
        SetLanding(true);
    }

    public void OnLandingEnd()
    {
        SetLanding(false);
    }

    void SetLanding(bool state)
    {
        if (_root != null)
            _root.SetBool("Landing", state);
    }
}
