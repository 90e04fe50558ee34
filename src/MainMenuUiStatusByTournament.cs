/*
 * Keeps this object active only in tournament builds; the check runs once, at Start.
 */
using UnityEngine;

public class MainMenuUiStatusByTournament : MonoBehaviour {

	// Use this for initialization
	void Start () {
	    gameObject.SetActive(TournamentBuildType.Type == TournamentBuildTypeEnum.TOURNAMENT);
	}
}
