using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// End-of-mission banner: shows _winStatus when it comes up.
/// </summary>
public class UiWinStatus : MonoBehaviour
{
    public MissionStatus _winStatus;
    public Text _statusText;

    void OnEnable()
    {
        _statusText.text = I2.Loc.ScriptLocalization.Get(_winStatus.ToString());
    }
}
