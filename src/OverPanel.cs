/*
 * Runs the game-over panel. On entering, it saves gold and may show a full-screen ad. It then
 * picks one layout: normal, new record, trial offer for a shop item, or buy offer after a trial.
 * It also decides whether the get-money button offers a free gift, a rewarded video or a
 * countdown. It then submits the score and fills the labels. OnEnter must run UpdateStatus before
 * UpdateGetMoneyUI, and both before UpdateUIs, because each reads state the previous step set.
 * Button handlers then either act in place or set nextState and fire the exit trigger.
 */
using UnityEngine;
using UnityEngine.UI;
using IxlaTorGame.Tools.Shop;

public class OverPanel : BasePanel
{
    /// <summary>
    /// Selects the layout; UpdateEnterState maps NORMAL, NEWRECORD, TRYOUT and BUYTRY to the
    /// animator integers 0, 3, 2 and 1 respectively... see that method for the exact mapping.
    /// </summary>
    public enum OverState
    {
        NORMAL,
        NEWRECORD,
        TRYOUT,
        BUYTRY
    }

    /// <summary>
    /// Name of the animator integer parameter that UpdateEnterState writes.
    /// </summary>
    const string ENTER_STATE = "EnterState";
    /// <summary>
    /// Set in Awake, so the most recently awoken panel is the one GetInstance and the video
    /// callbacks use.
    /// </summary>
    private static OverPanel mInstance;

    private OverState overState = OverState.NORMAL;

    public Text mScore;
    public Text mTop;
    public Text mGold;
    public Text newRecordText;
    public Text mLotteryText;
    public GameObject mLotteryObj;
    public GameObject mImg1;
    public GameObject mImg2;
    public Text mVideoText;
    public GameObject mVideoImg1;
    public GameObject mVideoImg2;
    public GameObject mVideoImg3;
    public GameObject mVideoImg4;
    public GameObject mADObj;
    public GameObject mNewObj;
    public GameObject mTryObj;
    public GameObject mTryImg1;
    public GameObject mTryImg2;
    public GameObject mBuyImg1;
    public GameObject mBuyImg2;
    public Text mTryName;
    public Text mTryPrice1;
    public Text mTryPrice2;
    public GameObject mModelPosition;
    public Button BtnShare;
    public Button BtnRate;

    public Image enShare;
    public Image chShare;
    public Image enRate;
    public Image chRate;

    /// <summary>
    /// Set by UpdateLotteryButton when gold reaches LOTTERY_GOLD; OnLotteryClick refuses to act
    /// while it is false.
    /// </summary>
    private bool canLottery = false;
    /// <summary>
    /// UpdateGetMoneyUI sets this and canWatchVideo so that at most one of them is true.
    /// </summary>
    private bool canGetFreeMoney = false;
    private bool canWatchVideo = false;
    /// <summary>
    /// True on this entry only when the continue counter reached TRY_NEED_TIME; read by
    /// UpdateStatus.
    /// </summary>
    private bool isTry = false;

    /// <summary>
    /// Static, so it outlives the panel: UpdateStatus stores the item chosen for the trial offer
    /// here, and OnTryClick hands it to GameStatus.TRYOUT_OBJ.
    /// </summary>
    public static IShopItem TEMP_ITEM = null;

    public static OverPanel GetInstance()
    {
        return mInstance;
    }

    /// <summary>
    /// Caches the Animator used by every trigger and integer call below and registers this instance
    /// for GetInstance.
    /// </summary>
    public override void Awake()
    {
        animator = GetComponent<Animator>();
        mInstance = this;
    }

    void Start()
    {

    }

    /// <summary>
    /// Relies on overState already being chosen by OnEnter. NEWRECORD maps to 1, TRYOUT to 2,
    /// BUYTRY to 3 and NORMAL to 0; the new-record branch also saves the score.
    /// </summary>
    public void UpdateEnterState()
    {
        if (overState == OverState.NEWRECORD)
        {
            MyConfiguration.SaveScore(GameStatus.score);
            SDKUtils.LogEvent("NEW_RECORD_STATUS[OVER_PANEL]");
            animator.SetInteger(ENTER_STATE, 1);
        }
        else if (overState == OverState.TRYOUT)
        {
            SDKUtils.LogEvent("TRYOUT_STATUS[OVER_PANEL]");
            animator.SetInteger(ENTER_STATE, 2);
        }
        else if (overState == OverState.BUYTRY)
        {
            SDKUtils.LogEvent("BUYTRY_STATUS[OVER_PANEL]");
            animator.SetInteger(ENTER_STATE, 3);
        }
        else if (overState == OverState.NORMAL)
        {
            SDKUtils.LogEvent("NORMAL_STATUS[OVER_PANEL]");
            animator.SetInteger(ENTER_STATE, 0);
        }
        else
        {
            SDKUtils.LogEvent("ERROR[OVER_PANEL]");
            LTDebug.LTDebug.LogError("游戏错误！！！！！！");
        }
    }

    /// <summary>
    /// Shows the new-record block instead of the ad block when the run set a record, saving the
    /// score in that case.
    /// </summary>
    public void UpdateTopScore()
    {
        if (GameStatus.isNewRecord)
        {
            MyConfiguration.SaveScore(GameStatus.score);
            mADObj.SetActive(false);
            mNewObj.SetActive(true);
        }
        else
        {
            mADObj.SetActive(true);
            mNewObj.SetActive(false);
        }
    }

    public void onReStartClick()
    {
        if (!canClick)
            return;
        SDKUtils.LogEvent("RESTART_CLICK[OVER_PANEL]");
        MusicControl.GetInstance().PlayTap();
        canClick = false;
        PlayerControl.getInstance().CloseTrail();
        nextState = GameStatus.GameState.MENU;

        animator.SetTrigger(Exit_Trigger);
    }

    /// <summary>
    /// Needs both canLottery (enough gold) and canClick before leaving for the character draw.
    /// </summary>
    public void OnLotteryClick()
    {
        if (!canLottery)
            return;
        if (!canClick)
            return;
        SDKUtils.LogEvent("LOTTERY_CLICK[OVER_PANEL]");
        MusicControl.GetInstance().PlayTap();
        canClick = false;
        PlayerControl.getInstance().CloseTrail();
        nextState = GameStatus.GameState.GET_CHARACTOR;
        animator.SetTrigger(Exit_Trigger);
    }

    /// <summary>
    /// In the video branch canClick stays set and no exit happens here; the panel only moves on
    /// when OnAwardsVideoSuccess fires. The callbacks are registered before the video is shown so a
    /// result cannot arrive unhandled.
    /// </summary>
    public void OnGetMoneyClick()
    {
        if (!canWatchVideo && !canGetFreeMoney)
            return;
        if (!canClick)
            return;
        MusicControl.GetInstance().PlayTap();
        if (canWatchVideo)
        {
            ScreenShotUtil.SavePicture();
            SDKUtils.LogEvent("WATCH_AWARD_VIDEO_CLICK[OVER_PANEL]");
            IxlaTorGame.Tools.IAP.IxlatorIAPSDK.setIncentivizedVedioCallBack(gameObject.name,
                OnAwardsVideoSuccess, OnAwardsVideoFailed);
            IxlaTorGame.Tools.IAP.IxlatorIAPSDK.showIncentivizedVideo();
            IxlaTorGame.Tools.IAP.IxlatorIAPSDK.fetchIncentivizedVideo();
        }else if (canGetFreeMoney)
        {

            SDKUtils.LogEvent("FREE_GETMONEY_CLICK[OVER_PANEL]");
            canClick = false;
            nextState = GameStatus.GameState.GIFT;
            animator.SetTrigger(Exit_Trigger);
        }
    }

    public void OnRateClick()
    {
        if (!canClick)
            return;
        SDKUtils.LogEvent("RATE_CLICK[OVER_PANEL]");
        MusicControl.GetInstance().PlayTap();
        // Only Android and iPhone open a rating page; other platforms just play the tap sound.
        if (Application.platform == RuntimePlatform.Android)
            IxlaTorGame.Tools.IAP.IxlatorIAPSDK.showRateApp("com.example.bestjump", string.Empty); 
        else if (Application.platform == RuntimePlatform.IPhonePlayer)
            IxlaTorGame.Tools.IAP.IxlatorIAPSDK.showRateApp("best-jump", "YOUR_APP_STORE_ID");
    }

    public void OnShareClick()
    {
        if (!canClick)
            return;
        SDKUtils.LogEvent("SHARE_CLICK[OVER_PANEL]");
        MusicControl.GetInstance().PlayTap();
        // The share text wraps the score between two localized fragments.
        MyConfiguration.SHARE_CONTEXT = Localization.GetText("我得了") + GameStatus.score + Localization.GetText("分");
        if (Application.platform == RuntimePlatform.Android)
        {
            // Android passes the path returned by SavePicture, while iPhone saves first and then
            // passes the fixed name "screenshot.png". Other platforms only save the picture.
            IxlaTorGame.Tools.IAP.IxlatorIAPSDK.shareApp(MyConfiguration.SHARE_CONTEXT, ScreenShotUtil.SavePicture(), "com.example.bestjump", string.Empty);
        }
        else if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            ScreenShotUtil.SavePicture();
            IxlaTorGame.Tools.IAP.IxlatorIAPSDK.shareApp(MyConfiguration.SHARE_CONTEXT, 
                "screenshot.png", "best-jump", "YOUR_APP_STORE_ID");
        }
        else
        {

            ScreenShotUtil.SavePicture();
        }
    }

    public void OnDianzanClick()
    {
        if (!canClick)
            return;
        SDKUtils.LogEvent("DIANZAN_CLICK[OVER_PANEL]");
        MusicControl.GetInstance().PlayTap();
        IxlaTorGame.Tools.IAP.IxlatorIAPSDK.dianZan();
    }

    /// <summary>
    /// BUYTRY clears the pending trial item and opens the shop. TRYOUT stores TEMP_ITEM in
    /// GameStatus.TRYOUT_OBJ and returns to the menu, so on the next game over UpdateStatus finds a
    /// non-null TRYOUT_OBJ and chooses BUYTRY, unless that run sets a new record.
    /// </summary>
    public void OnTryClick()
    {
        if (!canClick)
            return;
        SDKUtils.LogEvent("TRYOUT_CLICK[OVER_PANEL]");
        MusicControl.GetInstance().PlayTap();
        canClick = false;
        if (overState == OverState.BUYTRY)
        {
            GameStatus.TRYOUT_OBJ = null;
            nextState = GameStatus.GameState.SHOP;
            animator.SetTrigger(Exit_Trigger);
        }
        else if (overState == OverState.TRYOUT)
        {
            GameStatus.TRYOUT_OBJ = TEMP_ITEM;
            nextState = GameStatus.GameState.MENU;
            animator.SetTrigger(Exit_Trigger);
        }
        else
        {
            LTDebug.LTDebug.LogError("代码错误");
        }
    }

    /// <summary>
    /// Uses the same language test as the menu panel but without null checks, so all four images
    /// and both buttons must be assigned.
    /// </summary>
    void ReplaceUIImage()
    {
        if (Application.systemLanguage == SystemLanguage.Chinese ||
            Application.systemLanguage == SystemLanguage.ChineseSimplified ||
            Application.systemLanguage == SystemLanguage.ChineseTraditional)
        {

            enRate.gameObject.SetActive(false);
            enShare.gameObject.SetActive(false);
            chShare.gameObject.SetActive(true);
            chRate.gameObject.SetActive(true);
            BtnShare.targetGraphic = chShare;
            BtnRate.targetGraphic = chRate;
        }
        else
        {
            enRate.gameObject.SetActive(true);
            enShare.gameObject.SetActive(true);
            chShare.gameObject.SetActive(false);
            chRate.gameObject.SetActive(false);
            BtnShare.targetGraphic = enShare;
            BtnRate.targetGraphic = enRate;
        }
    }

    protected override void OnEnter()
    {
        ReplaceUIImage();
        // The trial offer comes up once the continue counter reaches TRY_NEED_TIME; clearing the
        // counter means the next offer needs that many runs again.
        if (MyConfiguration.GetContinueTimes() >= MyConfiguration.TRY_NEED_TIME)
        {
            isTry = true;
            MyConfiguration.ClearContinueTimes();
        }
        else
        {
            isTry = false;
        }

        // Shows the full-screen ad only for players without no-ads once NOADS_TIMES reaches the
        // limit, then restarts the count; a watched rewarded video also resets it.
        if (!IxlaTorGame.Tools.Shop.Shop.Inst.IsNoAds && MyConfiguration.NOADS_TIMES >= MyConfiguration.MAX_NO_ADS_TIME)
        {
            IxlaTorGame.Tools.IAP.IxlatorIAPSDK.showBigAd();
            IxlaTorGame.Tools.IAP.IxlatorIAPSDK.addBigAd();
            MyConfiguration.NOADS_TIMES = 0;
        }

        MyConfiguration.SaveGold(GameStatus.gold);

        // UpdateGetMoneyUI must follow this call, because its first-game-over branch forces NORMAL
        // over whatever UpdateStatus chose, and UpdateUIs then reads the final overState and
        // flags.
        UpdateStatus();

        UpdateGetMoneyUI();

        UpdateScoreAndGold();

        UpdateUIs();

        base.OnEnter();
    }

    /// <summary>
    /// Checks run in priority order. On the first game over the player gets a free 1000 gold and
    /// the plain layout. Otherwise a fetched video is offered while GiftPanel.isUsed is false.
    /// Otherwise play time beyond GET_FREE_GOLD_TIME earns the gift amount. If none apply, neither
    /// option is offered.
    /// </summary>
    void UpdateGetMoneyUI()
    {
        if (MyConfiguration.IsFirstOver())
        {
            canGetFreeMoney = true;
            canWatchVideo = false;
            MyConfiguration.FREE_GOLD = 1000;
            overState = OverState.NORMAL;
        }
        else if (IxlaTorGame.Tools.IAP.IxlatorIAPSDK.ifSucFetchIncentivizedVideo() && !GiftPanel.isUsed)
        {
            canWatchVideo = true;
            canGetFreeMoney = false;
            MyConfiguration.FREE_GOLD = MyConfiguration.VIDEO_GOLD;
        }
        else if (GameStatus.GAME_TIME > MyConfiguration.GET_FREE_GOLD_TIME)
        {
            canGetFreeMoney = true;
            canWatchVideo = false;
            MyConfiguration.FREE_GOLD = MyConfiguration.GIFT_GOLD;
        }
        else
        {
            canWatchVideo = false;
            canGetFreeMoney = false;
        }
        // The flag is read once per entry and then cleared, so it only suppresses the video offer
        // on this entry.
        GiftPanel.isUsed = false;
    }

    /// <summary>
    /// Goes through mInstance rather than this, so the transition runs on the registered panel. It
    /// sets the video gold amount before moving to the gift state.
    /// </summary>
    void OnAwardsVideoSuccess(string adtag)
    {
        SDKUtils.LogEvent("AWARDS_VIDEO_SUCCESS[OVER_PANEL]");
        MyConfiguration.NOADS_TIMES = 0;
        MyConfiguration.FREE_GOLD = MyConfiguration.VIDEO_GOLD;
        mInstance.nextState = GameStatus.GameState.GIFT;
        mInstance.animator.SetTrigger(Exit_Trigger);
    }

    void OnAwardsVideoFailed(string adtag)
    {
        SDKUtils.LogEvent("AWARDS_VIDEO_FAILED[OVER_PANEL]");
    }

    /// <summary>
    /// Priority is new record, then a pending trial item (buy offer), then a due trial, then
    /// normal. A due trial falls back to NORMAL when no money-unlocked item is returned.
    /// </summary>
    void UpdateStatus()
    {
        if (GameStatus.isNewRecord)
        {
            overState = OverState.NEWRECORD;
        }
        else if (GameStatus.TRYOUT_OBJ != null)
        {
            overState = OverState.BUYTRY;
        }
        else if (isTry)
        {
            TEMP_ITEM = IxlaTorGame.Tools.Shop.Shop.Inst.GetRandomInactivatedItem(ItemUnlockType.Money);
            if (TEMP_ITEM == null)
            {
                overState = OverState.NORMAL;
            }
            else
            {
                overState = OverState.TRYOUT;
            }
        }
        else
        {
            overState = OverState.NORMAL;
        }
    }

    /// <summary>
    /// NORMAL shows the lottery and get-money rows. NEWRECORD shows the lottery but hides the ad
    /// row. Both trial layouts hide lottery and ads and fill the trial block.
    /// </summary>
    void UpdateUIs()
    {
        if (overState == OverState.NORMAL)
        {
            mNewObj.SetActive(false);
            mTryObj.SetActive(false);
            mADObj.SetActive(true);
            mLotteryObj.SetActive(true);
            UpdateLotteryButton();
            UpdateGetAdsButton();
        }
        else if (overState == OverState.NEWRECORD)
        {
            MusicControl.GetInstance().PlayNewRecord();
            mNewObj.SetActive(true);
            mTryObj.SetActive(false);
            mADObj.SetActive(false);
            mLotteryObj.SetActive(true);
            newRecordText.text = Localization.GetText("新纪录");
            UpdateLotteryButton();
        }
        else if (overState == OverState.TRYOUT)
        {
            mNewObj.SetActive(false);
            mTryObj.SetActive(true);
            mADObj.SetActive(false);
            mLotteryObj.SetActive(false);
            UpdateTrys();
        }
        else if (overState == OverState.BUYTRY)
        {
            mNewObj.SetActive(false);
            mTryObj.SetActive(true);
            mADObj.SetActive(false);
            mLotteryObj.SetActive(false);
            UpdateTrys();
        }
    }

    /// <summary>
    /// Requires a child named "model" under mModelPosition. The copy is given that same name so the
    /// next call finds and replaces it. The copy is moved to the Default layer and given a fixed
    /// pose and scale of 222 to fit the slot.
    /// </summary>
    void ReplaceModel(GameObject modelObj)
    {
        GameObject oldModel = mModelPosition.transform.FindChild("model").gameObject;
        GameObject.Destroy(oldModel);
        GameObject go = GameObject.Instantiate(modelObj);
        go.name = "model";
        LTUtils.ChangeLayers(go.transform, LayerMask.NameToLayer("Default"));
        go.AddComponent<AutoRotate>();
        go.transform.parent = mModelPosition.transform;
        go.transform.localRotation = Quaternion.Euler(new Vector3(-90, 90, 0));
        go.transform.localPosition = new Vector3(0, -50, -100);
        go.transform.localScale = new Vector3(222, 222, 222);
        go.SetActive(true);
    }

    /// <summary>
    /// Both price labels show the same price string.
    /// </summary>
    void ReplaceName(IShopItem shopItem)
    {
        mTryName.text = shopItem.DisplayName;
        mTryPrice1.text = shopItem.Price;
        mTryPrice2.text = shopItem.Price;
    }

    /// <summary>
    /// In BUYTRY, TRYOUT_OBJ is cleared after its model is shown, so the buy offer appears for one
    /// game over only.
    /// </summary>
    void UpdateTrys()
    {
        if (overState == OverState.TRYOUT)
        {
            ReplaceModel(TEMP_ITEM.Trans.gameObject);
            ReplaceName(TEMP_ITEM);
            mTryImg1.SetActive(true);
            mTryImg2.SetActive(true);
            mBuyImg1.SetActive(false);
            mBuyImg2.SetActive(false);
        }
        else if (overState == OverState.BUYTRY)
        {
            ReplaceModel(GameStatus.TRYOUT_OBJ.Trans.gameObject);
            ReplaceName(TEMP_ITEM);
            mTryImg1.SetActive(false);
            mTryImg2.SetActive(false);
            mBuyImg1.SetActive(true);
            mBuyImg2.SetActive(true);
            GameStatus.TRYOUT_OBJ = null;
        }
        else
        {
            LTDebug.LTDebug.LogError("游戏错误！！！！！！");
        }

    }

    /// <summary>
    /// The score goes to the leaderboard only on Android and iPhone, but the labels are refreshed
    /// on every platform.
    /// </summary>
    void UpdateScoreAndGold()
    {
        if (Application.platform == RuntimePlatform.Android)
        {
 
            IxlaTorGame.Tools.IAP.IxlatorIAPSDK.submitScoreToCatagory(GameStatus.score, "YOUR_GOOGLE_PLAY_LEADERBOARD_ID");
        }

        else if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            IxlaTorGame.Tools.IAP.IxlatorIAPSDK.submitScoreToCatagory(GameStatus.score, "YOUR_GAME_CENTER_LEADERBOARD_ID");
        }
        mScore.text = "" + GameStatus.score;
        mTop.text = "TOP " + MyConfiguration.GetBestScore();
        mGold.text = "" + GameStatus.gold;
    }

    /// <summary>
    /// For example, if LOTTERY_GOLD were 100 and gold 70, the label reads the localized text around
    /// 30 and the draw stays disabled.
    /// </summary>
    void UpdateLotteryButton()
    {
        if (GameStatus.gold < MyConfiguration.LOTTERY_GOLD)
        {
            mLotteryText.text = Localization.GetText("还差") + (MyConfiguration.LOTTERY_GOLD - GameStatus.gold) + Localization.GetText("金币可以抽奖");
            mImg1.SetActive(false);
            mImg2.SetActive(false);
            canLottery = false;
        }
        else
        {
            mLotteryText.text = Localization.GetText("抽取新角色");
            mImg1.SetActive(true);
            mImg2.SetActive(true);
            canLottery = true;
        }
    }

    /// <summary>
    /// The countdown is GET_FREE_GOLD_TIME minus whole seconds played. For example, 125 seconds
    /// left shows "2:05", with seconds below 10 padded to two digits. When play time exactly equals
    /// the limit, the label reads "0:00", since UpdateGetMoneyUI needs strictly more.
    /// </summary>
    void UpdateGetAdsButton()
    {
        if (canWatchVideo)
        {
            mVideoText.text = Localization.GetText("看视频赠送金币");
            mVideoImg1.SetActive(true);
            mVideoImg2.SetActive(true);
            mVideoImg3.SetActive(false);
            mVideoImg4.SetActive(false);
        }
        else if (canGetFreeMoney)
        {
            mVideoText.text = Localization.GetText("免费获得金币");
            mVideoImg1.SetActive(false);
            mVideoImg2.SetActive(false);
            mVideoImg3.SetActive(true);
            mVideoImg4.SetActive(true);
        }
        else
        {
            int time = MyConfiguration.GET_FREE_GOLD_TIME - (int)GameStatus.GAME_TIME;
            int minute = time / 60;
            int second = time % 60;
            mVideoText.text = minute + ":" + (second < 10 ? "0" : "") + second + Localization.GetText("后免费获得金币");
            mVideoImg1.SetActive(false);
            mVideoImg2.SetActive(false);
            mVideoImg3.SetActive(false);
            mVideoImg4.SetActive(false);
        }
    }

    protected override void OnExit()
    {
        base.OnExit();
    }
}
