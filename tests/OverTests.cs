/*
 * Checks the game-over screen: the run's score, best and gold texts, what the restart click
 * resets, the free-gold gift and its rewarded-video path, the rules that pick the free-gold amount
 * and the panel layout, and the language of the texts. Runs are made repeatable by fixing mission
 * 3 and dying after a set number of jumps. Statics such as GiftPanel.isUsed, GameStatus.GAME_TIME,
 * isNewRecord and TRYOUT_OBJ are set directly to reach each branch.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class OverTests : GameTest
{
    private OverPanel Over
    {
        get { return UIControl.getInstance().overPanel.GetComponent<OverPanel>(); }
    }

    /// <summary>A run with the given number of jumps into mission 3's wall.</summary>
    private void Play(int jumps)
    {
        // Each jump is a 0.1 s press and then 0.5 s in the air; the asserts expect one point per
        // jump, so Play(1) ends with a score of 1.
        MapControl.fixedMission = 3;
        StartRun();
        for (int i = 0; i < jumps; i++)
        {
            Run("press", "wait 0.1", "release", "wait 0.5");
        }
        Die();
    }

    [Fact]
    public void OverPanelShowsTheRunAndRestartResetsIt()
    {
        Play(1);
        Assert.Equal("1", Text("mScore"));
        // On the first game over the score of 1 is not kept as a best, while the second run's
        // score of 2 is.
        Assert.Equal("TOP 0", Text("mTop"));
        Assert.Equal("0", Text("mGold"));
        // The lottery needs 1000 coins, so with 0 gold the player is 1000 short.
        Assert.Equal("Still short 1000 coins for the lottery", Text("mLotteryText"));
        Assert.Equal(0, MyConfiguration.GetBestScore());

        Run("click OverPanel onReStartClick", "wait 0.5");
        Assert.Equal(GameStatus.GameState.MENU, GameStatus.currentState);
        Assert.Equal(0, GameStatus.score);
        // Vectors are compared through ToString, so float error smaller than the printed precision
        // does not fail the test.
        Assert.Equal(new Vector3(0, 1, 0).ToString(), Runner.position.ToString());
        Assert.True(Runner.GetComponent<BoxCollider>().isTrigger);
        Assert.Equal(new Vector3(2, 2, -10).ToString(), Camera.main.transform.position.ToString());
        Assert.Equal(0, PointsGenerator.getInstance().transform.childCount);
        Assert.Equal(-5, MapControl.getInstance().transform.GetChild(0).position.x);
        Assert.False(JumpControl.POINT_PRESS);

        Play(2);
        Run("wait 0.2");
        // The extra 0.2 s wait lets the new-record mark appear before it is checked.
        Assert.True(Shown("mNewObj"));
        Assert.Equal("New record", Text("newRecordText"));
        Assert.Equal(2, MyConfiguration.GetBestScore());
        Assert.Contains("MAX_SCORE:::2", Saved);
        Assert.Contains("newRecordSound", Sounds());
    }

    [Fact]
    public void FirstFreeGiftAddsAThousandAndSavesIt()
    {
        Play(0);
        Assert.Equal("Free coins", Text("mVideoText"));
        Run("click OverPanel OnGetMoneyClick", "wait 0.5");
        Assert.Equal(GameStatus.GameState.GIFT, GameStatus.currentState);
        // The touch and the second open around the real open must not add gold twice: the gold
        // checked afterwards is 1000, not 2000.
        Run("click GiftPanel OnScreenTouch", "click GiftPanel OnOpenClick", "click GiftPanel OnOpenClick", "wait 1");
        Assert.Equal("1000", Text("addGoldText"));
        Assert.Equal(1000, GameStatus.gold);
        Assert.Contains("GOLD:::1000", Saved);
        Assert.Equal("1000", Text("gold"));
        Run("click GiftPanel OnScreenTouch", "wait 0.5");
        Assert.Equal(GameStatus.GameState.OVER, GameStatus.currentState);
        // With 1000 gold the lottery can now be afforded, so its text changes.
        Assert.Equal("Draw a new character", Text("mLotteryText"));
    }

    [Fact]
    public void RewardedVideoSavesAScreenshotAndOpensTheGiftWith100()
    {
        // After Seed this is no longer the first game over, so the offer is the video; clicking it
        // saves a screenshot and logs a successful video at once.
        Seed();
        Play(0);
        Assert.Equal("Watch a video for coins", Text("mVideoText"));
        Run("click OverPanel OnGetMoneyClick");
        Assert.True(File.Exists(folder + "/screenshot.png"));
        Assert.Contains("showIncentivizedVideo()", Log);
        Assert.Contains("EVENT,AWARDS_VIDEO_SUCCESS[OVER_PANEL]", Log);
        Run("wait 0.5", "click GiftPanel OnOpenClick", "wait 1");
        Assert.Equal(100, GameStatus.gold);
        Assert.Contains("GOLD:::100", Saved);
    }

    /// <summary>The free-gold offer: first game over 1000, then a ready video 100, then 50 after 300 s, else a countdown.</summary>
    [Fact]
    public void FreeGoldRules()
    {
        Play(0);
        Assert.Equal(1000, MyConfiguration.FREE_GOLD);

        Run("click OverPanel onReStartClick", "wait 0.5");
        Play(0);
        Assert.Equal(100, MyConfiguration.FREE_GOLD);
        Assert.Equal("Watch a video for coins", Text("mVideoText"));

        // isUsed marks the video gift as taken, and 301 s is past the 300 s wait, so the free 50
        // is offered.
        GiftPanel.isUsed = true;
        GameStatus.GAME_TIME = 301;
        Run("click OverPanel onReStartClick", "wait 0.5");
        Play(0);
        Assert.Equal(50, MyConfiguration.FREE_GOLD);
        Assert.Equal("Free coins", Text("mVideoText"));

        GiftPanel.isUsed = true;
        // GAME_TIME is set again after the restart and start clicks, and GameOver is called
        // directly instead of playing. 300 - 185.7 leaves 114.3 s, shown as 1:55, so the remaining
        // seconds are rounded up; while the countdown runs, the click does nothing.
        GameStatus.GAME_TIME = 185.7f;
        Run("click OverPanel onReStartClick", "wait 0.5", "click MenuPanel onStartClick", "wait 0.5");
        GameStatus.GAME_TIME = 185.7f;
        GameStatus.GameOver();
        Run("wait 0.5");
        Assert.Equal("1:55 until free coins", Text("mVideoText"));
        Run("click OverPanel OnGetMoneyClick", "wait 0.5");
        Assert.Equal(GameStatus.GameState.OVER, GameStatus.currentState);
    }

    /// <summary>The layout: first game over normal; then new record, then buy-after-try, then try-out, else normal.</summary>
    [Fact]
    public void LayoutChoice()
    {
        // Even with isNewRecord forced to true, the first game over shows the normal ad layout and
        // saves no best.
        GameStatus.isNewRecord = true;
        Play(1);
        Assert.True(Shown("mADObj"));
        Assert.False(Shown("mNewObj"));
        Assert.Equal(0, MyConfiguration.GetBestScore());

        // Nine continues give the try-out layout, and the counter is saved back as 0.
        Seed(continues: 9);
        Play(0);
        Assert.True(Shown("mTryObj"));
        Assert.True(Shown("mTryImg1"));
        Assert.Equal("Golden pig", Text("mTryName"));
        Assert.Equal("$0.99", Text("mTryPrice1"));
        Assert.Contains("CONTINUE:::0", Saved);

        // With this shop file the try-out is not offered, so the same nine continues fall back to
        // the normal layout.
        Seed(continues: 9, shop: "0\n\npig2");
        Play(0);
        Assert.True(Shown("mADObj"));
        Assert.False(Shown("mTryObj"));

        Seed(best: 5);
        // A best of 5 plus a try-out item gives the buy-after-try layout, and TRYOUT_OBJ is
        // cleared once it is shown.
        GameStatus.TRYOUT_OBJ = OverPanel.TEMP_ITEM = IxlaTorGame.Tools.Shop.Shop.Inst.GetRandomInactivatedItem(IxlaTorGame.Tools.Shop.ItemUnlockType.Money);
        Play(1);
        Assert.True(Shown("mBuyImg1"));
        Assert.Null(GameStatus.TRYOUT_OBJ);

        Seed(best: 0);
        // With a best of 0, the score of 1 is a new record, which wins over the try-out item.
        GameStatus.TRYOUT_OBJ = IxlaTorGame.Tools.Shop.Shop.Inst.DefaultItem;
        Play(1);
        Assert.True(Shown("mNewObj"));
    }

    [Theory]
    [InlineData(SystemLanguage.Chinese, "还差1000金币可以抽奖", "免费获得金币", "chShare")]
    [InlineData(SystemLanguage.Japanese, "Still short 1000 coins for the lottery", "Free coins", "enShare")]
    public void OverTextsComeInTheSystemLanguage(SystemLanguage language, string lottery, string video, string shareImage)
    {
        // Chinese gets the Chinese texts and share image, and Japanese falls back to English; a
        // key with no text gives its name followed by "No Text defined".
        Restart(() => Application.systemLanguage = language);
        Play(0);
        Assert.Equal(lottery, Text("mLotteryText"));
        Assert.Equal(video, Text("mVideoText"));
        Assert.True(Shown(shareImage));
        Assert.Equal("missing No Text defined", Localization.GetText("missing"));
    }
}
