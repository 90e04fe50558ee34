using UnityEngine;

/// <summary>
/// Base of the round-type behaviours; counts what the local player did in the round.
/// </summary>
public class GameModeBase : MonoBehaviour
{
    [HideInInspector]
    public int _killedObjects;

    [HideInInspector]
    public int _destroyedTargets;

    [HideInInspector]
    public int _launchedMissiles;

    public void OnKIllObject()
    {
        _killedObjects++;
    }

    public void OnPlayerDestroyTarget()
    {
        _destroyedTargets++;
    }

    public void OnPlayerLaunchMissile()
    {
        _launchedMissiles++;
    }
}
