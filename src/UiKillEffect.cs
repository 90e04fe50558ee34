/*
 * Shows a reward text prefixed with "+", fires the "Effect" animator trigger, and switches its own
 * object off once _showTime seconds have passed.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// HUD kill effect: shows the kill reward for _showTime seconds.
/// </summary>
public class UiKillEffect : MonoBehaviour
{
    public Text _rewardText;
    public Animator _animator;
    public float _showTime = 2f;

    [HideInInspector]
    public string LastText = string.Empty;

    private float _timer;

    public void StartEffect(string text)
    {
        LastText = text;
        _timer = _showTime;

        if (_rewardText != null)
            _rewardText.text = "+" + text;

        if (_animator != null)
            _animator.SetTrigger("Effect");
    }

    void Update()
    {
        // Stays idle until StartEffect sets the timer. Calling StartEffect during a show restarts
        // the full time.
        if (_timer <= 0f)
            return;

        _timer -= Time.deltaTime;
        if (_timer <= 0f)
            gameObject.SetActive(false);
    }
}
