using UnityEngine;

/// <summary>
/// Landing gear ("chassis") of a ship model. Chassing true = gear out. The gear parts show while
/// the gear is out; a normal change takes _gearTime seconds, SetStateFast is instant.
/// </summary>
public class ShipChassing : MonoBehaviour
{
    public Vector3 AircraftLandingGearHeight;
    public Vector3 AircraftLandingGearOrientation;
    public GameObject[] _gearParts = new GameObject[0];
    public float _gearTime = 1f;

    public bool Chassing;

    private float _gearPosition;

    public void SetStateFast(bool state)
    {
        Chassing = state;
        _gearPosition = state ? 1f : 0f;
        ShowGear();
    }

    void Update()
    {
        float target = Chassing ? 1f : 0f;
        if (_gearPosition == target)
            return;

        _gearPosition = Mathf.MoveTowards(_gearPosition, target, Time.deltaTime / _gearTime);
        ShowGear();
    }

    void ShowGear()
    {
        foreach (GameObject go in _gearParts)
        {
            go.SetActive(_gearPosition > 0f);
        }
    }
}
