/*
 * Serializable pair of a name and a display name, with no behaviour.
 */
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class ArrowButtonContent
{
    public string Name;
    public string DisplayName;
}
