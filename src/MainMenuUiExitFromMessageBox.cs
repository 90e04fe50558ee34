using System;
using UnityEngine;

/// <summary>
/// "Leave the game?" box. Accept runs OnQuitAcceptCustomAction; both buttons close the box.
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

    public void OnCancelPress()
    {
        gameObject.SetActive(false);
    }
}
