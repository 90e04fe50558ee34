/// <summary>
/// Message has one accept button; MessageChoose has accept and cancel.
/// </summary>
public enum MainMenuUiMessageBoxType
{
    Message,
    MessageChoose
}
