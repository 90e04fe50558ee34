using UnityEngine;

/// <summary>
/// Observer (spectator) mode of the local player: watching the other players through the
/// observer camera.
/// </summary>
public class ObserverBehaviour : MonoBehaviour
{
    private ObserverKillCameraBehaviour _killCamera;

    void Start()
    {
        _killCamera = FindObjectOfType<ObserverKillCameraBehaviour>();
    }

    public bool CanStartKillCam()
    {
        return _killCamera != null && _killCamera.GetObservablePlayers().Count > 0;
    }

    public void NextPlayerObserver()
    {
        _killCamera.NextPlayerTarget();
    }

    public void StopObserve()
    {
        _killCamera._currentPlayerTarger = null;
    }
}
