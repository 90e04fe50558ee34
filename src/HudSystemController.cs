/*
 * Controls which in-flight HUD panels are visible for the local player's ship. Start turns the
 * tournament panel on or off from the room's properties and starts a coroutine that waits for
 * GameMode's local player, hands it to the HUD manager and radar, and registers this controller on
 * its VehShip. Until that finishes _vehicle is null and Update does nothing; afterwards Update
 * hides the aircraft HUD and drives the missile highlighter each frame. The IsObserver setter
 * swaps the player panels for the observer panel.
 */
using System.Collections;
using UnityEngine;

public class HudSystemController : MonoBehaviour
{
	public UiPlayerAcircrafthud _hudAcircrafthud;
	public UiWinStatus _UiWinStatus;
	public bl_HudManager HudSystem;
	public MainMenuUiExitFromMessageBox _messageBoxExit;
	public UiKillCamera _killCamera;
	public HighlighterUi _missileHighlighter;
	public UiObserver _observer;
	public InputHandler _InputHandler;
	public UiTournament _tournament;

	RadarSystem _radarSystem;
	VehShip _vehicle;

	private bool _isObserver;
	public bool IsObserver
	{
		get
		{
			return _isObserver;
		}
		set
		{
			_isObserver = value;
			// Runs on every assignment, including one that repeats the current value.
			OnObserveChanged();
		}
	}

	void Start ()
	{
		if(_messageBoxExit != null)
		{
			_messageBoxExit.OnQuitAcceptCustomAction = OnMessageLeaveFromGame;
		}

		bool isTournament = false;
		if (PhotonNetwork.room != null)
		{
			Hashtable props = PhotonNetwork.room.customProperties;
			// The key must exist and hold true; with no room, as when offline, the tournament
			// panel stays off.
			bool isNotTournament = props.ContainsKey("tournament") && (bool)props["tournament"];
			if (isNotTournament)
			{
				isTournament = true;
			}
		}
		_tournament.gameObject.SetActive(isTournament);

		StartCoroutine(SearchPlayer());
	}

	#region Private
	IEnumerator SearchPlayer()
	{
		GameMode gmode = GameMode.instance;
		// Polls once per frame until the local player exists; with no GameMode the coroutine ends
		// and the HUD stays unbound.
		if(gmode != null)
		{
			while(gmode.GlobalPlayer == null) yield return null;
		}
		else
		{
			yield break;
		}
		HudSystem.LocalPlayer = gmode.GlobalPlayer.transform;

		_radarSystem = GetComponent<RadarSystem>();
		if(_radarSystem != null)
		{
			_radarSystem.Player = gmode.GlobalPlayer.gameObject;
		}

		_vehicle = gmode.GlobalPlayer.GetComponent<VehShip>();
		// Lets the ship reach this controller.
		_vehicle.HudSystem = this;
	}
	#endregion Private

	void Update()
	{
		if (_vehicle == null)
		{
			return;
		}

		// Death counts as observing, so a dead pilot loses the aircraft HUD just as a spectator or
		// a landing ship does.
		bool isObserver = _vehicle.Vehicle_GetDeathStatus() || IsObserver;
		bool isLanding = _vehicle.GetLandingProcess();
		bool showAcHud = !(isObserver || isLanding);
		// SetActive is called only when visibility must change; an already shown HUD for a living,
		// flying ship is left alone.
		if (showAcHud != _hudAcircrafthud.gameObject.activeSelf)
		{
			_hudAcircrafthud.gameObject.SetActive(showAcHud);
		}

		UpdateHiglighters();
	}

	private void UpdateHiglighters()
	{
		if(_missileHighlighter != null)
		{
			// Lights only while a target is locked and the secondary reloading value for index 1
			// has reached 1.0.
			bool isLocked = _vehicle.AnyTargetLocked() && _vehicle.Vehicle_GetSecondaryReloading(1) >= 1.0f;
			_missileHighlighter.State = isLocked;
		}
	}

	public void PlayWinEffect(MissionStatus status = MissionStatus.FAILED)
	{
		_UiWinStatus._winStatus = status;
		_UiWinStatus.gameObject.SetActive(true);
	}

	public void OnMessageLeaveFromGame()
	{
		LeaveBattleBehaviour leaveBattle = FindObjectOfType<LeaveBattleBehaviour>();
		if (leaveBattle != null)
		{
			leaveBattle.LeaveGame();
		}
	}

	public void ShowKillCamera(bool isShow, PhotonView killerView)
	{
		if(_killCamera == null)
		{
			// A missing kill camera is raised at once as a setup error.
			throw new System.NullReferenceException("no kill camera");
		}

		// The panel is activated before the killer is assigned; hiding it keeps the previous
		// killer.
		_killCamera.gameObject.SetActive(isShow);
		if(isShow)
		{
			_killCamera.SetKiller(killerView);
		}
	}

	private void OnObserveChanged()
	{
		// Every player panel takes the opposite of the flag, and only the observer panel follows
		// it.
		bool isObserver = IsObserver;

		if(_hudAcircrafthud != null)
		{
			_hudAcircrafthud.gameObject.SetActive(!isObserver);
		}

		if(_killCamera != null)
		{
			_killCamera.gameObject.SetActive(!isObserver);
		}

		if(_radarSystem != null)
		{
			_radarSystem.enabled = !isObserver;
		}

		if(_InputHandler != null)
		{
			_InputHandler.gameObject.SetActive(!isObserver);
		}

		if(_observer != null)
		{
			_observer.gameObject.SetActive(isObserver);
		}
	}
}
