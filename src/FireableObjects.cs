using UnityEngine;

/// <summary>
/// Health of a damageable object. Sends "Damage", "Death" and "OnRegen" to its GameObject.
/// </summary>
public class FireableObjects : MonoBehaviour
{
    public float _health = 100f;
    public float _healthMax = 100f;

    // Health restored per second by Regeneration.
    public float _regenSpeed = 0f;

    [HideInInspector]
    public bool RewardWasSended = false;

    // True while the vehicle evades (roll), see Vehicle_SetCantHit.
    private bool _canHit = false;

    /// <summary>
    /// Lowers the health. A dead object takes no more damage. Returns true when this damage killed it.
    /// </summary>
    public bool AddDamage(GameObject damaged, float damage)
    {
        if (_health <= 0f)
            return false;

        _health -= damage;

        SendMessage("Damage", SendMessageOptions.DontRequireReceiver);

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

        _health = Mathf.Min(_health + _regenSpeed * Time.deltaTime, _healthMax);

        SendMessage("OnRegen", SendMessageOptions.DontRequireReceiver);
    }

    public void Repair(int amount)
    {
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

    /// <summary>
    /// Health fraction 0..1, or 0..100 when inPercent is set.
    /// </summary>
    public float GetHealthProc(bool inPercent)
    {
        float proc = _healthMax > 0f ? _health / _healthMax : 0f;
        return inPercent ? proc * 100f : proc;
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
