using System;
using UnityEngine;

/// <summary>
/// "Leave the game?" box. Accept closes it and runs OnQuitAcceptCustomAction.
/// </summary>
public class MainMenuUiExitFromMessageBox : MonoBehaviour
{
    public Action OnQuitAcceptCustomAction;

    public void OnAcceptPress()
    {
        gameObject.SetActive(false);

        if (OnQuitAcceptCustomAction != null)
            OnQuitAcceptCustomAction();
    }
}
