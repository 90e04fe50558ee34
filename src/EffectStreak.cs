using UnityEngine;

/// <summary>
/// Engine streak and afterburner effects of a ship model.
/// </summary>
public class EffectStreak : MonoBehaviour
{
    [HideInInspector]
    public float _force;

    public GameObject[] _stages = new GameObject[0];
    public GameObject[] _streaks = new GameObject[0];
    public Transform[] _engines = new Transform[0];
    public Transform[] _flames = new Transform[0];
    public float _flameLengthMin = 1f;
    public float _flameLengthMax = 3f;
    public GameObject _overheavyEffect;

    private int _stage = -1;
    private float _flameLength = 1f;

    /// <summary>
    /// Shows the flame of the given afterburner stage; smooth lets the flame length follow the
    /// forces gradually, otherwise it jumps.
    /// </summary>
    public void ChangeStage(int stage, bool smooth)
    {
        if (!smooth)
            _flameLength = Mathf.Lerp(_flameLengthMin, _flameLengthMax, stage);

        if (stage == _stage)
            return;

        _stage = stage;
        for (int i = 0; i < _stages.Length; i++)
        {
            _stages[i].SetActive(i == stage);
        }
    }

    public void SetEngineRoll(float x, float y)
    {
        foreach (Transform t in _engines)
        {
            t.localRotation = Quaternion.Euler(x, y, 0f);
        }
    }

    public void SetForces(float f)
    {
        _flameLength = Mathf.Lerp(_flameLength, Mathf.Lerp(_flameLengthMin, _flameLengthMax, f), Mathf.Clamp01(Time.deltaTime * 10f));

        foreach (Transform t in _flames)
        {
            t.localScale = new Vector3(1f, 1f, _flameLength);
        }
    }

    public void SetSereakActive(bool state)
    {
        foreach (GameObject go in _streaks)
        {
            go.SetActive(state);
        }
    }

    public void UseOverheavy()
    {
        if (_overheavyEffect == null)
            return;

        GameObject fx = Instantiate(_overheavyEffect, transform.position, transform.rotation) as GameObject;
        fx.transform.parent = transform;
    }

    /// <summary>
    /// Lens flares are only for the local pilot's view.
    /// </summary>
    public void DestroyLens()
    {
        foreach (LensFlare flare in GetComponentsInChildren<LensFlare>(true))
        {
            Destroy(flare);
        }
    }
}
