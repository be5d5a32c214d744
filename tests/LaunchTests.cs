/*
 * Checks the program's start-up through the GameTest harness: the timed load screen, the
 * first-launch help guide in the system language, the menu on later launches, and how the save
 * file is written, read back after Restart and parsed. Each test drives the game only through Host
 * script lines such as wait and click. It then checks the GameStatus state, the objects on screen,
 * the sounds played, the captured console log and the save text.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class LaunchTests : GameTest
{
    [Fact]
    public void FirstLaunchLoadsThenGuidesAndAsksForAds()
    {
        Assert.True(Shown("LoadPanel"));
        // At 0.9 s the loader is still showing and by 1.2 s it has handed over, which pins the
        // switch between those two times.
        Run("wait 0.9");
        Assert.Equal(GameStatus.GameState.LOAD, GameStatus.currentState);
        Run("wait 0.3");
        Assert.Equal(GameStatus.GameState.HELP, GameStatus.currentState);
        Assert.True(Shown("HelpPanel"));
        Assert.Contains("backgroundSound", Sounds());
        // The ad and push setup calls are checked as text written to the console, which GameTest
        // captures.
        Assert.Contains("setTestFunc2(PUSH,NO)", Log);
        Assert.Contains("setTestFunc2(BANNER,YES)", Log);
    }

    [Fact]
    public void LaterLaunchGoesStraightToMenu()
    {
        // Seed writes ISFIRST:::1 and restarts, which the game reads as a later launch, so the
        // help guide is skipped.
        Seed();
        Run("wait 1.2");
        Assert.Equal(GameStatus.GameState.MENU, GameStatus.currentState);
        Assert.True(Shown("MenuPanel"));
    }

    [Theory]
    [InlineData(SystemLanguage.English, "enGuide", "chGuide")]
    [InlineData(SystemLanguage.ChineseTraditional, "chGuide", "enGuide")]
    public void HelpGuideSavesNotFirstAndGoesToMenu(SystemLanguage language, string shown, string hidden)
    {
        Restart(() => Application.systemLanguage = language);
        Run("wait 1.2");
        Assert.True(Shown(shown));
        Assert.False(Shown(hidden));
        Run("click HelpPanel OnBackClick", "wait 0.1");
        // Right after OnBackClick the state is still HELP, but ISFIRST:::1 has already been saved;
        // the menu only comes 0.4 s later.
        Assert.Equal(GameStatus.GameState.HELP, GameStatus.currentState);
        Assert.Contains("ISFIRST:::1", Saved);
        Run("wait 0.4");
        Assert.Equal(GameStatus.GameState.MENU, GameStatus.currentState);
    }

    [Fact]
    public void FirstRunWritesDefaults()
    {
        // A fresh folder gets a save with every field at its default and music on, written in this
        // fixed field order.
        Assert.Equal("MAX_SCORE:::0|||GOLD:::0|||MUSIC:::1|||CONTINUE:::0|||ISFIRST:::0|||ISFIRSTOVER:::0", Saved);
        Assert.Equal(1, AudioListener.volume);
    }

    [Fact]
    public void SaveFileSurvivesRestart()
    {
        // Mission 3 is fixed so the run ends against the same wall each time.
        MapControl.fixedMission = 3;
        StartRun();
        Run("press", "wait 0.1", "release");
        Die();
        // These steps must leave 1000 gold from the first free gift, one continue, music off from
        // the set panel and ISFIRSTOVER past its first value, and every one of them is read back
        // after Restart.
        Run("click OverPanel OnGetMoneyClick", "wait 0.5", "click GiftPanel OnOpenClick", "wait 1");
        Run("click GiftPanel OnScreenTouch", "wait 0.5", "click OverPanel onReStartClick", "wait 0.5");
        Run("click MenuPanel OnSetClick", "wait 0.1", "click SetPanel OnMusicOnClick");
        Restart();
        Assert.Equal(1000, MyConfiguration.GetGold());
        Assert.False(MyConfiguration.GetIsFirst());
        Assert.False(MyConfiguration.GetMusic());
        Assert.Equal(0, AudioListener.volume);
        Assert.Equal(1, MyConfiguration.GetContinueTimes());
        Assert.False(MyConfiguration.IsFirstOver());
        Run("wait 1.2");
        Assert.Equal(GameStatus.GameState.MENU, GameStatus.currentState);
    }

    [Fact]
    public void SaveFileKeepsBestScoreAndSkipsEmptyFields()
    {
        // The save is split on ||| into KEY:::value fields. The leading, doubled and trailing
        // separators give empty fields, which are skipped. The missing ISFIRST and MUSIC fields
        // read as a first launch and music off.
        File.WriteAllText(folder + "/savedata", "|||MAX_SCORE:::42||||||GOLD:::7|||");
        Restart();
        Assert.Equal(42, MyConfiguration.GetBestScore());
        Assert.Equal(7, MyConfiguration.GetGold());
        Assert.True(MyConfiguration.GetIsFirst());
        Assert.False(MyConfiguration.GetMusic());
    }
}
