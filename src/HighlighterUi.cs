/*
 * Drives the animator's "Highlight" bool from a flag, forwarding only real changes of that flag.
 */
using UnityEngine;
 
public class HighlighterUi : MonoBehaviour 
{
	public bool _stateAsDefault;
	public Animator _animator;

	private bool _state;

	public bool State
	{
		get
		{
			return _state;
		}
		set
		{
			if(_state == value)
			{
				return;
			}

			_state = value;

			SetHighLight(_state);
		}
	}

	void Start()
	{
		// State starts false, so the setter alone would skip a false default; this call sets the
		// animator regardless.
		SetHighLight(_stateAsDefault);
		State = _stateAsDefault;
	}

	private void SetHighLight(bool state)
	{
		if(_animator == null)
		{
			return;
		}

		_animator.SetBool("Highlight", state);
	}
}
