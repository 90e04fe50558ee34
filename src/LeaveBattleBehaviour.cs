using UnityEngine;

/// <summary>
/// Leaves the battle for the menu scene.
/// </summary>
public class LeaveBattleBehaviour : MonoBehaviour
{
    [HideInInspector]
    public bool _leftBattle;

    public void LeaveGame()
    {
        _leftBattle = true;
        Application.LoadLevel(0);
    }
}
