/*
 * Exercises the survival-mode wave UI and three small timed helpers in an empty scene, with no
 * battle set up. SurvivalUi wires a UiGameMode to a root and a wave text that both start inactive,
 * so any later active state must come from the UI reacting to the game mode. Each test then adds a
 * mode or helper and steps EngineHost by counted frames of fixed length, checking text, activity
 * and destruction at chosen totals.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// B18 survival UI and B21 helpers: no battle scene needed.
public class HelperTests : SceneTest
{
    /// <summary>
    /// Root and text are switched off here so that a true activeSelf in a test shows the UI turned
    /// them on, not the builder.
    /// </summary>
    static UiGameMode SurvivalUi(out GameObject root, out Text text)
    {
        var ui = Ui<UiGameMode>("UiGameMode");
        root = new GameObject("SurvivalRoot");
        root.SetActive(false);
        text = Ui<Text>("WaveText");
        text.gameObject.SetActive(false);
        ui.SurvivalRoot = root.AddComponent<RectTransform>();
        ui.SurivalWaveText = text;
        return ui;
    }

    [Fact]
    public void B18_SurvivalCountsDownThenShowsWaveBanner()
    {
        SurvivalUi(out GameObject root, out Text text);
        var mode = Ui<GameModeSurvival>("Mode");
        // With a 2 s start time and 0.25 s frames, the text reads 2 after 0.25 s, 1 after 1.25 s,
        // and the wave banner after 2.25 s. By 5.25 s the banner is hidden again.
        mode._startTime = 2;

        EngineHost.Frame(0.25f);
        Assert.True(root.activeSelf);
        Assert.True(text.gameObject.activeSelf);
        Assert.Equal("GAME STARTS IN <color=white>2</color>", text.text);

        EngineHost.Frames(4, 0.25f);
        Assert.Equal("GAME STARTS IN <color=white>1</color>", text.text);

        EngineHost.Frames(4, 0.25f);
        Assert.Equal("WAVE 1 STARTED", text.text);
        Assert.True(text.gameObject.activeSelf);

        EngineHost.Frames(12, 0.25f);
        Assert.False(text.gameObject.activeSelf);
    }

    [Fact]
    public void B18_OtherRoundTypeLeavesSurvivalUiOff()
    {
        SurvivalUi(out GameObject root, out Text text);
        // A base mode is not survival, so after 1.25 s the survival root and text must both still
        // be off.
        Ui<GameModeBase>("Mode");
        EngineHost.Frames(5, 0.25f);
        Assert.False(root.activeSelf);
        Assert.False(text.gameObject.activeSelf);
    }

    [Fact]
    public void B18_WaveBannerIsTypedWhenTextHasTypewriter()
    {
        UiGameMode ui = SurvivalUi(out GameObject root, out Text text);
        // The text is turned on and given a typewriter, then one frame runs so the effect is set
        // up before the banner arrives.
        text.gameObject.SetActive(true);
        text.gameObject.AddComponent<UiTypewriteEffect>();
        EngineHost.Frame();

        ui.OnWaveStarted(3);
        // With a typewriter present the banner is not written at once; 20 frames of 0.05 s, 1 s in
        // all, are enough to type "WAVE 3 STARTED" in full.
        Assert.Equal(string.Empty, text.text);
        EngineHost.Frames(20, 0.05f);
        Assert.Equal("WAVE 3 STARTED", text.text);
    }

    [Fact]
    public void B21_HelpersTimeOutFadeAndTurn()
    {
        var shell = Ui<TimeOutDestroy>("Shell");
        shell._delaytime = 0.5f;
        var flareGo = new GameObject("Flare");
        var lens = flareGo.AddComponent<LensFlare>();
        var fx = flareGo.AddComponent<TimeOutDestroyFlare>();
        fx._delaytime = 1f;
        fx.brithnessSpeed = 0.25f;
        var spinner = Ui<Turnable>("Spinner");
        spinner.vec = new Vector3(0f, 10f, 0f);

        // After 3 frames, 0.375 s in all, the shell with its 0.5 s delay still exists and the
        // flare has dropped by 0.25 per frame. The spinner has turned 3 × 10 = 30 degrees.
        EngineHost.Frames(3, 0.125f);
        Assert.True(shell);
        Assert.Equal(0.25f, shell.GetProcent(), 3);
        Assert.Equal(0.25f, lens.brightness, 3);
        Assert.Equal(30f, spinner.transform.eulerAngles.y, 2);

        // A fourth 0.125 s frame brings the total to 0.5 s, which destroys the shell and takes the
        // flare brightness to 0.
        EngineHost.Frame(0.125f);
        Assert.False(shell);
        Assert.Equal(0f, lens.brightness, 3);

        // Turnable turns by vec per frame whatever the frame's length.
        EngineHost.Frame(0.25f);
        // Five frames at 10 degrees each give 50, although this frame was twice as long.
        Assert.Equal(50f, spinner.transform.eulerAngles.y, 2);
        Assert.True(flareGo);
        // This frame brings the total to 1 s, which meets the flare's delay, so its object is
        // gone.
        EngineHost.Frame(0.25f);
        Assert.False(flareGo);
    }

    [Fact]
    public void B21_FlareFadeStopsAtZeroAndWorksWithoutLensWhenOff()
    {
        var lit = new GameObject("Lit");
        var lens = lit.AddComponent<LensFlare>();
        lens.brightness = 0.3f;
        var fx = lit.AddComponent<TimeOutDestroyFlare>();
        fx._delaytime = 10f;
        fx.brithnessSpeed = 0.2f;
        var plain = Ui<TimeOutDestroyFlare>("Plain");
        plain.flare = false;
        plain._delaytime = 0.25f;

        // Brightness falls 0.3, 0.1, −0.1 and is then held, so it stops after first reaching zero
        // or below. The plain object has flare off and no LensFlare, and is still destroyed once
        // its 0.25 s delay has run within 0.625 s.
        EngineHost.Frames(5, 0.125f);
        Assert.Equal(-0.1f, lens.brightness, 3);
        Assert.False(plain);
    }
}
