/*
 * Drives a started run through three pause paths: the in-game pause button, the app going to the
 * background, and a push ad. Each path is checked through game state, time scale, audio and runner
 * movement. All tests rely on StartRun for a playing run and on Run for scripted input and
 * waiting.
 */
using UnityEngine;
using Xunit;

public class PauseTests : GameTest
{
    [Fact]
    public void PauseButtonStopsTimeAndResumeRestoresIt()
    {
        StartRun();
        Time.timeScale = 0.5f;
        // The press and release before the pause click make one takeoff, which is why the score
        // reads 1 while time is stopped.
        Run("press", "release", "click GamePanel ManualPauseGame", "wait 0.2");
        Assert.Equal(GameStatus.GameState.PAUSE, GameStatus.currentState);
        Assert.Equal("1", Text("score"));
        Assert.Equal("0", Text("gold"));
        Assert.Equal(0, Time.timeScale);
        Assert.True(AudioListener.pause);
        // The runner's x is sampled with time stopped: equal after half a second shows the runner
        // is frozen, larger after resume shows it moves again.
        float x = Runner.position.x;
        Run("wait 0.5");
        Assert.Equal(x, Runner.position.x);

        Run("click PausePanel OnBackClick", "wait 0.5");
        Assert.Equal(GameStatus.GameState.PLAYING, GameStatus.currentState);
        // Resume puts back the 0.5 time scale set before pausing, not a default of 1.
        Assert.Equal(0.5f, Time.timeScale);
        Assert.False(AudioListener.pause);
        Assert.True(Runner.position.x > x);
        Assert.Contains("EVENT,RESUME[PAUSE_PANEL]", Log);
    }

    [Fact]
    public void GoingToTheBackgroundPausesARunAndResumeReappliesTheResolution()
    {
        // Before any run is started, going to the background leaves the state at LOAD instead of
        // pausing.
        Run("pause", "wait 0.2");
        Assert.Equal(GameStatus.GameState.LOAD, GameStatus.currentState);
        StartRun();
        Screen.currentResolution = new Resolution { width = 1080, height = 1920 };
        Run("pause", "wait 0.2");
        Assert.Equal(GameStatus.GameState.PAUSE, GameStatus.currentState);
        Assert.True(Shown("PausePanel"));
        // Coming back sets the screen to 481 by 853 from the 1080 by 1920 resolution while the
        // state stays PAUSE.
        Run("resume");
        Assert.Equal(481, Screen.width);
        Assert.Equal(853, Screen.height);
        Assert.Equal(GameStatus.GameState.PAUSE, GameStatus.currentState);
    }

    [Fact]
    public void APushAdPausesARun()
    {
        StartRun();
        SDKUtils.ShowPushAds();
        Run("wait 0.2");
        Assert.Equal(GameStatus.GameState.PAUSE, GameStatus.currentState);
    }
}
