/*
 * Checks main-menu components one at a time: the tournament loadout pickers, server-list rows, the
 * menu state switch, custom tabs and tab panels, the highlighter, the alpha tween, the GUI draw
 * helpers and the Test1 sort logger. Factories build items, arrow buttons, rows and tabs with only
 * the fields the component reads, and EngineHost frames let Start-time logic run. The tournament
 * defaults are static and are rewritten by arrow clicks, so Dispose puts them back before the base
 * scene teardown.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using CaltaTix.Legion.UI;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Style = TweenAlpha_StandartGUI.TweenStyle;
using State = MainMenuUiState.UserInterfaceState;

// M14-M20 menu jobs.
public class MenuTests : SceneTest, IDisposable
{
    /// <summary>
    /// The static defaults and build type outlive a test, and the M14 tests change them. Resetting
    /// them here keeps each test starting from item_f14, item_h_gau16 and m101dbx.
    /// </summary>
    public new void Dispose()
    {
        MainMenuUiTournament.DefaultAicraft = "item_f14"; MainMenuUiTournament.DefaultGun = "item_h_gau16";
        MainMenuUiTournament.DefaultMissiles = "m101dbx";
        TournamentBuildType.Type = TournamentBuildTypeEnum.STANDART;
        base.Dispose();
    }

    /// <summary>
    /// Ships get a Ship component and every other class gets a VehWeapon. The BB_Item shows "name_"
    /// plus the id and has an icon sprite named by the id, so tests can tell from the text and
    /// image which item is selected.
    /// </summary>
    static GameObject Item(string id, ItemClass cls)
    {
        var go = new GameObject(id);
        EngineHost.MarkPrefab(go);
        if (cls == ItemClass.SHIP) go.AddComponent<Ship>(); else go.AddComponent<VehWeapon>();
        var item = go.AddComponent<BB_Item>();
        item._dbIdx = id; item._displayName = "name_" + id; item._itemClass = cls; item._icon = new Sprite(id);
        return go;
    }

    static ArrowButton Arrow(string name)
    {
        var b = new GameObject(name).AddComponent<ArrowButton>();
        b._contentText = Ui<Text>(name + "Text");
        return b;
    }


    /// <summary>
    /// The first item of each kind matches the defaults restored in Dispose, so the initial
    /// selection is expected at index 0.
    /// </summary>
    static MainMenuUiTournamentOptions Tournament()
    {
        var data = Ui<BB_LodoutData>("Loadout");
        data.Ships = new[] { Item("item_f14", ItemClass.SHIP), Item("item_f15", ItemClass.SHIP) };
        data.PrimaryWeapons = new[] { Item("item_h_gau16", ItemClass.PRIMARYWEAPON), Item("item_gun2", ItemClass.PRIMARYWEAPON) };
        data.SecondaryWeapons = new[] { Item("m101dbx", ItemClass.SECONDARYWEAPON), Item("m2", ItemClass.SECONDARYWEAPON) };
        var o = Ui<MainMenuUiTournamentOptions>("Tournament");
        o.AircraftArrowButton = Arrow("Aircraft"); o.AicraftImage = Ui<Image>("AircraftIcon");
        o.GunArrowButton = Arrow("Gun"); o.GunImage = Ui<Image>("GunIcon");
        o.MissilesArrowButton = Arrow("Missiles"); o.MissilesImage = Ui<Image>("MissilesIcon");
        return o;
    }

    /// <summary>
    /// Gives the item ids in the arrow's content order, to check listing order.
    /// </summary>
    static string[] Names(ArrowButton b) { return b.Content.Select(c => c.Name).ToArray(); }

    [Fact]
    public void M14_OptionsListItemsByKindPreselectDefaultsAndArrowsStep()
    {
        var o = Tournament();
        // One frame lets the options fill each arrow, by item class and in loadout order, and
        // preselect the current defaults.
        EngineHost.Frame();
        Assert.Equal(new[] { "item_f14", "item_f15" }, Names(o.AircraftArrowButton));
        Assert.Equal(new[] { "item_h_gau16", "item_gun2" }, Names(o.GunArrowButton));
        Assert.Equal(new[] { "m101dbx", "m2" }, Names(o.MissilesArrowButton));
        Assert.Equal("name_item_f14", o.AircraftArrowButton._contentText.text);
        Assert.Equal("item_f14", o.AicraftImage.sprite.name);

        // Stepping an arrow updates its text and image and also writes the new id into the static
        // default. With two guns, a left step from the first gun also lands on item_gun2.
        o.AircraftArrowButton.OnRightArrowClick();
        Assert.Equal("name_item_f15", o.AircraftArrowButton._contentText.text);
        Assert.Equal("item_f15", o.AicraftImage.sprite.name);
        Assert.Equal("item_f15", MainMenuUiTournament.DefaultAicraft);
        o.GunArrowButton.OnLeftArrowClick();
        Assert.Equal("item_gun2", MainMenuUiTournament.DefaultGun);
        Assert.Equal("item_gun2", o.GunImage.sprite.name);
    }

    [Fact]
    public void M14_DefaultNotInListSelectsNothing()
    {
        // A default missing from the list leaves the gun image empty, and the stored default is
        // not overwritten by any other item.
        MainMenuUiTournament.DefaultGun = "item_gone";
        var o = Tournament();
        EngineHost.Frame();
        Assert.Null(o.GunImage.sprite);
        Assert.Equal("item_gone", MainMenuUiTournament.DefaultGun);
    }

    [Fact]
    public void M14_StatusHiddenOutsideTournamentBuild()
    {
        var go = new GameObject("Status");
        go.AddComponent<MainMenuUiStatusByTournament>();
        // After one frame, the status object has switched itself off.
        EngineHost.Frame();
        Assert.False(go.activeSelf);
    }

    static FindGamesServerItem Row()
    {
        var levels = Ui<LevelSystem>("Levels");
        // The "Unknown" level is the one a room without a level maps to; each sprite name is lower
        // case so the image can be checked.
        levels._levels.Add(new Level { _name = "Unknown", _serverImage = new Sprite("unknown") });
        levels._levels.Add(new Level { _name = "Desert", _serverImage = new Sprite("desert") });
        var row = Ui<FindGamesServerItem>("Row");
        row.Name = Ui<Text>("Name"); row.Map = Ui<Text>("Map");
        row.MatchType = Ui<Text>("Type"); row.CountOfPlayers = Ui<Text>("Count");
        row.MapImage = Ui<Image>("MapImage"); row.Password = Ui<Image>("Lock");
        return row;
    }

    [Fact]
    public void M15_RowShowsRoomAndClickJoinsIt()
    {
        var row = Row();
        Ui<MainMenuUiFindGames>("FindGames");
        // The room's properties drive the row: level "Desert" gives the map name and image, prop 2
        // gives the match type text, and a non-empty password shows the lock. The room is added to
        // the host first so that TryJoin can find it.
        var room = new RoomInfo("Alpha", new Hashtable { { "level", "Desert" }, { "prop", 2 }, { "password", "x" } }) { playerCount = 3, maxPlayers = 8 };
        PhotonNetwork.HostAddRoom(room);
        // The lock is switched off before Reference is set, so its active state afterwards comes
        // from the password check.
        row.Password.gameObject.SetActive(false);
        row.Reference = room;
        Assert.Equal("Alpha", row.Name.text);
        Assert.Equal("Desert", row.Map.text);
        Assert.Equal("BB_TEAMDEATHMATCH", row.MatchType.text);
        Assert.Equal("3/8", row.CountOfPlayers.text);
        Assert.Equal("desert", row.MapImage.sprite.name);
        Assert.True(row.Password.gameObject.activeSelf);

        row.TryJoin();
        Assert.Equal("Alpha", PhotonNetwork.room.name);
    }

    [Fact]
    public void M15_RoomWithoutLevelShowsUnknownMapAndTournament()
    {
        var row = Row();
        // A room with no level falls back to "Unknown" and its image. The tournament flag gives a
        // red TOURNAMENT label, and an empty password keeps the lock hidden.
        row.Reference = new RoomInfo("Beta", new Hashtable { { "tournament", true }, { "password", "" } });
        Assert.Equal("Unknown", row.Map.text);
        Assert.Equal("unknown", row.MapImage.sprite.name);
        Assert.Equal("TOURNAMENT", row.MatchType.text);
        Assert.Equal(Color.red, row.MatchType.color);
        Assert.False(row.Password.gameObject.activeSelf);
    }

    [Fact]
    public void M16_ChangeStateSetsStateAndStoresFadeFlag()
    {
        var s = Ui<MainMenuUiState>("State");
        s.ChangeState(State.Multiplayer, false);
        Assert.Equal(State.Multiplayer, s.UiState);
        Assert.False(s.GetFadeoutChangeState());
        // When the second argument is left out, the stored fade flag becomes true.
        s.ChangeState(State.Multiplayer);
        Assert.True(s.GetFadeoutChangeState());
    }

    /// <summary>
    /// Each tab holds its Toggle and background on its own object, with the text on a separate one.
    /// A null group leaves the toggle ungrouped.
    /// </summary>
    static CustomTab Tab(Transform parent, ToggleGroup group)
    {
        var go = new GameObject("Tab");
        go.transform.SetParent(parent);
        go.AddComponent<Toggle>().group = group;
        var tab = go.AddComponent<CustomTab>();
        tab._background = go.AddComponent<Image>();
        tab._text = Ui<Text>("TabText");
        return tab;
    }

    static CustomTabs Tabs(int count, out ToggleGroup group)
    {
        var root = new GameObject("Tabs");
        group = root.AddComponent<ToggleGroup>();
        var tabs = root.AddComponent<CustomTabs>();
        tabs._customTabs = new List<CustomTab>();
        for (int i = 0; i < count; i++) tabs._customTabs.Add(Tab(root.transform, group));
        return tabs;
    }

    [Fact]
    public void M17_OpenCustomTabTurnsOnlyThatTabOnAndSwapsItsColours()
    {
        var tabs = Tabs(3, out ToggleGroup group);
        EngineHost.Frame();
        // Opening tab 1 turns on only its toggle and Active flag. The active tab gets a white
        // background and the inactive ones white text, so the colours swap by state.
        tabs.OpenCustomTab(1);
        EngineHost.Frame();
        for (int i = 0; i < 3; i++)
        {
            Assert.Equal(i == 1, tabs._customTabs[i].GetComponent<Toggle>().isOn);
            Assert.Equal(i == 1, tabs._customTabs[i].Active);
        }
        Assert.Equal(Color.white, tabs._customTabs[1]._background.color);
        Assert.Equal(Color.white, tabs._customTabs[0]._text.color);

        // Turning every toggle off through the group does not clear the Active flag of tab 1.
        group.SetAllTogglesOff();
        EngineHost.Frame();
        Assert.True(tabs._customTabs[1].Active);
    }

    [Fact]
    public void M17_TabPanelShowsThePageOfTheActiveToggle()
    {
        Tabs(3, out ToggleGroup group);
        var pages = new GameObject("Pages");
        var pageTabs = Enumerable.Range(0, 3).Select(i => Tab(pages.transform, null)).ToArray();
        var go = new GameObject("Panel");
        // The panel is created inactive so that its pages container and group can be assigned
        // before it enables.
        go.SetActive(false);
        var panel = go.AddComponent<TabPanel>();
        panel._pagesContainer = pages; panel._toggleGroup = group;
        go.SetActive(true);

        // Opening page 2 leaves only that page object active, and only that page is marked Active.
        panel.OpenCustomTab(2);
        EngineHost.Frame();
        for (int i = 0; i < 3; i++)
        {
            Assert.Equal(i == 2, pageTabs[i].gameObject.activeSelf);
            Assert.Equal(i == 2, pageTabs[i].Active);
        }
    }

    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public void M18_HighlighterStartsAtDefaultAndPushesChanges(bool byDefault)
    {
        var go = new GameObject("Entry");
        var h = go.AddComponent<HighlighterUi>();
        h._animator = go.AddComponent<Animator>();
        // The animator starts with the opposite value, so after one frame the bool can only match
        // _stateAsDefault if the highlighter applied it.
        h._animator.SetBool("Highlight", !byDefault);
        h._stateAsDefault = byDefault;
        EngineHost.Frame();
        Assert.Equal(byDefault, h._animator.GetBool("Highlight"));
        // Setting State writes to the animator at once, with no frame in between.
        h.State = !byDefault;
        Assert.Equal(!byDefault, h._animator.GetBool("Highlight"));
    }

    [Theory]
    [InlineData(Style.Once, 0f, false)]
    [InlineData(Style.Loop, 1f, false)]
    [InlineData(Style.PinPong, 1f, false)]
    [InlineData(Style.PinPong3, 1f, true)]
    public void M18_TweenFadesAlphaKeepingColourThenHoldsRestartsOrStops(Style style, float alpha, bool removed)
    {
        var go = new GameObject("Blink");
        // The object stays inactive until the tween is configured. It then fades from the red
        // image's alpha towards 0 at speed 1.
        go.SetActive(false);
        var img = go.AddComponent<Image>();
        img.color = Color.red;
        var tw = go.AddComponent<TweenAlpha_StandartGUI>();
        tw.Style = style; tw.To = 0f; tw.Speed = 1f; tw.PingPongIterationMax = 1;
        go.SetActive(true);

        EngineHost.Frame(0.5f);
        // Halfway through, alpha is 0.5 and the red is kept. At 1 s each style gives the listed
        // alpha, and only PinPong3, with one iteration allowed, removes its own component.
        Assert.Equal(new Color(1f, 0f, 0f, 0.5f), img.color);
        EngineHost.Frame(0.5f);
        Assert.Equal(new Color(1f, 0f, 0f, alpha), img.color);
        Assert.Equal(removed, img.GetComponent<TweenAlpha_StandartGUI>() == null);
    }

    [Fact]
    public void M19_CustomColourAndCentredDrawing()
    {
        Ui<BB_GUI>("GUI");
        // The colour returned is opaque and is also set as the current GUI colour.
        Color c = BB_GUI.instance.SetCustomColor(0.2f, 0.4f, 0.6f);
        Assert.Equal(new Color(0.2f, 0.4f, 0.6f, 1f), c);
        Assert.Equal(c, GUI.color);

        // Both draws place the 65 × 40 texture centred on (100, 50): 100 − 32 = 68 and 50 − 20 =
        // 30. They differ only in scale mode.
        var tex = new Texture(65, 40);
        BB_GUI.instance.DrawElement(tex, 100, 50);
        BB_GUI.instance.DrawElementCenter(tex, 100, 50);
        Assert.Equal(new[] { ScaleMode.ScaleToFit, ScaleMode.ScaleAndCrop }, GUI.Drawn.Select(d => d.scaleMode));
        foreach (GUI.DrawCall d in GUI.Drawn)
        {
            Assert.Same(tex, d.image);
            Assert.Equal(c, d.color);
            Assert.Equal(new[] { 68f, 30f, 65f, 40f }, new[] { d.position.x, d.position.y, d.position.width, d.position.height });
        }
    }

    /// <summary>
    /// Captures console output while run executes, restores the previous writer even if run throws,
    /// and returns the non-empty lines.
    /// </summary>
    static string[] Logged(Action run)
    {
        TextWriter old = Console.Out;
        var log = new StringWriter();
        Console.SetOut(log);
        try { run(); } finally { Console.SetOut(old); }
        return log.ToString().Split(new[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries);
    }

    [Fact]
    public void M20_Test1LogsValuesAndWhetherTheyAreSorted()
    {
        // The last logged line holds the values joined by underscores with a trailing one. There
        // must be 10 values in −100..99, and the logged verdict must agree with whether they are
        // actually in order.
        string[] lines = Logged(() => { Ui<Test1>("Test1"); EngineHost.Frame(); });
        Assert.Contains("SORTING ENABLED!", lines);
        int[] values = lines.Last().TrimEnd('_').Split('_').Select(int.Parse).ToArray();
        Assert.Equal(10, values.Length);
        Assert.All(values, v => Assert.InRange(v, -100, 99));
        bool sorted = values.SequenceEqual(values.OrderBy(v => v));
        Assert.Contains(sorted ? "Yes, is sorted" : "Error, is not sorted", lines);
    }

    [Theory]
    [InlineData(new[] { -5, 0, 0, 7 }, "Yes, is sorted")]
    [InlineData(new[] { 3, 1, 2 }, "Error, is not sorted")]
    public void M20_CheckSortComparesWithSortedCopy(int[] values, string verdict)
    {
        var t = Ui<Test1>("Test1");
        // CheckSort is reached through SendMessage. The array is unchanged afterwards, so the
        // check compares against a sorted copy. Equal neighbours such as 0, 0 still count as
        // sorted.
        int[] before = (int[])values.Clone();
        Assert.Contains(verdict, Logged(() => t.SendMessage("CheckSort", values)));
        Assert.Equal(before, values);
    }
}
