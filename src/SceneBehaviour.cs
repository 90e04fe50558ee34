using UnityEngine;

/// <summary>
/// Settings of the map.
/// </summary>
public class SceneBehaviour : MonoBehaviour
{
    // Added to a vehicle's y position to give its height above the sea.
    public float _sceneHeightError;

    public float GetSceneHeightError()
    {
        return _sceneHeightError;
    }
}
