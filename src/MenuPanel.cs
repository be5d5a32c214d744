/*
 * Runs the main menu panel. On entering, it picks Chinese or English artwork for the no-ads and
 * tap images from the system language. It also points the no-ads button's highlight at whichever
 * image is visible. Every click handler is gated by the base panel's canClick flag. The start,
 * shop and help handlers clear that flag, record nextState and fire the animator's exit trigger.
 * The no-ads and rank handlers leave the panel clickable and stay on it.
 */
using UnityEngine;
using UnityEngine.UI;

public class MenuPanel : BasePanel
{
    public Button BtnNoAds;
    public Image chNoAds;
    public Image enNoAds;
    public Image chTap;
    public Image enTap;

    protected override void OnEnter()
    {

        // Any of the three Chinese system languages selects the Chinese art; every other language
        // falls back to the English art.
        if (Application.systemLanguage == SystemLanguage.Chinese ||
            Application.systemLanguage == SystemLanguage.ChineseSimplified ||
            Application.systemLanguage == SystemLanguage.ChineseTraditional)
        {
            // Each reference is null-checked, so an image left unassigned in the scene only skips
            // its own step.
            if (null != enNoAds)
                enNoAds.gameObject.SetActive(false);
            if (null != chNoAds)
                chNoAds.gameObject.SetActive(true);
            if (null != chTap)
                chTap.gameObject.SetActive(true);
            if (null != enTap)
                enTap.gameObject.SetActive(false);
            // A Button tints its targetGraphic on hover and press, so it must point at the image
            // that is actually shown.
            if (null != BtnNoAds)
                BtnNoAds.targetGraphic = chNoAds;
        }
        else
        {
            if (null != enNoAds)
                enNoAds.gameObject.SetActive(true);
            if (null != chNoAds)
                chNoAds.gameObject.SetActive(false);
            if (null != chTap)
                chTap.gameObject.SetActive(false);
            if (null != enTap)
                enTap.gameObject.SetActive(true);
            if (null != BtnNoAds)
                BtnNoAds.targetGraphic = enNoAds;
        }
    }

    public void onStartClick()
    {
        // Taps made while the panel is not accepting input are ignored.
        if (!canClick)
            return;
        SDKUtils.LogEvent("START_CLICK[MENU_PANEL]");
        MusicControl.GetInstance().PlayTap();
        // Clearing canClick before the exit trigger makes a second tap during the exit animation
        // return early, so nextState cannot be overwritten.
        canClick = false;
        nextState = GameStatus.GameState.PLAYING;

        animator.SetTrigger(Exit_Trigger);
    }

    public void onShopClick()
    {
        if (!canClick)
            return;
        SDKUtils.LogEvent("SHOP_CLICK[MENU_PANEL]");
        MusicControl.GetInstance().PlayTap();
        canClick = false;
        nextState = GameStatus.GameState.SHOP;

        LTDebug.LTDebug.Log("ShopClick");
        animator.SetTrigger(Exit_Trigger);
    }

    public void onNoADsClick()
    {
        if (!canClick)
            return;
        SDKUtils.LogEvent("NOADS_CLICK[MENU_PANEL]");
        MusicControl.GetInstance().PlayTap();
        // The panel stays open and clickable here; only the purchase call is made.
        IxlaTorGame.Tools.Shop.Shop.Inst.NoAds();
    }

    public void onRankClick()
    {
        if (!canClick)
            return;
        SDKUtils.LogEvent("RANK_CLICK[MENU_PANEL]");
        MusicControl.GetInstance().PlayTap();
        // Only Android takes the Google Play id; every other platform, the editor included, takes
        // the Game Center branch.
        if (Application.platform == RuntimePlatform.Android)
        {
            IxlaTorGame.Tools.IAP.IxlatorIAPSDK.showLeaderboard("YOUR_GOOGLE_PLAY_LEADERBOARD_ID");
        }
        else
        {
            IxlaTorGame.Tools.IAP.IxlatorIAPSDK.showLeaderboard("YOUR_GAME_CENTER_LEADERBOARD_ID");
        }

    }

    public void onHelpClick()
    {
        if (!canClick)
            return;
        SDKUtils.LogEvent("HELP_CLICK[MENU_PANEL]");
        MusicControl.GetInstance().PlayTap();
        canClick = false;
        nextState = GameStatus.GameState.HELP;

        animator.SetTrigger(Exit_Trigger);
    }

    public void OnSetClick()
    {
        if (!canClick)
            return;
        SDKUtils.LogEvent("SET_CLICK[MENU_PANEL]");
        MusicControl.GetInstance().PlayTap();
        canClick = false;
        // Unlike the other navigation handlers, this one switches GameStatus.currentState directly
        // instead of setting nextState and firing the exit trigger.
        GameStatus.currentState = GameStatus.GameState.SET;
    }
}
