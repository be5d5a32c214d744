/*
 * Guide screen that picks Chinese or English artwork from the device's system language and returns
 * to MENU when closed; both handlers do the same steps, including MyConfiguration.SetIsFirst.
 */
using UnityEngine;
using UnityEngine.UI;

public class HelpPanel : BasePanel {
	public UnityEngine.UI.Button BtnConfirm;
	public Image enConfirm;
	public Image chConfirm;
	public Image enGuide;
	public Image chGuide;

	/// <summary>
	/// Any of the three Chinese SystemLanguage values selects the Chinese images, and every other
	/// language falls back to English.
	/// </summary>
	protected override void OnEnter () {
		//中文
		if(Application.systemLanguage == SystemLanguage.Chinese ||
			Application.systemLanguage == SystemLanguage.ChineseSimplified ||
			Application.systemLanguage == SystemLanguage.ChineseTraditional){
			enConfirm.gameObject.SetActive(false);
			chConfirm.gameObject.SetActive(true);
			enGuide.gameObject.SetActive(false);
			chGuide.gameObject.SetActive(true);
			// Pointing the button's targetGraphic at the visible image makes its press and
			// highlight tinting apply to that image and not to the hidden one.
			BtnConfirm.targetGraphic = chConfirm;
		}else{//英文
			enConfirm.gameObject.SetActive(true);
			chConfirm.gameObject.SetActive(false);
			enGuide.gameObject.SetActive(true);
			chGuide.gameObject.SetActive(false);
			BtnConfirm.targetGraphic = enConfirm;
		}
	}

	public void OnConfirmClick() {
		if(!canClick){
			return;
		}
		MusicControl.GetInstance ().PlayTap ();
		this.canClick = false;
		MyConfiguration.SetIsFirst ();
		nextState = GameStatus.GameState.MENU;
		animator.SetTrigger (Exit_Trigger);
	}

	public void OnBackClick () {
		if (!canClick) {
			return;
		}
		MusicControl.GetInstance ().PlayTap ();
		this.canClick = false;
		MyConfiguration.SetIsFirst ();
		nextState = GameStatus.GameState.MENU;
		animator.SetTrigger (Exit_Trigger);
	}
}
