/*
 * Shows survival-mode text: a countdown before the game starts and a short-lived wave banner with
 * a typewriter effect and a sound.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class UiGameMode : MonoBehaviour 
{
	GameModeBase _gameMode;

	private RoundType _roundType = RoundType.BB_DEATHMATCH; // default

	[Header("Survival")]
	public RectTransform SurvivalRoot;
	public Text SurivalWaveText;
	public AudioClip _WaveStartedClip;

	void Start () 
	{
		_gameMode = FindObjectOfType<GameModeBase>();
		if (_gameMode == null)
		{
			return;
		}

		// Exact type match, so a subclass of GameModeSurvival does not enable the survival panel.
		if (_gameMode.GetType() == typeof(GameModeSurvival))
		{
			SurvivalRoot.gameObject.SetActive(true);
			_roundType = RoundType.BB_SURVIVAL;
		}
	}

	public void OnGameStartTick(int tick, int timeMax)
	{
		// Shows the remaining count timeMax - tick in white rich text; 10 and 3 give 7.
		SurivalWaveText.text = I2.Loc.ScriptLocalization.Get("GAME STARTS IN") + " <color=white>" + (timeMax - tick) + "</color>";
		SurivalWaveText.gameObject.SetActive(true);
	}

	public void OnWaveStarted(int wave)
	{
		// Runs as a coroutine so the banner can hide itself later.
		StartCoroutine(OnWaveStartedRoute(wave));
	}

	private IEnumerator OnWaveStartedRoute(int wave)
	{
		SurivalWaveText.text = I2.Loc.ScriptLocalization.Get("WAVE") + " " + wave + " " + I2.Loc.ScriptLocalization.Get("STARTED");
		SurivalWaveText.gameObject.SetActive(true);

		UiTypewriteEffect typeWrite = SurivalWaveText.GetComponent<UiTypewriteEffect>();
		if(typeWrite != null)
		{
			typeWrite.StartEffect();
		}

		if(_WaveStartedClip != null && BB_AudioSys.instance != null)
		{
			// Plays at the main camera's position, so a main camera must exist.
			BB_AudioSys.instance.Play(_WaveStartedClip, Camera.main.transform);
		}

		// The banner stays for three seconds, then is hidden.
		yield return new WaitForSeconds(3.0f);

		SurivalWaveText.gameObject.SetActive(false);
	}
}
