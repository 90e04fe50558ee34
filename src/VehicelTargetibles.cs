using UnityEngine;

/// <summary>
/// One lock-on target of a vehicle. Its owner calls Update every frame; after the lock delay the
/// target is locked and the owner's OnTargetLock is called once.
/// </summary>
public class VehicelTargetibles
{
    public Targetable Target;

    public float _distanceDot;
    public float _distanceToTarget;

    private VehShip _owner;
    private float _lockDelay;
    private float _lockTimer;

    public bool Locked { get; private set; }

    public VehicelTargetibles(VehShip owner, Targetable target, float delay)
    {
        _owner = owner;
        Target = target;
        _lockDelay = delay;
    }

    public void Update()
    {
        if (Locked)
            return;

        _lockTimer += Time.deltaTime;

        if (_lockTimer >= _lockDelay)
        {
            Locked = true;
            _owner.OnTargetLock();
        }
    }

    public bool GetLockedStatus()
    {
        return Locked;
    }
}
