/*
 * Chooses which other player's vehicle the observer camera watches and, in LateUpdate, places the
 * camera behind and above that vehicle, looking at it. The list of candidates is rebuilt from
 * GameMode targets on every call, so it follows players who join or leave.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The observer's camera: follows the watched player's vehicle.
/// </summary>
public class ObserverKillCameraBehaviour : MonoBehaviour
{
    [HideInInspector]
    public VehShip _currentPlayerTarger;

    public float _distance = 30f;
    public float _height = 8f;

    public List<VehShip> GetObservablePlayers()
    {
        List<VehShip> vehicles = new List<VehShip>();

        foreach (Targetable target in GameMode.instance.Targets)
        {
            VehShip vehicle = target.GetVehicle();
            // Leaves out the local player's own craft and other observers.
            if (vehicle != null && !vehicle._isGlobalPlayer && !vehicle.IsObserver)
                vehicles.Add(vehicle);
        }

        return vehicles;
    }

    public void NextPlayerTarget()
    {
        StepPlayerTarget(1);
    }

    public void PrevPlayerTarget()
    {
        StepPlayerTarget(-1);
    }

    // Moves the watched player along the list by step, wrapping round; with none watched yet, to
    // the first.
    void StepPlayerTarget(int step)
    {
        List<VehShip> vehicles = GetObservablePlayers();

        if (vehicles.Count == 0)
        {
            _currentPlayerTarger = null;
            return;
        }

        int index = vehicles.IndexOf(_currentPlayerTarger);
        // Example: with three vehicles and the target at index 0, a step of -1 gives -1, and (-1 +
        // 3) % 3 = 2 wraps to the last one. A missing target starts again at index 0.
        index = index < 0 ? 0 : index + step;
        _currentPlayerTarger = vehicles[(index + vehicles.Count) % vehicles.Count];
    }

    void LateUpdate()
    {
        if (_currentPlayerTarger == null)
            return;

        Transform target = _currentPlayerTarger.transform;
        // The camera sits _distance back along the target's forward axis and _height up its up
        // axis, so the offset turns with the vehicle.
        transform.position = target.position - target.forward * _distance + target.up * _height;
        transform.LookAt(target);
    }
}
