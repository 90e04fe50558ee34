/*
 * Tracks which main-menu screen is current as an enum, together with a flag saying whether the
 * next change should fade. ChangeState stores the fade flag first and then sets the state. The
 * setter ignores a repeated value and otherwise calls a change hook whose body is empty. Other
 * code reads the flag through GetFadeoutChangeState.
 */
using UnityEngine;

public class MainMenuUiState : MonoBehaviour
{
    #region enums
    public enum UserInterfaceState
    {
        Nothing,
        Connection,
        MainMenu,
        Multiplayer,
        PlayGame,
        WeaponCustomization,
        WeaponShop,
        WeaponPreview,
        Inventory,
        Settings,
        Statistics,
        PremiumMenu,
        PlayerInfo,
        DailyReward,
        CustomGames,
        Packages
    }
    #endregion

    #region private members
    /// <summary>
    /// It starts at Nothing, so the first change to any other screen counts as a change.
    /// </summary>
    private UserInterfaceState uiState = UserInterfaceState.Nothing;

    private bool _changeStateWithFadeout = true;
    #endregion

    #region Unity methods
    public bool DebugModule = true;
    #endregion

    #region methodes
    public UserInterfaceState UiState
    {
        get { return uiState; }
        set
        {
            // Setting the current value again skips the assignment and the hook.
            if (value == uiState)
                return;

            uiState = value;

            OnUiStateChanged(uiState);
        }
    }

    private void OnUiStateChanged(UserInterfaceState newState) {}

    public void ChangeState(UserInterfaceState newState,bool changeStateWithFadeout = true)
    {
        // The fade flag is stored even when the state itself does not change.
        SetFadeoutChangeState(changeStateWithFadeout);
        UiState = newState;

        if (!DebugModule)
            return;
    }

    public void SetFadeoutChangeState(bool changeStateWithFadeout)
    {
        _changeStateWithFadeout = changeStateWithFadeout;
    }

    public bool GetFadeoutChangeState()
    {
        return _changeStateWithFadeout;
    }
    #endregion
}
