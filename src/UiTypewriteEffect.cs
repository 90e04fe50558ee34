using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Types the text of its Text one character every _charDelay seconds.
/// </summary>
public class UiTypewriteEffect : MonoBehaviour
{
    public float _charDelay = 0.05f;

    public void StartEffect()
    {
        Text text = GetComponent<Text>();
        StopAllCoroutines();
        StartCoroutine(Typewrite(text, text.text));
    }

    IEnumerator Typewrite(Text text, string fullText)
    {
        for (int i = 0; i <= fullText.Length; i++)
        {
            text.text = fullText.Substring(0, i);
            yield return new WaitForSeconds(_charDelay);
        }
    }
}
