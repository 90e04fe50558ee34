/*
 * Shows who killed the local player: name, rank icon and number, and ship icon, all read again
 * each frame from the killer's PhotonView and its owner's custom properties.
 */
using UnityEngine;
using UnityEngine.UI;

public class UiKillCamera : MonoBehaviour
{
	PhotonView _photonView;
	PhotonPlayer _player;

	public Text KillerName;
	public Text KillerRankText;
	public Image KillerRank;
	public Image KillerShip;

	public PhotonView PhotonView
	{
		get
		{
			return _photonView;
		}
		set
		{
			_photonView = value;
			// Assigning the view also takes its owner, so both stay in step.
			Player = _photonView.owner;
		}
	}

	PhotonPlayer Player
	{
		get
		{
			return _player;
		}
		set
		{
			_player = value;
		}
	}

	private int GetScore(string propertyName)
	{
		// A missing property logs an error and yields 0.
		System.Collections.Hashtable props = Player.customProperties;
		if(props.ContainsKey(propertyName))
		{
			return (int)props[propertyName];
		}

		Debug.LogError("NOT CONTAIN PROPERTY: " + propertyName);
		return 0;
	}

	void Update()
	{
		if (Player == null || PhotonView == null)
		{
			return;
		}

		int rankIndex = GetScore(CustomProperties.PLAYER_RANK.ToString());
		Sprite sp = BB_PlayerInfo.instance.GetRankIconSprite(rankIndex);
		KillerRank.sprite = sp;
		// With no sprite for the rank the icon is hidden but the number stays.
		KillerRank.gameObject.SetActive(sp != null);
		KillerRankText.text = rankIndex.ToString();

		KillerName.text = Player.name;

		#region Ship image
		Ship ship = null;
		VehShip vehicle = PhotonView.GetComponent<VehShip>();
		if(vehicle != null)
		{
			ship = vehicle._ship;
			if (ship != null)
				KillerShip.sprite = ship._shipIcon;
		}
		// The ship icon shows only when the killer has a VehShip with a ship attached; otherwise
		// the previous sprite stays assigned but hidden.
		KillerShip.gameObject.SetActive(ship != null);
		#endregion Ship image
	}
	
	public void SetKiller(PhotonView killerView)
	{
		PhotonView = killerView;
	}
}
