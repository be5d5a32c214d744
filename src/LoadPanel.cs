/*
 * On each enable, waits loadingTime seconds, then sets GameStatus.currentState to HELP if
 * GetIsFirst is true or MENU otherwise, starts the music and push ads, and adds a banner only when
 * not paid.
 */
using UnityEngine;

public class LoadPanel : MonoBehaviour {

	public float loadingTime = 1.0f;
	private GameStatus.GameState nextState = GameStatus.GameState.MENU;

	void OnEnable () {
		if (MyConfiguration.GetIsFirst ()) {
			nextState = GameStatus.GameState.HELP;
		}else{
			nextState = GameStatus.GameState.MENU;
		}
		Invoke ("ChangeState", loadingTime);
		
	}

	void ChangeState () {
		GameStatus.currentState = nextState;
		MusicControl.GetInstance ().PlayBakcground ();
		SDKUtils.ShowPushAds();

        if (!MyConfiguration.IsPaid ()) {
			SDKUtils.InitBanner();
        }
    }
}
