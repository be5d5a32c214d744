/*
 * Runs a settings and tuning panel. It toggles music and opens social, feedback and restore
 * actions. On enable, it fills its editable fields from MyConfiguration. OnSubmit writes the
 * mission number, best score, gold, player collider, time scale and jump options back and returns
 * to the menu.
 */
using UnityEngine;

using UnityEngine.UI;

public class SetPanel : MonoBehaviour {
    public GameObject musicOn;
    public GameObject musicOff;
    public GameObject restoreBtn;
    public InputField missionNum;
    public Toggle colliderSet;
    public Slider timeScaleSet;
    public Text scaleValue;
    public InputField bestScore;
    public InputField goldSet;
    public InputField xSpeedSet;
    public InputField gravitySet;
    public InputField upSpeedSet;
    public Toggle doubleJumpSet;
    public Toggle longJumpSet;

    void Awake()
    {
        // These three fields are parsed as integers in OnSubmit, so they accept only integer input
        // and open a number pad.
        missionNum.characterValidation = InputField.CharacterValidation.Integer;
        missionNum.keyboardType = TouchScreenKeyboardType.NumberPad;
        bestScore.characterValidation = InputField.CharacterValidation.Integer;
        bestScore.keyboardType = TouchScreenKeyboardType.NumberPad;
        goldSet.characterValidation = InputField.CharacterValidation.Integer;
        goldSet.keyboardType = TouchScreenKeyboardType.NumberPad;
        // Restore is hidden on Android or once paid; otherwise IsPaid is false, so the else branch
        // always shows it.
        if (Application.platform == RuntimePlatform.Android || MyConfiguration.IsPaid())
        {
            restoreBtn.SetActive(false);
        }
        else
        {
            restoreBtn.SetActive(!MyConfiguration.IsPaid());
        }

        // The icon that is shown reflects the saved setting: "on" visible means music is enabled.
        if (MyConfiguration.GetMusic())
        {
            musicOn.SetActive(true);
            musicOff.SetActive(false);
        }
        else
        {
            musicOn.SetActive(false);
            musicOff.SetActive(true);
        }
    }

    void OnEnable()
    {
        bestScore.text = "" + MyConfiguration.GetBestScore();
        goldSet.text = "" + MyConfiguration.GetGold();
        xSpeedSet.text = "" + MyConfiguration.PLAYER_X_SPEED;
        gravitySet.text = "" + MyConfiguration.FAST_DOWN_SPEED;
        upSpeedSet.text = "" + MyConfiguration.UP_GIVEN_SPEED;
        doubleJumpSet.isOn = MyConfiguration.ENABLE_DOUBLE_JUMP;
        longJumpSet.isOn = MyConfiguration.ENABLE_LONG_JUMP;
    }

    public void OnBackClick()
    {
        SDKUtils.LogEvent("BACK_CLICK[SET_PANEL]");
        MusicControl.GetInstance().PlayTap();
        GameStatus.currentState = GameStatus.GameState.MENU;
    }

    /// <summary>
    /// This handles taps on the visible "on" icon, which turns music off; no tap sound is played
    /// after muting.
    /// </summary>
    public void OnMusicOnClick()
    {
        SDKUtils.LogEvent("MUSIC_OFF_CLICK[SET_PANEL]");
        MyConfiguration.SetMusic(false);
        musicOn.SetActive(false);
        musicOff.SetActive(true);
    }

    /// <summary>
    /// Tapping the "off" icon re-enables music, and the tap sound plays after the setting is saved.
    /// </summary>
    public void OnMusicOffClick()
    {
        SDKUtils.LogEvent("MUSIC_ON_CLICK[SET_PANEL]");
        MyConfiguration.SetMusic(true);
        musicOn.SetActive(true);
        musicOff.SetActive(false);
        MusicControl.GetInstance().PlayTap();
    }

    public void OnFaceBookClick()
    {
        SDKUtils.LogEvent("FACEBOOK_CLICK[SET_PANEL]");
        MusicControl.GetInstance().PlayTap();
        IxlaTorGame.Tools.IAP.IxlatorIAPSDK.dianZan();
    }

    public void OnTwitterClick()
    {
        SDKUtils.LogEvent("TWITTER_CLICK[SET_PANEL]");
        MusicControl.GetInstance().PlayTap();
        IxlaTorGame.Tools.IAP.IxlatorIAPSDK.twitterFollow();
    }

    public void OnRestoreClick()
    {
        SDKUtils.LogEvent("RESTORE_CLICK[SET_PANEL]");
        MusicControl.GetInstance().PlayTap();
        IxlaTorGame.Tools.IAP.IxlatorIAPSDK.restorePurchase();
    }

    public void OnEmailClick()
    {
        SDKUtils.LogEvent("EMAIL_CLICK[SET_PANEL]");
        MusicControl.GetInstance().PlayTap();
        IxlaTorGame.Tools.IAP.IxlatorIAPSDK.emailTo("support@studio.example", "Feedback to BestJump");
    }

    /// <summary>
    /// Mirrors the time-scale slider in its label as it moves.
    /// </summary>
    public void OnValueChange()
    {
        scaleValue.text = "" + timeScaleSet.value;
    }

    public void OnSubmit()
    {
        // Integer validation still lets a field be empty or "-": such a mission is none, such a
        // score or gold keeps the saved value.
        int setMissionNum;
        int.TryParse(missionNum.text, out setMissionNum);
        // Zero and negatives count the same as empty: "0" or "-3" both give -1.
        if (setMissionNum <= 0)
            setMissionNum = -1;
        int setBestScore;
        if (!int.TryParse(bestScore.text, out setBestScore))
            setBestScore = MyConfiguration.GetBestScore();
        int setGold;
        if (!int.TryParse(goldSet.text, out setGold))
            setGold = MyConfiguration.GetGold();

        MyConfiguration.DebugScore(setBestScore);
        MapControl.fixedMission = setMissionNum;
        // Enables or disables the player's box collider directly from the toggle.
        PlayerControl.getInstance().GetComponent<BoxCollider>().enabled = colliderSet.isOn;

        // Both the saved gold and the in-memory GameStatus.gold are updated so they match.
        MyConfiguration.SaveGold(setGold);
        GameStatus.gold = setGold;
        // Applied immediately; PausePanel saves and later restores whatever scale is current.
        Time.timeScale = timeScaleSet.value;
        MyConfiguration.ENABLE_DOUBLE_JUMP = doubleJumpSet.isOn;
        MyConfiguration.ENABLE_LONG_JUMP = longJumpSet.isOn;

        GameStatus.currentState = GameStatus.GameState.MENU;
    }
}
