using UnityEngine;

/// <summary>
/// Tournament panel of the battle HUD; shown only in tournament rooms.
/// </summary>
public class UiTournament : MonoBehaviour
{
}
