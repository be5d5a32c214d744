/*
 * Opens the settings panel from the menu and checks the music toggle, link buttons, debug fields,
 * platform SDK calls and the Android back key, mostly through the Log of platform calls and the
 * Saved store. The Settings property reads SetPanel from UIControl's setPanel, so it is valid only
 * after ToMenu. The Android tests switch the host platform with a "platform" step before the
 * action under test.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class SettingsTests : GameTest
{
    private SetPanel Settings
    {
        get { return UIControl.getInstance().setPanel.GetComponent<SetPanel>(); }
    }

    [Fact]
    public void MusicAndLinksAndBack()
    {
        ToMenu();
        Run("click MenuPanel OnSetClick", "wait 0.1");
        Assert.Equal(GameStatus.GameState.SET, GameStatus.currentState);
        // Two clicks on the music-on handler, from musicOn and from SetPanel, mute to volume 0 and
        // save MUSIC 0.
        Run("click musicOn OnMusicOnClick", "click SetPanel OnMusicOnClick");
        Assert.Equal(0, AudioListener.volume);
        Assert.Contains("MUSIC:::0", Saved);
        Assert.True(Shown("musicOff"));
        // The off handler restores volume 1 and saves MUSIC 1.
        Run("click SetPanel OnMusicOffClick");
        Assert.Equal(1, AudioListener.volume);
        Assert.Contains("MUSIC:::1", Saved);
        Assert.True(Shown("restoreBtn"));
        // Each link button only logs its platform call; the Twitter click also logs an analytics
        // event.
        Run("click SetPanel OnFaceBookClick", "click SetPanel OnTwitterClick", "click SetPanel OnEmailClick", "click SetPanel OnRestoreClick");
        Assert.Contains("dianZan()", Log);
        Assert.Contains("twitterFollow()", Log);
        Assert.Contains("emailTo(support@studio.example, Feedback to BestJump)", Log);
        Assert.Contains("restorePurchase()", Log);
        Assert.Contains("EVENT,TWITTER_CLICK[SET_PANEL]", Log);
        // Back returns to MENU, and a run can still start from there.
        Run("click SetPanel OnBackClick", "wait 0.1");
        Assert.Equal(GameStatus.GameState.MENU, GameStatus.currentState);
        Run("click MenuPanel onStartClick", "wait 0.5");
        Assert.Equal(GameStatus.GameState.PLAYING, GameStatus.currentState);
    }

    [Fact]
    public void DebugSubmitSetsEveryField()
    {
        ToMenu();
        Run("click MenuPanel OnSetClick", "wait 0.1");
        // The panel opens with best score 0 and double jump on.
        Assert.Equal("0", Settings.bestScore.text);
        Assert.True(Settings.doubleJumpSet.isOn);
        Run("type bestScore 50", "type goldSet 70", "type missionNum 2", "type colliderSet false", "type timeScaleSet 0.5");
        // Typed values take effect only through OnValueChange and OnSubmit, which also close the
        // panel back to MENU.
        Run("type doubleJumpSet false", "type longJumpSet true", "click SetPanel OnValueChange", "click SetPanel OnSubmit", "wait 0.1");
        Assert.Equal(GameStatus.GameState.MENU, GameStatus.currentState);
        Assert.Equal(50, MyConfiguration.GetBestScore());
        Assert.Equal(70, GameStatus.gold);
        Assert.Contains("GOLD:::70", Saved);
        Assert.Equal(2, MapControl.fixedMission);
        // colliderSet false disables the runner's BoxCollider, and timeScaleSet changes
        // Time.timeScale directly.
        Assert.False(Runner.GetComponent<BoxCollider>().enabled);
        Assert.Equal(0.5f, Time.timeScale);
        Assert.False(MyConfiguration.ENABLE_DOUBLE_JUMP);
        Assert.True(MyConfiguration.ENABLE_LONG_JUMP);

        // A negative mission number, −3 here, is stored as −1.
        Run("click MenuPanel OnSetClick", "wait 0.1", "type missionNum -3", "click SetPanel OnSubmit");
        Assert.Equal(-1, MapControl.fixedMission);
    }

    [Fact]
    public void SdkButtonsAskThePlatform()
    {
        ToMenu();
        // The first rank click uses the default platform's leaderboard ID and the second uses the
        // Android one.
        Run("click MenuPanel onRankClick", "platform Android", "click MenuPanel onRankClick");
        Assert.Contains("showLeaderboard(YOUR_GAME_CENTER_LEADERBOARD_ID)", Log);
        Assert.Contains("showLeaderboard(YOUR_GOOGLE_PLAY_LEADERBOARD_ID)", Log);
        MapControl.fixedMission = 3;
        Run("click MenuPanel onStartClick", "wait 0.5");
        Die();
        // Dying submits the run's score of 0 to the Android leaderboard.
        Assert.Contains("submitScoreToCatagory(0, YOUR_GOOGLE_PLAY_LEADERBOARD_ID)", Log);
        Run("click OverPanel OnRateClick", "click OverPanel OnShareClick", "click OverPanel OnDianzanClick");
        Assert.Contains("showRateApp(com.example.bestjump, )", Log);
        // Share first writes screenshot.png in the test folder and then passes its path with the
        // score text.
        Assert.Contains("shareApp(I got 0 points!, " + folder + "/screenshot.png, com.example.bestjump, )", Log);
        Assert.True(System.IO.File.Exists(folder + "/screenshot.png"));
        Assert.Contains("dianZan()", Log);
        Assert.Contains("EVENT,RANK_CLICK[MENU_PANEL]", Log);
        Assert.Contains("EVENT,SHARE_CLICK[OVER_PANEL]", Log);
    }

    [Fact]
    public void AndroidBackKeyTellsThePlatform()
    {
        // On the default platform Escape reports nothing.
        Run("key Escape");
        Assert.DoesNotContain("BACK,YES", Log);
        Run("platform Android", "key Escape");
        // On Android, Escape sends the back report.
        Assert.Contains("setTestFunc2(BACK,YES)", Log);
    }
}
