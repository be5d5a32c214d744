/*
 * Free gift screen: OnEnter resets the view to a closed box with the open button showing, and
 * OnOpenClick starts the Open animation and marks the gift as opened. The other public methods
 * show the particle, hide the box, play the gold sound, show the reward text and credit FREE_GOLD;
 * this class never calls them itself.
 */
using UnityEngine;
using UnityEngine.UI;

public class GiftPanel : BasePanel {
	private const string Open_Trigger = "Open";
	public Text gold;
	public Text addGoldText;
	public GameObject openBtn;
	public GameObject addGold;
	public GameObject giftImg;
	public GameObject particle;

	private bool isOpen;
	/// <summary>
	/// Because it is static, one flag is shared by every instance and stays true after the first
	/// OnEnter.
	/// </summary>
	public static bool isUsed = false;

	protected override void OnEnter() {
		isUsed = true;
		this.isOpen = false;
		particle.SetActive (false);
		addGold.SetActive (false);
		giftImg.SetActive (true);
		openBtn.SetActive (true);
		this.gold.text = string.Empty + GameStatus.gold;
		this.addGoldText.text = string.Empty + MyConfiguration.FREE_GOLD;
	}

	public void OnBackClick() {
		if(!canClick){
			return;
		}
		MusicControl.GetInstance ().PlayTap ();
		this.canClick = false;
		nextState = GameStatus.GameState.OVER;
		animator.SetTrigger(Exit_Trigger);
	}

	public void OnScreenTouch() {
		// A touch before the gift is opened is ignored.
		if(isOpen){
			this.OnBackClick();
		}
	}

	public void OnOpenClick() {
		if(!canClick){
			return;
		}
		this.isOpen = true;
		this.openBtn.SetActive (false);
		MusicControl.GetInstance ().PlayTap ();
		MusicControl.GetInstance ().PlayLottery ();
		this.canClick = false;
		GameStatus.GAME_TIME = 0f;
		animator.SetTrigger(Open_Trigger);
	}

	public void PlayParticle() {
		this.particle.SetActive (true);
	}

	public void BoxDisappered() {
		this.giftImg.SetActive (false);
	}

	public void PlayMusic() {
		MusicControl.GetInstance ().PlayGetGold ();
	}

	public void ShowAddGold() {
		this.addGold.SetActive (true);
	}

	public void UpdateGold() {
		// Credits FREE_GOLD, refreshes the label, then saves the new total.
		GameStatus.gold += MyConfiguration.FREE_GOLD;
		this.gold.text = string.Empty + GameStatus.gold;
		MyConfiguration.SaveGold(GameStatus.gold);
	}
}
