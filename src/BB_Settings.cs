using UnityEngine;

/// <summary>
/// Player options read in battle.
/// </summary>
public class BB_Settings : MonoBehaviour
{
    public static BB_Settings instance;

    // Effects (impact scorch, muzzle, case and overheat effects).
    public bool _fxState = true;

    // Gun bullets aimed at the target on launch.
    public bool _gunControlState = true;

    public bool _shakeControlState = true;

    void Awake()
    {
        instance = this;
    }

    public bool GetFxState()
    {
        return _fxState;
    }

    public bool GetGunControlState()
    {
        return _gunControlState;
    }

    public bool GetShakeControlState()
    {
        return _shakeControlState;
    }
}
