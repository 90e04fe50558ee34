/*
 * Tracks health between zero and a maximum. AddDamage lowers it, and Regeneration or Repair raise
 * it. Each change sends a message to the object's receivers.
 */
using UnityEngine;

/// <summary>
/// Health of a damageable object. Sends "Damage", "Death" and "OnRegen" to its GameObject.
/// </summary>
public class FireableObjects : MonoBehaviour
{
    public float _health = 100f;
    public float _healthMax = 100f;

    // Health restored per second by Regeneration.
    public float _regenSpeed;

    [HideInInspector]
    public bool RewardWasSended;

    // True while the vehicle evades (roll), see Vehicle_SetCantHit.
    private bool _canHit;

    public bool AddDamage(GameObject damaged, float damage)
    {
        // A dead object takes no more damage, so "Death" is sent once.
        if (_health <= 0f)
            return false;

        _health -= damage;

        SendMessage("Damage", SendMessageOptions.DontRequireReceiver);

        // True only for the killing hit. With 30 health and 50 damage, health is clamped to 0,
        // "Death" is sent and true is returned.
        if (_health <= 0f)
        {
            _health = 0f;
            SendMessage("Death", SendMessageOptions.DontRequireReceiver);
            return true;
        }

        return false;
    }

    // Receiver of SendMessage("AddDamage", float) from bullets.
    public void AddDamage(float damage)
    {
        AddDamage(null, damage);
    }

    public void Regeneration()
    {
        if (_health <= 0f || _health >= _healthMax || _regenSpeed <= 0f)
            return;

        // For example, speed 5 at 0.02 s adds 0.1, capped at the maximum.
        _health = Mathf.Min(_health + _regenSpeed * Time.deltaTime, _healthMax);

        SendMessage("OnRegen", SendMessageOptions.DontRequireReceiver);
    }

    public void Repair(int amount)
    {
        // It caps at the maximum and skips the death check that Regeneration has.
        _health = Mathf.Min(_health + amount, _healthMax);

        SendMessage("OnRegen", SendMessageOptions.DontRequireReceiver);
    }

    public void SetHealth(float hp)
    {
        _healthMax = hp;
        _health = hp;
    }

    public void SetMaxHealth()
    {
        _health = _healthMax;
    }

    public void SetRegenSpeed(float speed)
    {
        _regenSpeed = speed;
    }

    public float GetHealthMax()
    {
        return _healthMax;
    }

    // Health fraction 0..1.
    public float GetHealthProc(bool b)
    {
        return _health / _healthMax;
    }

    public void SetCanHit(bool value)
    {
        _canHit = value;
    }

    public bool GetCanHit()
    {
        return _canHit;
    }
}
