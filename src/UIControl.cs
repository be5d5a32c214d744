/*
 * Singleton that switches the game's full-screen panels to match a game state and reacts to shop
 * and ad callbacks. switchScreen passes GameStatus.currentState to hideAllPanels, which activates
 * the one panel for that state and deactivates the rest, or for the shop states opens the shop UI
 * and hides the camera. Start subscribes to the shop's events when a shop instance exists; closing
 * the shop returns to the menu and turns the camera back on. Purchases and ad events feed gold,
 * banner and pause changes back into the game.
 */
using UnityEngine;
using IxlaTorGame.Tools.IAP;
using IxlaTorGame.Tools.Shop;
using System.Collections.Generic;
using IxlaTorGame.Tools.Shop.View;

public class UIControl : MonoBehaviour {

	/// <summary>
	/// Assigned in Awake; getInstance returns null until then.
	/// </summary>
	private static UIControl mInstance;
	/// <summary>
	/// The ten panel objects below are toggled as a set by hideAllPanels, and every state case
	/// dereferences them, so all must be assigned.
	/// </summary>
	public GameObject menuPanel;
    public GameObject paidMenuPanel;
    public GameObject gamePanel;
    public GameObject overPanel;
    public GameObject pausePanel;
    public GameObject setPanel;
    public GameObject giftPanel;
    public GameObject lotteryPanel;
    public GameObject helpPanel;
    public GameObject loadPanel;

    public DebugUI debugUI;
    public static UIControl getInstance(){
		return mInstance;
	}
	/// <summary>
	/// Each case except SHOP and LOTTERY activates exactly one panel and deactivates the other
	/// nine; SHOP and LOTTERY deactivate all ten, and states with no case leave every panel as it
	/// is. GameStatus.currentState is not changed here.
	/// </summary>
	private void hideAllPanels(GameStatus.GameState nextStatus){
		switch (nextStatus){
		case GameStatus.GameState.MENU:
                // Paid builds show paidMenuPanel instead of menuPanel. If the target menu panel is
                // already active the method returns at once, so any other panel left active stays
                // on.
                if (MyConfiguration.IsPaid())
                {
                    if (paidMenuPanel.activeSelf)
                    {
                        return;
                    }
                    paidMenuPanel.SetActive(true);
                    menuPanel.SetActive(false);
                    gamePanel.SetActive(false);
                    overPanel.SetActive(false);
                    pausePanel.SetActive(false);
                    setPanel.SetActive(false);
                    giftPanel.SetActive(false);
                    lotteryPanel.SetActive(false);
                    helpPanel.SetActive(false);
                    loadPanel.SetActive(false);
                }
                else
                {
                    if (menuPanel.activeSelf)
                    {
                        return;
                    }
                    menuPanel.SetActive(true);
                    gamePanel.SetActive(false);
                    overPanel.SetActive(false);
                    pausePanel.SetActive(false);
                    setPanel.SetActive(false);
                    paidMenuPanel.SetActive(false);
                    giftPanel.SetActive(false);
                    lotteryPanel.SetActive(false);
                    helpPanel.SetActive(false);
                    loadPanel.SetActive(false);
                }
                
			break;
		case GameStatus.GameState.OVER:
			overPanel.SetActive(true);
			menuPanel.SetActive(false);
			gamePanel.SetActive(false);
			pausePanel.SetActive(false);
			setPanel.SetActive(false);
            paidMenuPanel.SetActive(false);
            giftPanel.SetActive(false);
            lotteryPanel.SetActive(false);
            helpPanel.SetActive(false);
            loadPanel.SetActive(false);
            break;
		case GameStatus.GameState.PAUSE:
			pausePanel.SetActive(true);
			menuPanel.SetActive(false);
			gamePanel.SetActive(false);
			overPanel.SetActive(false);
			setPanel.SetActive(false);
            paidMenuPanel.SetActive(false);
            giftPanel.SetActive(false);
            lotteryPanel.SetActive(false);
            helpPanel.SetActive(false);
            loadPanel.SetActive(false);
            break;
            case GameStatus.GameState.PLAYING:
			gamePanel.SetActive(true);
			menuPanel.SetActive(false);
			overPanel.SetActive(false);
			pausePanel.SetActive(false);
			setPanel.SetActive(false);
            paidMenuPanel.SetActive(false);
            giftPanel.SetActive(false);
            lotteryPanel.SetActive(false);
            helpPanel.SetActive(false);
            loadPanel.SetActive(false);
            break;
            case GameStatus.GameState.SHOP:
                try
                {
                    // An item stored by OverPanel opens its purchase view once and is then
                    // cleared, so later shop visits show the general purchase UI.
                    if (null != OverPanel.TEMP_ITEM)
                    {
                        Shop.Inst.ShowPurchaseUI(OverPanel.TEMP_ITEM);
                        OverPanel.TEMP_ITEM = null;
                    }
                    else
                    {
                        Shop.Inst.ShowPurchaseUI();
                    }
                    // The camera is switched off while the shop is up; Instance_Closed turns it
                    // back on.
                    CameraControl.getInstance().gameObject.SetActive(false);
                }
                catch (System.Exception error)
                {
                    // A shop or camera failure is logged and the panels below are still hidden.
                    Debug.LogException(error);
                }
            menuPanel.SetActive(false);
            gamePanel.SetActive(false);
            overPanel.SetActive(false);
            pausePanel.SetActive(false);
            setPanel.SetActive(false);
            paidMenuPanel.SetActive(false);
            giftPanel.SetActive(false);
            lotteryPanel.SetActive(false);
            helpPanel.SetActive(false);
            loadPanel.SetActive(false);

            break;
            case GameStatus.GameState.LOTTERY:
                // Not wrapped in try, so an exception from the shop or camera reaches the caller
                // before any panel is hidden.
                Shop.Inst.ShowLotteryUI();
                CameraControl.getInstance().gameObject.SetActive(false);
                menuPanel.SetActive(false);
                gamePanel.SetActive(false);
                overPanel.SetActive(false);
                pausePanel.SetActive(false);
                setPanel.SetActive(false);
                paidMenuPanel.SetActive(false);
                giftPanel.SetActive(false);
                lotteryPanel.SetActive(false);
                helpPanel.SetActive(false);
                loadPanel.SetActive(false);

                break;
            case GameStatus.GameState.SET:
			setPanel.SetActive(true);
			menuPanel.SetActive(false);
			gamePanel.SetActive(false);
			overPanel.SetActive(false);
            pausePanel.SetActive(false);
            paidMenuPanel.SetActive(false);
            giftPanel.SetActive(false);
            lotteryPanel.SetActive(false);
            helpPanel.SetActive(false);
            loadPanel.SetActive(false);
            break;
        case GameStatus.GameState.GIFT:
                giftPanel.SetActive(true);
                menuPanel.SetActive(false);
                gamePanel.SetActive(false);
                overPanel.SetActive(false);
                pausePanel.SetActive(false);
                setPanel.SetActive(false);
                paidMenuPanel.SetActive(false);
                lotteryPanel.SetActive(false);
                helpPanel.SetActive(false);
                loadPanel.SetActive(false);
                break;
            // This state shows lotteryPanel; the LOTTERY state instead opens the shop's lottery
            // view and hides lotteryPanel.
            case GameStatus.GameState.GET_CHARACTOR:
                lotteryPanel.SetActive(true);
                menuPanel.SetActive(false);
                gamePanel.SetActive(false);
                overPanel.SetActive(false);
                pausePanel.SetActive(false);
                setPanel.SetActive(false);
                paidMenuPanel.SetActive(false);
                giftPanel.SetActive(false);
                helpPanel.SetActive(false);
                loadPanel.SetActive(false);
                break;
            case GameStatus.GameState.HELP:
                helpPanel.SetActive(true);
                menuPanel.SetActive(false);
                gamePanel.SetActive(false);
                overPanel.SetActive(false);
                pausePanel.SetActive(false);
                setPanel.SetActive(false);
                paidMenuPanel.SetActive(false);
                giftPanel.SetActive(false);
                lotteryPanel.SetActive(false);
                loadPanel.SetActive(false);
                break;
            case GameStatus.GameState.LOAD:
                loadPanel.SetActive(true);
                menuPanel.SetActive(false);
                gamePanel.SetActive(false);
                overPanel.SetActive(false);
                pausePanel.SetActive(false);
                setPanel.SetActive(false);
                paidMenuPanel.SetActive(false);
                giftPanel.SetActive(false);
                lotteryPanel.SetActive(false);
                helpPanel.SetActive(false);
                break;
        }
	}
    /// <summary>
    /// Handler for the shop's closed event: restores the menu panels, records MENU as the current
    /// state, calls StopNewCharactor and re-enables the camera hidden by SHOP or LOTTERY.
    /// </summary>
    private void Instance_Closed()
    {
        hideAllPanels(GameStatus.GameState.MENU);
        GameStatus.currentState = GameStatus.GameState.MENU;
        MusicControl.GetInstance().StopNewCharactor();
        CameraControl.getInstance().gameObject.SetActive(true);
    }

    private void Instance_Select(IShopItem item)
    {
    }

    void Awake() {
        // Runs before any Start, so other objects' Start methods can reach this through
        // getInstance.
        mInstance = this;
    }
    // Use this for initialization
    void Start () {
	    // Without a shop instance no events are subscribed, so none of the handlers below fire
	    // from the shop and the ad callbacks are not registered.
	    if (null!= Shop.Inst)
        {
            Shop.Inst.Init();
            Shop.Inst.closed += Instance_Closed;
            Shop.Inst.itemSelected += Instance_Select;
            Shop.Inst.noAdsReturned += Inst_noAdsReturned;
            Shop.Inst.buttonClicked += Inst_buttonClicked;
            Shop.Inst.purchaseReturned += Inst_purchaseReturned;
            Shop.Inst.itemActivated += Inst_itemActivated;
            // Registers this object's name and two handlers with the IAP SDK for pushed ads.
            IxlatorIAPSDK.setPushADCallBack(gameObject.name, PushADsClose, PushADsShow);
        }
    }

    private void PushADsClose()
    {
    }
    private void PushADsShow()
    {
        // An ad being shown pauses a running game, if a GamePanel instance exists.
        if (null != GamePanel.GetInstance())
        {
            GamePanel.GetInstance().ManualPauseGame();
        }
    }
    private void Inst_itemActivated(IShopItem obj)
    {
        // Only the item named "pig2" has an effect here: it adds MyConfiguration.BUY_GOLD to the
        // gold total and saves the new total.
        if (obj.Name.Equals("pig2"))
        {
            GameStatus.gold += MyConfiguration.BUY_GOLD;
            MyConfiguration.SaveGold(GameStatus.gold);
        }
    }

    private void Inst_purchaseReturned(string itemID, bool result)
    {
    }

    private void Inst_buttonClicked(Dictionary<string, object> obj)
    {
        MusicControl.GetInstance().PlayTap();
        // The dictionary must hold "ButtonType" and "Item" keys; a missing one throws
        // KeyNotFoundException.
        ShopButtonType button = (ShopButtonType)(int)obj["ButtonType"];
        IShopItem item = (IShopItem)obj["Item"];
        // Sent as is for any button not listed below.
        string _event = "ERROR_EVENT_FROM_SHOP";
        switch (button)
        {
            case ShopButtonType.Lottery_Cancel:
                // Names are a prefix plus the display name; only this one adds an underscore, e.g.
                // item "Ball" gives "LOTTERY_BACK[SHOP_PANEL]_Ball" while Purchase_Confirm gives
                // "CHOOSE_CONFIRM[SHOP_PANEL]Ball".
                _event = "LOTTERY_BACK[SHOP_PANEL]_" + item.DisplayName;
                break;
            case ShopButtonType.Lottery_Confirm:
                _event = "LOTTERY_CONFIRM[SHOP_PANEL]" + item.DisplayName;
                break;
            case ShopButtonType.Lottery_Share:
                _event = "LOTTERY_SHARE[SHOP_PANEL]" + item.DisplayName;
                break;
            case ShopButtonType.Purchase_Cancel:
                _event = "CHOOSE_BACK[SHOP_PANEL]" + item.DisplayName;
                break;
            case ShopButtonType.Purchase_Confirm:
                _event = "CHOOSE_CONFIRM[SHOP_PANEL]" + item.DisplayName;
                break;
            default:
                break;
        }
        SDKUtils.LogEvent(_event);
    }

    private void Inst_noAdsReturned(bool result)
    {
        // A successful no-ads purchase returns to the menu panels and hides the banner;
        // currentState is not updated here.
        if (result)
        {
            hideAllPanels(GameStatus.GameState.MENU);
            IxlatorIAPSDK.hideBanner();
        }
        else
        {
            Debug.LogError("购买失败");
        }
    }

    public void initAll(){
		// gamePanel must carry a GamePanel component; initStatus is called on it.
		gamePanel.GetComponent<GamePanel> ().initStatus ();
	}

	public void switchScreen(){
		// Callers set GameStatus.currentState first; this only applies it to the panels.
		hideAllPanels (GameStatus.currentState);
	}
}
