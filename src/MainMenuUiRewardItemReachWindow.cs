/*
 * Shows a reward popup with a title, description and icon, and plays an optional effect animation
 * and unlock sound. After two seconds it hides the popup and runs the caller's callback once.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class MainMenuUiRewardItemReachWindow : MonoBehaviour 
{
	public Animator _animator;
	public RectTransform _windowRectTransform;
	public Text _titleText;
	public Text _descriptionText;
	public Image _icon;
	public AudioClip _unlockAudioClip;

	private System.Action OnEndEvent;

	public void StartMessage(RewardMessage message,System.Action onEndEvent)
	{
		StartMessage(message._title,message._description,message._ImageSprite,onEndEvent);
	}

	public void StartMessage(string title,string description,Sprite image,System.Action onEndEvent)
	{
		_windowRectTransform.gameObject.SetActive(true);

		_titleText.text = title;
		_descriptionText.text = description;
		_icon.sprite = image;
		
		if (_animator != null) 
		{
			_animator.SetTrigger("Effect");
		}

		if (_unlockAudioClip!=null) 
		{
			BB_AudioSys.instance.Play(_unlockAudioClip, Camera.main.transform, 1, 1, true, false);
		}

		// A second call within the two seconds replaces this callback and starts another wait. The
		// earlier wait then hides the window and runs the newer callback, and the later wait finds
		// the field cleared.
		OnEndEvent = onEndEvent;
		
		StartCoroutine(UpdateEnumerator());
	}

	IEnumerator UpdateEnumerator()
	{
		yield return new WaitForSeconds(2);
		_windowRectTransform.gameObject.SetActive(false);

		if (OnEndEvent!=null) 
		{
			OnEndEvent();
		}

		OnEndEvent = null;
	}


}
