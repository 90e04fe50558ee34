using System;
using UnityEngine;

public class MainMenuUiDayTimer : MonoBehaviour
{
    // Seconds left until midnight, when the day's offer ends.
    public int GetTimer()
    {
        return (int)(DateTime.Today.AddDays(1) - DateTime.Now).TotalSeconds;
    }
}
