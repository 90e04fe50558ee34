/*
 * Colors a tab's background and label by its Active flag, swapping the two colors. With the
 * defaults, an active tab is white with black text and an inactive tab is black with white text.
 */
using UnityEngine.UI;
using UnityEngine;

public class CustomTab : MonoBehaviour
{
    public Color TextColor = Color.black;
    public Color BackgroundColor = Color.white;

    public Image _background;
    public Text _text;

    bool _active;
    public bool Active
    {
        get { return _active; }
        set
        {
            _active = value;
            OnActiveChanged();
        }
    }

    public void OnActiveChanged()
    {
        _background.color = (_active) ? BackgroundColor : TextColor;
        _text.color = (_active) ? TextColor : BackgroundColor;
    }

}
