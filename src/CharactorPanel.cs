/*
 * Shows the player's gold with two exits: back to OVER, or a paid lottery draw leading to LOTTERY;
 * each click handler runs only while the inherited canClick is true.
 */
using UnityEngine;
using UnityEngine.UI;

public class CharactorPanel : BasePanel {

	public Text gold;
	private const string Open_Trigger = "Open";

	protected override void OnEnter() {
		this.gold.text = string.Empty + GameStatus.gold;
	}

	public void OnBackClick(){
		if(!canClick){
			return;
		}
		MusicControl.GetInstance ().PlayTap ();
		this.canClick = false;
		nextState = GameStatus.GameState.OVER;
		animator.SetTrigger(Exit_Trigger);
	}

	public void OnOpenClick() {
		if(!canClick){
			return;
		}
		MusicControl.GetInstance ().PlayTap ();
		MusicControl.GetInstance ().PlayLottery ();
		// Clearing canClick before charging means a repeated tap returns early and cannot deduct
		// LOTTERY_GOLD twice.
		this.canClick = false;
		GameStatus.gold -= MyConfiguration.LOTTERY_GOLD;
		MyConfiguration.SaveGold(GameStatus.gold);
		this.gold.text = string.Empty + GameStatus.gold;
		this.nextState = GameStatus.GameState.LOTTERY;
		animator.SetTrigger(Open_Trigger);
	}
}
