/*
 * Runs the spectator panel: name and team of the player the observer camera follows, running team
 * scores, team switching and a weapon-block toggle for the local ship. Every frame it sums frag
 * scores per team from GameMode's targets and smooths them into TeamAScores and TeamBScores, whose
 * setters publish changes to the room's custom properties. The block label is redrawn after each
 * change to the local ship's fire block, and Start begins with fire blocked.
 */
using System.Globalization;
using UnityEngine;
using UnityEngine.UI;

public class UiObserver : MonoBehaviour
{
    public Text _playerNameText;
    public Text _team;
    public Text _teamA;
    public Text _TeamB;
    public Text _block;

    private ObserverKillCameraBehaviour _killCamera;
    private UiTournament _uiTournament;

    private int _teamAScores;
    private int _teamBScores;
    /// <summary>
    /// Sums seen in the previous Update, used to tell a rising total from a steady one.
    /// </summary>
    private int _teamAScoresLast;
    private int _teamBScoresLast;

    private int TeamAScores
    {
        get
        {
            return _teamAScores;
        }
        set
        {
            // Only real changes reach the room, so steady scores are not resent every frame.
            if (_teamAScores != value)
            {
                _teamAScores = value;

                if (!PhotonNetwork.room.customProperties.ContainsKey("teamA"))
                {
                    // The key is added on first use and overwritten afterwards.
                    PhotonNetwork.room.customProperties.Add("teamA", _teamAScores);
                }
                else
                {
                    PhotonNetwork.room.customProperties["teamA"] = _teamAScores;
                }

                // Sends the whole local property table, not just the team score.
                PhotonNetwork.room.SetCustomProperties(PhotonNetwork.room.customProperties);
            }
        }
    }

    private int TeamBScores
    {
        get
        {
            return _teamBScores;
        }
        set
        {
            if (_teamBScores != value)
            {
                _teamBScores = value;

                if (!PhotonNetwork.room.customProperties.ContainsKey("teamB"))
                {
                    PhotonNetwork.room.customProperties.Add("teamB", _teamBScores);
                }
                else
                {
                    PhotonNetwork.room.customProperties["teamB"] = _teamBScores;
                }

                PhotonNetwork.room.SetCustomProperties(PhotonNetwork.room.customProperties);
            }
        }
    }
    private bool _isDead;
    public bool IsDead
    {
        get
        {
            return _isDead;
        }
        set
        {
            bool changed = _isDead != value;
            _isDead = value;
            // Only a change of death status resets CameraBright's brightness and damage minimum,
            // not every repeated assignment.
            if (changed && CameraBright.instance != null)
            {
                CameraBright.instance.BB_SetBright(1f, 0f, 150, false);
                CameraBright.instance.BB_SetDamageMin(0f);
            }
        }
    }

    void Start()
    {
        _killCamera = FindObjectOfType<ObserverKillCameraBehaviour>();
        _uiTournament = FindObjectOfType<UiTournament>();

        // The observer starts with the local ship's fire blocked.
        BlockFire();
        UdpateBlockButton();
    }

    void Update()
    {
        if (_uiTournament != null)
        {
            // The tournament UI is forced off every frame while this panel runs.
            _uiTournament.gameObject.SetActive(false);
        }

        var currentVehicleTarget = _killCamera._currentPlayerTarger;
        PhotonPlayer photonPlayer = currentVehicleTarget != null ? currentVehicleTarget.photonView.owner : null;
        if(currentVehicleTarget != null)
        {
            // With no target, the last death status is kept.
            IsDead = currentVehicleTarget.Vehicle_GetDeathStatus();
        }

        var name = photonPlayer == null ? string.Empty: photonPlayer.name;
        _playerNameText.text = name;

        var teamString = "<color=green>Team Alpha</color>";
        var teamBString = "<color=red>Team Bravo</color>";
        var teamair = teamString;
        if(photonPlayer != null && photonPlayer.customProperties.ContainsKey("team"))
        {
            var team = (int)photonPlayer.customProperties["team"];
            // Team 0 or a missing key shows Alpha; any other value shows Bravo.
            if (team != 0)
            {
                teamair = teamBString;
            }
        }
        _team.text = teamair;

        var teamAScores = 0;
        var teamBScores = 0;

        // Only GameMode's registered targets count, and Targetable never registers the local
        // player's object.
        foreach (var target in GameMode.instance.Targets)
        {
            var vehicle = target.GetVehicle();
            if (vehicle == null)
                continue;

            // The observer's own ship is left out of the totals.
            if (vehicle._isGlobalPlayer)
                continue;

            var props = vehicle.photonView.owner.customProperties;
            if (props.ContainsKey(CustomProperties.FRAG_SCORE.ToString()))
            {
                var score = (int)props[CustomProperties.FRAG_SCORE.ToString()];
                // A player with a score but no team key adds to neither side.
                if (props.ContainsKey("team"))
                {
                    if ((int)props["team"] == 0)
                    {
                        teamAScores += score;
                    }
                    else
                    {
                        teamBScores += score;
                    }
                }
            }
        }

        // Shown scores never go down. Below the shown value, a rise in the live sum adds just 1
        // per frame; at or above it, the shown value jumps to the sum. Shown 10, last 8 and live 9
        // give 11, while live falling to 6 leaves 10.
        if (teamAScores < TeamAScores)
        {
            if (teamAScores > _teamAScoresLast)
            {
                TeamAScores++;
            }
        }
        else TeamAScores = teamAScores;

        if (teamBScores < TeamBScores)
        {
            if (teamBScores > _teamBScoresLast)
            {
                TeamBScores++;
            }
        }
        else TeamBScores = teamBScores;

        // Stored after the comparison so the next frame can detect a rise.
        _teamAScoresLast = teamAScores;
        _teamBScoresLast = teamBScores;

        _teamA.text = teamString + " " + TeamAScores.ToString(CultureInfo.InvariantCulture);
        _TeamB.text = teamBString + " " + TeamBScores.ToString(CultureInfo.InvariantCulture);
    }

    public void NextPlayer()
    {
        _killCamera.NextPlayerTarget();
    }

    public void PrevPlayer()
    {
        _killCamera.PrevPlayerTarget();
    }

    public void ChangeToOtherTeam()
    {
        var messageBox = FindObjectOfType<MainMenuUiMessageBox>();
        if (messageBox != null)
        {

            // Asks for confirmation with a fixed prompt about moving this player to the opposite
            // team, passing OnChoose as the callback.
            messageBox.ShowMessageBox(
                                I2.Loc.ScriptLocalization.Get("WARNING"),
                                "Перекинуть этого игрока в противоположную команду?",
                                MainMenuUiMessageBoxType.MessageChoose,
                                OnChoose,
                                null,
                                true);
        }
    }

    public void OnChoose()
    {
        var currentVehicleTarget = _killCamera._currentPlayerTarger;
        if(currentVehicleTarget != null)
        {
            var photonPlayer = currentVehicleTarget.photonView.owner;
            // 1 - team swaps 0 and 1.
            currentVehicleTarget.ChangeTeam(1 - (int)photonPlayer.customProperties["team"]);
        }
    }

    public void BlockFire()
    {
        VehShip day  = GameMode.instance.GlobalPlayer.Vehicle;
        // Blocks only if not already blocked, so calling it again leaves the block as it is.
        if (!day.IsBlockedFire())
        {
            day.BlockFire();
        }

        UdpateBlockButton();
    }

    public void ChangeBlock()
    {
        // Toggles the local ship's fire block.
        VehShip day  = GameMode.instance.GlobalPlayer.Vehicle;
        if (!day.IsBlockedFire())
        {
            day.BlockFire();
        }
        else 
        {
            day.UnBlockFire();
        }

        UdpateBlockButton();
    }

    private void UdpateBlockButton()
    {
        VehShip day  = GameMode.instance.GlobalPlayer.Vehicle;
        // Green "enabled" label while fire is blocked, red "disabled" otherwise.
        if (day.IsBlockedFire())
        {
            _block.text = "БЛОК ОРУЖИЯ: <color=green>ВКЛЮЧЕН</color>";
        }
        else
        {
            _block.text = "БЛОК ОРУЖИЯ: <color=red>ВЫКЛЮЧЕН</color>";
        }
    }
}
