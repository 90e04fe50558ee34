/*
 * Helpers for tests that run against one shared in-memory scene. Test parallelization is turned
 * off for the assembly because each test works on the same static EngineHost scene. The base class
 * clears that scene on construction and on Dispose. Helpers build scene objects the way a level
 * file would hold them: a named GameObject carrying one component, optionally parented. MessageBox
 * and BattleHud wire together the larger UI pieces that other tests click or read.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Every test starts from an empty scene, as a freshly loaded level would be.
public abstract class SceneTest : IDisposable
{
    /// <summary>
    /// Clearing here as well as in Dispose means a test starts empty whatever ran before, and the
    /// database is put in offline mode for every test.
    /// </summary>
    protected SceneTest()
    {
        EngineHost.Clear();
        GlobalSettings.DatabaseMode = DatabaseMode.OFFLINE;
    }

    public void Dispose()
    {
        EngineHost.Clear();
    }

    // A scene object with one component, as the scene file holds it.
    protected static T Ui<T>(string name, Component parent = null) where T : Component
    {
        // Each call makes a new GameObject, so two calls with the same name give two separate
        // objects.
        GameObject go = new GameObject(name);
        // With no parent the object stays at the scene root; with worldPositionStays false a child
        // keeps its default local transform under the parent.
        if (parent != null)
            go.transform.SetParent(parent.transform, false);
        return go.AddComponent<T>();
    }

    // The menu's message box, its window hidden until a message comes, accept wired to its button.
    protected static MainMenuUiMessageBox MessageBox()
    {
        MainMenuUiMessageBox box = Ui<MainMenuUiMessageBox>("MessageBox");
        // The window is a separate root object rather than a child of the box, and it starts
        // inactive, so an active window means a message was shown.
        box._window = new GameObject("Window");
        box._window.SetActive(false);
        box._titleText = Ui<Text>("Title", box);
        box._messageText = Ui<Text>("Message", box);
        box._acceptButton = Ui<Button>("Accept", box);
        box._cancelButton = Ui<Button>("Cancel", box);
        box._closeButton = Ui<Button>("Close", box);
        // Only accept gets a listener; cancel and close have none.
        box._acceptButton.onClick.AddListener(box.OnAcceptClick);
        return box;
    }

    // The battle's HUD canvas, built before the ships; kill camera, win status and observer
    // panel hidden until used.
    protected static HudSystemController BattleHud()
    {
        GameObject go = new GameObject("HudSystem");
        // The root stays inactive while its fields are filled; in Unity, components added to an
        // inactive GameObject do not wake until it is activated, so they see a fully wired HUD.
        go.SetActive(false);
        HudSystemController c = go.AddComponent<HudSystemController>();
        c.HudSystem = go.AddComponent<bl_HudManager>();
        c._hudAcircrafthud = Ui<UiPlayerAcircrafthud>("AircraftHud", c);
        c._hudAcircrafthud._altitudeWarning = new GameObject("AltitudeWarning");
        c._hudAcircrafthud._killEffect = Ui<UiKillEffect>("KillEffect", c);
        c._tournament = Ui<UiTournament>("Tournament", c);
        c._InputHandler = Ui<InputHandler>("Input", c);
        c._messageBoxExit = Ui<MainMenuUiExitFromMessageBox>("ExitBox", c);
        c._missileHighlighter = Ui<HighlighterUi>("MissileHighlighter", c);
        c._missileHighlighter._animator = c._missileHighlighter.gameObject.AddComponent<Animator>();
        c._killCamera = Ui<UiKillCamera>("KillCamera", c);
        c._killCamera.KillerName = Ui<Text>("Name", c._killCamera);
        c._killCamera.KillerRankText = Ui<Text>("Rank", c._killCamera);
        c._killCamera.KillerRank = Ui<Image>("RankIcon", c._killCamera);
        c._killCamera.KillerShip = Ui<Image>("ShipIcon", c._killCamera);
        c._UiWinStatus = Ui<UiWinStatus>("WinStatus", c);
        c._UiWinStatus._statusText = c._UiWinStatus.gameObject.AddComponent<Text>();
        GameObject ob = new GameObject("Observer");
        ob.transform.SetParent(go.transform, false);
        c._observer = ob.AddComponent<UiObserver>();
        c._observer._playerNameText = Ui<Text>("Name", c._observer);
        c._observer._team = Ui<Text>("Team", c._observer);
        c._observer._teamA = Ui<Text>("TeamA", c._observer);
        c._observer._TeamB = Ui<Text>("TeamB", c._observer);
        c._observer._block = Ui<Text>("Block", c._observer);
        // The three panels are hidden before the root is activated, so they start hidden when the
        // HUD wakes.
        foreach (Component hidden in new Component[] { c._killCamera, c._UiWinStatus, c._observer })
            hidden.gameObject.SetActive(false);
        go.SetActive(true);
        return c;
    }
}
