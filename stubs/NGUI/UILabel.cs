// Stand-in for NGUI's UILabel (a text label).
using UnityEngine;

public class UILabel : MonoBehaviour
{
    public string text;
}
