using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Modal message box. The window is a child panel, so the box itself stays findable while hidden.
/// Accept and cancel hide the window and then run their callbacks; close only hides it.
/// </summary>
public class MainMenuUiMessageBox : MonoBehaviour
{
    public GameObject _window;

    public Text _titleText;

    public Text _messageText;

    public Button _acceptButton;

    public Button _cancelButton;

    public Button _closeButton;

    private Action _onAccept;

    private Action _onCancel;

    public void ShowMessageBox(string title, string message, MainMenuUiMessageBoxType type, Action onAccept = null, Action onCancel = null, bool showCloseButton = false)
    {
        _onAccept = onAccept;
        _onCancel = onCancel;

        _titleText.text = title;
        _messageText.text = message;

        _acceptButton.gameObject.SetActive(true);
        _cancelButton.gameObject.SetActive(type == MainMenuUiMessageBoxType.MessageChoose);
        _closeButton.gameObject.SetActive(showCloseButton);

        _window.SetActive(true);
    }

    public void OnAcceptClick()
    {
        OnCloseClick();
        if (_onAccept != null)
            _onAccept();
    }

    public void OnCancelClick()
    {
        OnCloseClick();
        if (_onCancel != null)
            _onCancel();
    }

    public void OnCloseClick()
    {
        _window.SetActive(false);
    }
}
