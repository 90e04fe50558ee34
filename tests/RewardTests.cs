/*
 * Covers how round rewards are credited and shown. Round creates a wallet holding SOFT and
 * EXPIRIENCE, plus a tracker with a "Kill" reward, and earns that reward once per kill. The wallet
 * and tracker fields are shared with Coins and the later assertions. The remaining tests build the
 * double-award window, the reward row, the reach message window, the level widget, the round stats
 * checker and statistic fields against this state and check their texts, visibility and callbacks.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;
using Xunit;
using static CurrencyType;

public class RewardTests : SceneTest
{
    CurrencyBehaviour wallet;
    RewardTracker tracker;

    /// <summary>
    /// Reads from the wallet built by Round, so Round must run first.
    /// </summary>
    int Coins(CurrencyType type = SOFT) { return wallet.GetCurency(type).Value; }

    // After a round: the "Kill" reward (50 coins, 5 xp) earned `kills` times at `level`, credited at once.
    void Round(int kills, int level = 1)
    {
        wallet = Ui<CurrencyBehaviour>("wallet");
        wallet._currencies.Add(new Currency { Type = SOFT });
        wallet._currencies.Add(new Currency { Type = EXPIRIENCE });
        tracker = Ui<RewardTracker>("tracker");
        tracker._rewards.Add(new RewardItem("Kill", 0) { _icon = new Sprite("kill"), _displayMultiplayer = true, _EarningMoney = new List<CurrencyCost> { new CurrencyCost { Type = SOFT, Cost = 50 }, new CurrencyCost { Type = EXPIRIENCE, Cost = 5 } } });
        for (int i = 0; i < kills; i++)
            tracker.AddReward("Kill", level, true);
    }

    [Fact]
    public void M12_KillRewardsCreditBaseTimesLevelAndSumTimesCount()
    {
        // At level 3 each kill gives 50 × 3 = 150 coins and 5 × 3 = 15 xp; two kills make 300
        // coins and 30 xp. The stored earning entry keeps the base 50.
        Round(2, 3);
        Assert.Equal(300, Coins());
        Assert.Equal(30, Coins(EXPIRIENCE));
        Assert.Equal(300, Ui<MainMenuUiRewardCalculatorBehaviour>("calc").GetTotalCoinsAward());
        Assert.Equal(50, tracker.GetRewards()[0].GetEarnings()[0].Cost);
    }

    [Fact]
    public void M12_RewardValueTakesTheFirstEntryOfTheTypeOrZero()
    {
        // Neither entry sets a Type, and SOFT returns the first one, 50 rather than 70. HARD
        // matches no entry and yields 0.
        var r = new RewardItem("Kill", 1) { _EarningMoney = new List<CurrencyCost> { new CurrencyCost { Cost = 50 }, new CurrencyCost { Cost = 70 } } };
        Assert.Equal(50, (int)r.GetRewardValue(SOFT));
        Assert.Equal(0, (int)r.GetRewardValue(HARD));
    }

    MainMenuUiDoubleAwardWindow DoubleAward(ShowResult ad)
    {
        // Three level-1 kills credit 150 coins before the ad runs. The ad result is fixed
        // beforehand, and the window sits under the calculator so that closing it can hide that
        // parent.
        Round(3);
        Ui<AdsMediationBehaviour>("ads");
        Advertisement.SetResultForTest(ad);
        var w = Ui<MainMenuUiDoubleAwardWindow>("double", Ui<MainMenuUiRewardCalculatorBehaviour>("calc"));
        w._doubleButton = Ui<Button>("button", w);
        w._doubleHighlight = Ui<Image>("highlight", w);
        w._doubleRewardCalculationText = Ui<Text>("text", w);
        (w._doubleRewardRectTransform = Ui<RectTransform>("x2", w)).gameObject.SetActive(false);
        w.OnCallDoubleAward();
        return w;
    }

    [Fact]
    public void M10_DoubleAwardAfterAFinishedAdShowsX2AndAddsTheCoinsAgain()
    {
        var w = DoubleAward(ShowResult.Finished);
        // A finished ad credits the 150 again, for 300 in all. The text shows the doubled sum and
        // the button is disabled so the award cannot be taken twice.
        Assert.Equal(300, Coins());
        Assert.Equal("You got <size=104>150</size> x2 = <size=104><color=yellow>300</color></size> coins", w._doubleRewardCalculationText.text);
        Assert.False(w._doubleButton.interactable);
        w.OnClickClose();
        Assert.False(w._doubleRewardRectTransform.gameObject.activeSelf);
        Assert.False(w.transform.parent.gameObject.activeSelf);
    }

    [Fact]
    public void M10_FailedAdGivesNoDoubleAward()
    {
        var w = DoubleAward(ShowResult.Failed);
        // A failed ad adds nothing and the x2 marker stays hidden, but closing still hides the
        // parent.
        Assert.Equal(150, Coins());
        Assert.False(w._doubleRewardRectTransform.gameObject.activeSelf);
        w.OnClickClose();
        Assert.False(w.transform.parent.gameObject.activeSelf);
    }

    [Fact]
    public void M11_RewardRowShowsNameLevelCountAndHighlightPlaysItsSound()
    {
        Ui<BB_AudioSys>("audio");
        Ui<Camera>("camera").tag = "MainCamera";
        var row = Ui<MainMenuUiRewardItem>("row");
        row._icon = Ui<Image>("icon", row);
        row._name = Ui<Text>("name", row);
        row._count = Ui<Text>("count", row);
        row._animation = row.gameObject.AddComponent<Animator>();
        row._rewardReciveSound = new AudioClip("ding", 1f);
        // Level 3 appears in the name, and two kills give the count 2.
        Round(2, 3);
        row.RewarItem = tracker.GetRewards()[0];

        Assert.Equal("Kill(3 lvl)", row._name.text);
        Assert.Equal("<color=white><size=16>x</size></color> 2", row._count.text);
        Assert.Equal("kill", row._icon.sprite.name);
        // Highlighting plays the receive sound through the audio system, leaving exactly one
        // AudioSource. Highlight(false) clears the Selected bool.
        row.Highlight();
        row.Highlight(false);
        Assert.False(row._animation.GetBool("Selected"));
        Assert.Equal("ding", Assert.Single(Object.FindObjectsOfType<AudioSource>()).clip.name);
        // A level-1 reward shows only its name, with no level suffix.
        row.RewarItem = new RewardItem("Landing", 1);
        Assert.Equal("Landing", row._name.text);
    }

    [Fact]
    public void M11_ReachWindowShowsTheMessageForTwoSecondsThenRunsTheCallbackOnce()
    {
        var w = Ui<MainMenuUiRewardItemReachWindow>("reach");
        w._windowRectTransform = Ui<RectTransform>("window", w);
        w._titleText = Ui<Text>("title", w);
        w._descriptionText = Ui<Text>("description", w);
        w._icon = Ui<Image>("icon", w);
        int calls = 0;
        w.StartMessage(new RewardMessage("Rank up", "Rank 2", new Sprite("r2")), () => calls++);

        Assert.Equal("Rank up", w._titleText.text);
        // At 1.9 s the callback has not run and the window is open. By 2.1 s it has run once and
        // the window is closed. A later message with a null callback leaves the count at 1.
        EngineHost.Frames(19, 0.1f);
        Assert.Equal(0, calls);
        Assert.True(w._windowRectTransform.gameObject.activeSelf);
        EngineHost.Frames(2, 0.1f);
        Assert.Equal(1, calls);
        Assert.False(w._windowRectTransform.gameObject.activeSelf);
        w.StartMessage("a", "b", null, null);
        EngineHost.Frames(21, 0.1f);
        Assert.Equal(1, calls);
    }

    [Fact]
    public void M11_LevelWidgetShowsTheRankIconLevelAndItsExperience()
    {
        var info = Ui<BB_PlayerInfo>("player");
        info._rankExpiriences.AddRange(new[] { 0, 1000 });
        info._rankIcons.AddRange(new[] { new Sprite("r1"), new Sprite("r2") });
        var l = Ui<MainMenuUiRewardLevelWidget>("level");
        l._levelImage = Ui<Image>("image", l);
        l._levelText = Ui<Text>("level", l);
        l._levelExpiriencesCap = Ui<Text>("cap", l);
        // Level 2 uses the second entries: icon r2 and experience cap 1000.
        l.SetLevel(2);
        Assert.Equal("r2", l._levelImage.sprite.name);
        Assert.Equal("2", l._levelText.text);
        Assert.Equal("1000", l._levelExpiriencesCap.text);
    }

    [Theory]
    [InlineData(-1, false)]
    [InlineData(0, false)]
    [InlineData(1, true)]
    public void M11_RoundStatsPanelOpensOnlyWhenTheTrackerHoldsRewards(int kills, bool shown)
    {
        // For −1 no Round runs, so no tracker exists at all. For 0 the tracker exists but holds
        // nothing, and only 1 kill opens the panel.
        if (kills >= 0) Round(kills);
        var c = Ui<MainMenuUiRewardsChecker>("checker");
        (c._roundStatsRectTransform = Ui<RectTransform>("stats", c)).gameObject.SetActive(false);
        EngineHost.Frame();
        Assert.Equal(shown, c._roundStatsRectTransform.gameObject.activeSelf);
    }

    Text Field(StatisticFieldType type, string parameter, int kills = 7, int deaths = 2)
    {
        var stats = Ui<StatisticTracker>("stats");
        stats.AddStatisticValue("Kills", kills);
        stats.AddStatisticValue("Deaths", deaths);
        var f = Ui<StatisticField>("field");
        f._type = type;
        f._statisticTrackerParametr = parameter;
        (f._valueText = Ui<Text>("value", f)).text = "-";
        f.Initialization(stats);
        return f._valueText;
    }

    [Fact]
    public void M13_StatisticFieldShowsTheTrackedValue()
    {
        Assert.Equal("7", Field(StatisticFieldType.STANDART, "Kills").text);
    }

    [Theory]
    [InlineData(7, 2, "3", true)]
    [InlineData(1, 2, "0", false)]
    [InlineData(5, 0, "5", true)]
    [InlineData(123456, 1, "1234", true)]
    public void M13_KillDeathRatioIsTruncatedCutToFourCharsAndRedBelowOne(int kills, int deaths, string text, bool green)
    {
        // The ratio is cut to a whole number and then to four characters: 7/2 gives "3" green, 1/2
        // gives "0" red, 123456/1 gives "1234". With 0 deaths the kills, 5, are shown.
        var kd = Field(StatisticFieldType.KD, null, kills, deaths);
        Assert.Equal(text, kd.text);
        Assert.Equal(green ? Color.green : Color.red, kd.color);
    }

    [Fact]
    public void M13_StatisticFieldSkipsANullTrackerOrNoParameterAndThrowsForAnUnknownOne()
    {
        // An empty parameter, and then a null tracker, both leave "-". An unknown parameter throws
        // NullReferenceException with the message "stats is broken".
        Assert.Equal("-", Field(StatisticFieldType.STANDART, "").text);
        var f = Object.FindObjectOfType<StatisticField>();
        f.Initialization(null);
        Assert.Equal("-", f._valueText.text);
        f._statisticTrackerParametr = "Assists";
        Assert.Equal("stats is broken", Assert.Throws<System.NullReferenceException>(() => f.Initialization(Object.FindObjectOfType<StatisticTracker>())).Message);
    }
}
