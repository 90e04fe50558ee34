using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Left/right selector over a list of entries. The arrows step through the list, wrapping at
/// either end; every selection is shown in the label and reported through OnContenChanged.
/// </summary>
public class ArrowButton : MonoBehaviour
{
    public Text _contentText;

    public List<ArrowButtonContent> Content = new List<ArrowButtonContent>();

    [NonSerialized]
    public Action<ArrowButtonContent> OnContenChanged;

    private int _currentIndex;

    public void SelectContent(ArrowButtonContent content)
    {
        _currentIndex = Content.IndexOf(content);

        _contentText.text = content.DisplayName;

        if (OnContenChanged != null)
            OnContenChanged(content);
    }

    public void OnLeftArrowClick()
    {
        Step(-1);
    }

    public void OnRightArrowClick()
    {
        Step(1);
    }

    private void Step(int direction)
    {
        int index = (_currentIndex + direction + Content.Count) % Content.Count;
        SelectContent(Content[index]);
    }
}
