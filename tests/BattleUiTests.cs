using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// B15-B17, B19, B20: the battle's HUD side, on the example's battle scene.
public class BattleUiTests : SceneTest
{
    static T Panel<T>(GameObject parent, string name) where T : Component
    {
        var go = new GameObject(name);
        go.transform.SetParent(parent.transform, false);
        return go.AddComponent<T>();
    }

    // The HUD canvas as the battle scene holds it, built before the ships.
    static HudSystemController HudCanvas()
    {
        var go = new GameObject("HudSystem");
        go.SetActive(false);
        var c = go.AddComponent<HudSystemController>();
        c.HudSystem = go.AddComponent<bl_HudManager>();
        c._hudAcircrafthud = Panel<UiPlayerAcircrafthud>(go, "AircraftHud");
        c._tournament = Panel<UiTournament>(go, "Tournament");
        c._killCamera = Panel<UiKillCamera>(go, "KillCamera");
        c._messageBoxExit = Panel<MainMenuUiExitFromMessageBox>(go, "ExitBox");
        c._UiWinStatus = Panel<UiWinStatus>(go, "WinStatus");
        c._UiWinStatus._statusText = c._UiWinStatus.gameObject.AddComponent<Text>();
        c._UiWinStatus.gameObject.SetActive(false);
        c._missileHighlighter = Panel<HighlighterUi>(go, "MissileHighlighter");
        c._missileHighlighter._animator = c._missileHighlighter.gameObject.AddComponent<Animator>();
        var ob = new GameObject("Observer");
        ob.transform.SetParent(go.transform, false);
        ob.SetActive(false);
        c._observer = ob.AddComponent<UiObserver>();
        c._observer._playerNameText = Panel<Text>(ob, "Name");
        c._observer._team = Panel<Text>(ob, "Team");
        c._observer._teamA = Panel<Text>(ob, "TeamA");
        c._observer._TeamB = Panel<Text>(ob, "TeamB");
        c._observer._block = Panel<Text>(ob, "Block");
        go.SetActive(true);
        return c;
    }

    static Hashtable Props(VehShip v)
    {
        return v.photonView.owner.customProperties;
    }

    [Fact]
    public void B15_OtherShipsAreMarkedTargetsAlliesGreenHiddenWhenDead()
    {
        HudSystemController hud = HudCanvas();
        BattleScene s = BattleScene.Build();
        VehShip bob = s.AddShip("Bob", new Vector3(50f, 0f, 0f), false, 0);
        s.Run(1f);
        Targetable ally = bob.GetComponent<Targetable>(), enemy = s.Enemy.GetComponent<Targetable>();

        Assert.Contains(ally, s.Mode.Targets);
        Assert.Contains(enemy, s.Mode.Targets);
        Assert.Equal(new[] { enemy._hudInfo, ally._hudInfo }, hud.HudSystem.HudList);
        Assert.Equal("Bob(F-16)", ally._hudInfo.m_Text);
        Assert.Equal(Color.green, ally._hudInfo.m_Color);
        Assert.True(ally._isAllyForLocalPlayer);
        Assert.False(ally._hudInfo.ShowDistance);
        Assert.Equal("F-16", enemy._hudInfo.m_Text);
        Assert.False(enemy._isAllyForLocalPlayer);
        Assert.True(enemy._hudInfo.ShowDistance);

        bob._fireable.AddDamage(null, 1000f);
        s.Run(0.1f);
        Assert.True(ally._hudInfo.Hide);
        Assert.False(enemy._hudInfo.Hide);
    }

    [Theory]
    [InlineData(45f, true)]
    [InlineData(-45f, true)]
    [InlineData(47f, false)]
    [InlineData(180f, false)]
    public void B15_FovTestUsesHalfTheHorizontalFov(float angle, bool inFov)
    {
        var cam = new GameObject("Cam").AddComponent<Camera>();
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
        HudSystemController hud = HudCanvas();
        BattleScene s = BattleScene.Build();
        s.Run(0.5f);
        Assert.Same(hud, s.Player.HudSystem);
        Assert.Same(s.Player.transform, hud.HudSystem.LocalPlayer);
        Assert.True(hud._hudAcircrafthud.gameObject.activeSelf);
        Assert.False(hud._tournament.gameObject.activeSelf);

        s.Player._fireable.AddDamage(null, 1000f);
        s.Run(0.1f);
        Assert.False(hud._hudAcircrafthud.gameObject.activeSelf);
    }

    [Theory]
    [InlineData(false, null, false)]
    [InlineData(true, null, false)]
    [InlineData(true, false, false)]
    [InlineData(true, true, true)]
    public void B16_TournamentPanelOnlyInTournamentRoom(bool room, object tournament, bool shown)
    {
        if (room)
            PhotonNetwork.CreateRoom("r");
        if (tournament != null)
            PhotonNetwork.room.SetCustomProperties(new Hashtable { { "tournament", tournament } });
        HudSystemController hud = HudCanvas();
        BattleScene.Build().Run(0.1f);
        Assert.Equal(shown, hud._tournament.gameObject.activeSelf);
    }

    [Fact]
    public void B16_MissileHighlighterLightsOnceTargetLocked()
    {
        HudSystemController hud = HudCanvas();
        BattleScene s = BattleScene.Build();
        Animator anim = hud._missileHighlighter._animator;
        s.Run(0.5f);
        Assert.False(anim.GetBool("Highlight"));
        s.Run(2f);
        Assert.True(s.Player.AnyTargetLocked());
        Assert.True(anim.GetBool("Highlight"));
    }

    [Fact]
    public void B16_PanelActionsObserverWinKillCameraLeave()
    {
        HudSystemController hud = HudCanvas();
        var leave = new GameObject("Leave").AddComponent<LeaveBattleBehaviour>();
        BattleScene s = BattleScene.Build();
        s.Run(0.1f);

        hud.IsObserver = true;
        Assert.False(hud._hudAcircrafthud.gameObject.activeSelf);
        Assert.False(hud._killCamera.gameObject.activeSelf);
        Assert.True(hud._observer.gameObject.activeSelf);
        hud.IsObserver = false;
        Assert.False(hud._observer.gameObject.activeSelf);

        hud.PlayWinEffect(MissionStatus.COMPLETED);
        Assert.True(hud._UiWinStatus.gameObject.activeSelf);
        Assert.Equal("COMPLETED", hud._UiWinStatus._statusText.text);

        hud.ShowKillCamera(true, s.Enemy.photonView);
        Assert.True(hud._killCamera.gameObject.activeSelf);
        Assert.Same(s.Enemy.photonView, hud._killCamera.PhotonView);
        hud.ShowKillCamera(false, null);
        Assert.False(hud._killCamera.gameObject.activeSelf);
        hud._killCamera = null;
        Assert.Throws<System.NullReferenceException>(() => hud.ShowKillCamera(false, null));

        hud._messageBoxExit.OnAcceptPress();
        Assert.True(leave._leftBattle);
        Assert.Equal(1, Application.levelLoadRequests);
    }
    // A players-only room (the AI enemy leaves): Bob on team 0 with 3 frags, Carl on team 1 with 5.
    static HudSystemController Observing(out BattleScene s, out VehShip carl)
    {
        PhotonNetwork.CreateRoom("r");
        HudSystemController hud = HudCanvas();
        new GameObject("Observer").AddComponent<ObserverBehaviour>();
        new GameObject("ObserverCamera").AddComponent<ObserverKillCameraBehaviour>();
        s = BattleScene.Build();
        Object.Destroy(s.Enemy.gameObject);
        Props(s.AddShip("Bob", new Vector3(50f, 0f, 0f), false, 0))["FRAG_SCORE"] = 3;
        carl = s.AddShip("Carl", new Vector3(-50f, 0f, 0f), false, 1);
        Props(carl)["FRAG_SCORE"] = 5;
        s.Run(0.5f);
        s.Player.IsObserver = true;
        s.Run(0.1f);
        return hud;
    }

    [Fact]
    public void B17_ObserverPanelShowsWatchedPlayerTeamTotalsAndBlocksFire()
    {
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

        ui.ChangeBlock();
        Assert.Equal(false, room["block"]);
        Assert.Equal("БЛОК ОРУЖИЯ: <color=red>ВЫКЛЮЧЕН</color>", ui._block.text);
    }

    [Fact]
    public void B17_ShownTeamTotalNeverDropsAndCatchesUpByOne()
    {
        UiObserver ui = Observing(out BattleScene s, out VehShip carl)._observer;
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
        var box = new GameObject("MessageBox").AddComponent<MainMenuUiMessageBox>();
        box._window = new GameObject("Window");
        box._titleText = box._messageText = Panel<Text>(box._window, "Text");
        box._acceptButton = box._cancelButton = box._closeButton = Panel<Button>(box._window, "Button");

        ui.NextPlayer();
        s.Run(0.02f);
        Assert.Equal("Carl", ui._playerNameText.text);
        Assert.Equal("<color=red>Team Bravo</color>", ui._team.text);

        ui.ChangeToOtherTeam();
        box.OnCancelClick();
        Assert.Equal(1, Props(carl)["team"]);
        ui.ChangeToOtherTeam();
        box.OnAcceptClick();
        Assert.Equal(0, Props(carl)["team"]);
        Assert.True(carl.GetComponent<Targetable>()._isAllyForLocalPlayer);
        s.Run(0.02f);
        Assert.Equal("<color=green>Team Alpha</color>", ui._team.text);
    }
    static VehicleNavigator Navigator(BattleScene s)
    {
        var nav = Panel<VehicleNavigator>(s.Player.gameObject, "Navigator");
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
        MeshRenderer arrow = Panel<MeshRenderer>(nav.gameObject, "Arrow");
        Collider hit = arrow.gameObject.AddComponent<SphereCollider>();
        s.Run(0.1f);
        Assert.Same(s.Enemy.gameObject, nav.GetTarget());
        Assert.True(Vector3.Angle(nav.transform.forward, s.Enemy.transform.position - nav.transform.position) < 2f);

        nav.Activate(false);
        Assert.False(arrow.enabled);
        Assert.False(hit.enabled);
    }

    [Theory]
    [InlineData(RoundType.BB_TEAMDEATHMATCH, false, "Enemy")]
    [InlineData(RoundType.BB_SURVIVAL, false, null)]
    [InlineData(RoundType.BB_SURVIVAL, true, "Objective")]
    public void B19_NavigatorTargetByRoundAndMission(RoundType round, bool mission, string target)
    {
        BattleScene s = BattleScene.Build();
        s.Mode._roundType = round;
        VehicleNavigator nav = Navigator(s);
        if (mission)
        {
            nav.Mission = new GameObject("Mission").AddComponent<BB_Mission>();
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
        tv.transform.SetParent(s.MissileBulletPrefab.transform, false);
        tv.SetActive(false);
        tv.AddComponent<Camera>();
        WeapBulletTVCamera tvCam = tv.AddComponent<WeapBulletTVCamera>();
        tvCam._tvCamera = tv.GetComponent<Camera>();
        s.MissileBulletPrefab.GetComponent<WeapBullet>()._tvCamera = tvCam;
        var ui = new GameObject("TVMissileUi").AddComponent<UiPlayerTVMissileController>();
        ui._view = new GameObject("View");
        ui._view.SetActive(false);

        s.Run(2.5f);
        s.Player._controlFireSecodary = true;
        s.Run(0.1f);
        Assert.NotNull(ui.CurrentCamera);
        Assert.NotSame(tvCam, ui.CurrentCamera);
        Assert.True(ui.CurrentCamera._tvCamera.gameObject.activeInHierarchy);
        Assert.True(ui._view.activeSelf);
        s.Player._controlFireSecodary = false;
        s.Run(7f);
        Assert.False(ui._view.activeSelf);
    }
}
