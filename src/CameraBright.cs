using UnityEngine;

/// <summary>
/// Screen brightness and damage tint of the main camera. A hit flashes the tint (BB_SetDamage),
/// which fades back to the lasting tint of lost health (BB_SetDamageMin).
/// </summary>
public class CameraBright : MonoBehaviour
{
    public static CameraBright instance;

    [HideInInspector]
    public float Bright = 1f;
    [HideInInspector]
    public float Damage;
    [HideInInspector]
    public float DamageMin;

    public float FadeSpeed = 150f;

    private float _brightTarget = 1f;

    void Awake()
    {
        instance = this;
    }

    /// <summary>
    /// (1, 0, 150, false) resets: full brightness, no tint. fadeSpeed is in hundredths per
    /// second; with fade the brightness eases to the new value instead of jumping.
    /// </summary>
    public void BB_SetBright(float bright, float damage, float fadeSpeed, bool fade)
    {
        _brightTarget = bright;
        if (!fade)
            Bright = bright;

        Damage = damage;
        FadeSpeed = fadeSpeed;
    }

    public void BB_SetDamage(float d)
    {
        Damage = Mathf.Max(Damage, d);
    }

    public void BB_SetDamageMin(float d)
    {
        DamageMin = d;
        Damage = Mathf.Max(Damage, d);
    }

    void Update()
    {
        float step = FadeSpeed * 0.01f * Time.deltaTime;
        Bright = Mathf.MoveTowards(Bright, _brightTarget, step);
        Damage = Mathf.MoveTowards(Damage, DamageMin, step);
    }
}
