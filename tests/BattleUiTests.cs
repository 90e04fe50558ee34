/*
 * Checks the battle HUD from BattleHud against a running battle scene. It covers target markers
 * and their colours, the field-of-view test, the aircraft HUD and its panels, the observer panel
 * with team totals kept in the room, the navigator arrow and the missile TV view. Props gives
 * direct access to a ship owner's custom properties, and Observing builds a room with player ships
 * only and switches the local player to observer. Where the scene must react to a change, a Run
 * follows before the result is read.
 */
using System.Collections;
using UnityEngine;
using Xunit;

// B15-B17, B19, B20: the battle's HUD side, on the example's battle scene.
public class BattleUiTests : SceneTest
{
    static Hashtable Props(VehShip v)
    {
        // The owner's own table, changed in place; the scene reads it on later frames.
        return v.photonView.owner.customProperties;
    }

    [Fact]
    public void B15_OtherShipsAreMarkedTargetsAlliesGreenHiddenWhenDead()
    {
        HudSystemController hud = BattleHud();
        BattleScene s = BattleScene.Build();
        VehShip bob = s.AddShip("Bob", new Vector3(50f, 0f, 0f), false, 0);
        s.Run(1f);
        Targetable ally = bob.GetComponent<Targetable>(), enemy = s.Enemy.GetComponent<Targetable>();

        // Every other ship, ally or enemy, joins the mode's target list, but the local player does
        // not.
        Assert.Contains(ally, s.Mode.Targets);
        Assert.Contains(enemy, s.Mode.Targets);
        Assert.DoesNotContain(s.Player.GetComponent<Targetable>(), s.Mode.Targets);
        // Markers in HUD order: the scene's enemy first, then the ally added later.
        Assert.Equal(new[] { enemy._hudInfo, ally._hudInfo }, hud.HudSystem.HudList);
        // An ally's marker reads its name with the ship type in brackets and is green with no
        // distance; an enemy's shows only the ship type, with distance.
        Assert.Equal("Bob(F-16)", ally._hudInfo.m_Text);
        Assert.Equal(Color.green, ally._hudInfo.m_Color);
        Assert.True(ally._isAllyForLocalPlayer);
        Assert.False(ally._hudInfo.ShowDistance);
        Assert.Equal("F-16", enemy._hudInfo.m_Text);
        Assert.False(enemy._isAllyForLocalPlayer);
        Assert.True(enemy._hudInfo.ShowDistance);

        // 1000 damage kills the ally; a frame later its marker hides while the enemy's stays.
        bob._fireable.AddDamage(null, 1000f);
        s.Run(0.1f);
        Assert.True(ally._hudInfo.Hide);
        Assert.False(enemy._hudInfo.Hide);
    }

    [Theory]
    [InlineData(45f, true)]
    [InlineData(47f, false)]
    public void B15_FovTestUsesHalfTheHorizontalFov(float angle, bool inFov)
    {
        var cam = Ui<Camera>("Cam");
        // With fieldOfView 60 a target 45° to the side counts as in view and one at 47° does not,
        // so the limit lies between them; a null camera gives false.
        cam.fieldOfView = 60f;
        var target = new GameObject("T");
        target.SetActive(false);
        Targetable t = target.AddComponent<Targetable>();
        target.transform.position = Quaternion.Euler(0f, angle, 0f) * Vector3.forward * 100f;

        Assert.Equal(inFov, t.IsTargetInFovOf(cam));
        Assert.False(t.IsTargetInFovOf(null));
    }
    [Fact]
    public void B16_HudHooksLocalShipAndHidesAircraftHudWhenDead()
    {
        HudSystemController hud = BattleHud();
        BattleScene s = BattleScene.Build();
        // Half a second after start the HUD and the local ship point at each other, the aircraft
        // HUD shows, and the tournament panel is hidden.
        s.Run(0.5f);
        Assert.Same(hud, s.Player.HudSystem);
        Assert.Same(s.Player.transform, hud.HudSystem.LocalPlayer);
        Assert.True(hud._hudAcircrafthud.gameObject.activeSelf);
        Assert.False(hud._tournament.gameObject.activeSelf);

        // Killing the player hides the aircraft HUD one frame later.
        s.Player._fireable.AddDamage(null, 1000f);
        s.Run(0.1f);
        Assert.False(hud._hudAcircrafthud.gameObject.activeSelf);
    }

    [Theory]
    [InlineData(null, false)]
    [InlineData(true, true)]
    public void B16_TournamentPanelOnlyInTournamentRoom(object tournament, bool shown)
    {
        // A room must exist before the "tournament" room property is set; the null row leaves it
        // unset and the panel hidden, the true row shows it.
        PhotonNetwork.CreateRoom("r");
        if (tournament != null)
            PhotonNetwork.room.SetCustomProperties(new Hashtable { { "tournament", tournament } });
        HudSystemController hud = BattleHud();
        BattleScene.Build().Run(0.1f);
        Assert.Equal(shown, hud._tournament.gameObject.activeSelf);
    }

    [Fact]
    public void B16_PanelActionsWinEffectLeaveAndNoKillCamera()
    {
        HudSystemController hud = BattleHud();
        var leave = Ui<LeaveBattleBehaviour>("Leave");
        BattleScene.Build().Run(0.1f);

        // The win effect opens the status panel with the enum name as its text.
        hud.PlayWinEffect(MissionStatus.COMPLETED);
        Assert.True(hud._UiWinStatus.gameObject.activeSelf);
        Assert.Equal("COMPLETED", hud._UiWinStatus._statusText.text);

        // With no kill camera assigned, ShowKillCamera throws a NullReferenceException.
        hud._killCamera = null;
        Assert.Throws<System.NullReferenceException>(() => hud.ShowKillCamera(false, null));

        // Accepting the exit box leaves the battle.
        hud._messageBoxExit.OnAcceptPress();
        Assert.True(leave._leftBattle);
    }
    // A players-only room (the AI enemy leaves): Bob on team 0 with 3 frags, Carl on team 1 with 5.
    static HudSystemController Observing(out BattleScene s, out VehShip carl)
    {
        PhotonNetwork.CreateRoom("r");
        HudSystemController hud = BattleHud();
        Ui<ObserverBehaviour>("Observer");
        Ui<ObserverKillCameraBehaviour>("ObserverCamera");
        s = BattleScene.Build();
        Object.Destroy(s.Enemy.gameObject);
        Props(s.AddShip("Bob", new Vector3(50f, 0f, 0f), false, 0))["FRAG_SCORE"] = 3;
        carl = s.AddShip("Carl", new Vector3(-50f, 0f, 0f), false, 1);
        Props(carl)["FRAG_SCORE"] = 5;
        // Observer mode is switched on only after the ships have spawned, and one more step lets
        // the observer panel fill in.
        s.Run(0.5f);
        s.Player.IsObserver = true;
        s.Run(0.1f);
        return hud;
    }

    [Fact]
    public void B17_ObserverPanelShowsWatchedPlayerTeamTotalsAndBlocksFire()
    {
        // The panel watches the team-0 ship first; Alpha is green and Bravo red. The totals 3 and
        // 5 are also written to the room as teamA and teamB, and the block flag starts true.
        UiObserver ui = Observing(out BattleScene s, out VehShip carl)._observer;
        Assert.True(ui.gameObject.activeSelf);
        Assert.Equal("Bob", ui._playerNameText.text);
        Assert.Equal("<color=green>Team Alpha</color>", ui._team.text);
        Assert.Equal("<color=green>Team Alpha</color> 3", ui._teamA.text);
        Assert.Equal("<color=red>Team Bravo</color> 5", ui._TeamB.text);
        Hashtable room = PhotonNetwork.room.customProperties;
        Assert.Equal(3, room["teamA"]);
        Assert.Equal(5, room["teamB"]);
        Assert.Equal(true, room["block"]);
        Assert.Equal("БЛОК ОРУЖИЯ: <color=green>ВКЛЮЧЕН</color>", ui._block.text);

        // ChangeBlock flips the room's flag and the label at once, with no frame in between.
        ui.ChangeBlock();
        Assert.Equal(false, room["block"]);
        Assert.Equal("БЛОК ОРУЖИЯ: <color=red>ВЫКЛЮЧЕН</color>", ui._block.text);
    }

    [Fact]
    public void B17_ShownTeamTotalNeverDropsAndCatchesUpByOne()
    {
        UiObserver ui = Observing(out BattleScene s, out VehShip carl)._observer;
        // Frags 10, 7 and 8 are written on three successive frames. Label and teamB both end at
        // 11, above every value written, so the lower 7 and 8 do not pull the total down.
        foreach (int frags in new[] { 10, 7, 8 })
        {
            Props(carl)["FRAG_SCORE"] = frags;
            s.Run(0.02f);
        }
        Assert.Equal("<color=red>Team Bravo</color> 11", ui._TeamB.text);
        Assert.Equal(11, PhotonNetwork.room.customProperties["teamB"]);
    }

    [Fact]
    public void B17_NextPlayerThenChangeTeamOnlyWhenAccepted()
    {
        UiObserver ui = Observing(out BattleScene s, out VehShip carl)._observer;
        var box = MessageBox();

        // NextPlayer moves the watch to the team-1 ship, shown on the next frame.
        ui.NextPlayer();
        s.Run(0.02f);
        Assert.Equal("Carl", ui._playerNameText.text);
        Assert.Equal("<color=red>Team Bravo</color>", ui._team.text);

        // ChangeToOtherTeam asks through the message box. Cancel keeps team 1, accept writes 0
        // into the owner's "team" property at once, and the label follows a frame later.
        ui.ChangeToOtherTeam();
        box.OnCancelClick();
        Assert.Equal(1, Props(carl)["team"]);
        ui.ChangeToOtherTeam();
        box.OnAcceptClick();
        Assert.Equal(0, Props(carl)["team"]);
        s.Run(0.02f);
        Assert.Equal("<color=green>Team Alpha</color>", ui._team.text);
    }
    static VehicleNavigator Navigator(BattleScene s)
    {
        // The navigator's own target is the player's Targetable, so any target it reports must be
        // another one; the enemy is moved 300 to the side so the arrow has to turn.
        var nav = Ui<VehicleNavigator>("Navigator", s.Player);
        nav.target = s.Player.GetComponent<Targetable>();
        s.Player.Navigator = nav;
        s.Enemy.transform.position = new Vector3(300f, 0f, 0f);
        return nav;
    }

    [Fact]
    public void B19_NavigatorPointsAtFirstOtherTargetAndHidesWhenOff()
    {
        BattleScene s = BattleScene.Build();
        VehicleNavigator nav = Navigator(s);
        MeshRenderer arrow = Ui<MeshRenderer>("Arrow", nav);
        Collider hit = arrow.gameObject.AddComponent<SphereCollider>();
        s.Run(0.1f);
        // GetTarget returns the enemy, and the arrow faces it within 2°.
        Assert.Same(s.Enemy.gameObject, nav.GetTarget());
        Assert.True(Vector3.Angle(nav.transform.forward, s.Enemy.transform.position - nav.transform.position) < 2f);

        // Activate(false) disables both the arrow renderer and its collider.
        nav.Activate(false);
        Assert.False(arrow.enabled);
        Assert.False(hit.enabled);
    }

    [Theory]
    [InlineData(false, null)]
    [InlineData(true, "Objective")]
    public void B19_NavigatorTargetInSurvivalOnlyByMission(bool mission, string target)
    {
        BattleScene s = BattleScene.Build();
        // In survival, without a mission the navigator reports no target even with the enemy
        // present; with a mission, the objective's location object is the target.
        s.Mode._roundType = RoundType.BB_SURVIVAL;
        VehicleNavigator nav = Navigator(s);
        if (mission)
        {
            nav.Mission = Ui<BB_Mission>("Mission");
            nav.Mission.Objectives.Add(new BB_MissionObjective { _location = new GameObject("Objective") });
        }
        s.Run(0.1f);
        Assert.Equal(target, nav.GetTarget() == null ? null : nav.GetTarget().name);
    }

    [Fact]
    public void B20_PlayerMissileHandsItsTvCameraToTheUi()
    {
        BattleScene s = BattleScene.Build();
        var tv = new GameObject("TVCamera");
        // An inactive TV camera object with its own Camera is placed under the missile bullet
        // prefab and linked through _tvCamera.
        tv.transform.SetParent(s.MissileBulletPrefab.transform, false);
        tv.SetActive(false);
        tv.AddComponent<Camera>();
        WeapBulletTVCamera tvCam = tv.AddComponent<WeapBulletTVCamera>();
        tvCam._tvCamera = tv.GetComponent<Camera>();
        s.MissileBulletPrefab.GetComponent<WeapBullet>()._tvCamera = tvCam;
        var ui = Ui<UiPlayerTVMissileController>("TVMissileUi");
        ui._view = new GameObject("View");
        ui._view.SetActive(false);

        s.Run(2.5f);
        s.Player._controlFireSecodary = true;
        s.Run(0.1f);
        // The UI's current camera is the fired missile's copy, not the prefab's component, and it
        // is active; the view object shows too.
        Assert.NotNull(ui.CurrentCamera);
        Assert.NotSame(tvCam, ui.CurrentCamera);
        Assert.True(ui.CurrentCamera._tvCamera.gameObject.activeInHierarchy);
        Assert.True(ui._view.activeSelf);
        s.Player._controlFireSecodary = false;
        // Seven seconds later the view is hidden again.
        s.Run(7f);
        Assert.False(ui._view.activeSelf);
    }
}
