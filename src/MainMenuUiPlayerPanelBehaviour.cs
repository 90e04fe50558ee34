using UnityEngine;

/// <summary>
/// Player panel of the main menu; PlayGame loads the battle scene.
/// </summary>
public class MainMenuUiPlayerPanelBehaviour : MonoBehaviour
{
    public int _battleLevelIndex = 1;

    public void PlayGame()
    {
        Application.LoadLevel(_battleLevelIndex);
    }
}
