/*
 * Freezes the game while the pause panel is shown and shows the current score and gold. ResumeGame
 * restores the earlier time scale, unpauses audio and returns to play.
 */
using UnityEngine;
using UnityEngine.UI;

public class PausePanel : MonoBehaviour 
{

    public Text score;
    public Text gold;
    private float timescale;

    void Start()
    {

    }

    void OnEnable()
    {
        SDKUtils.LogEvent("PAUSE[PAUSE_PANEL]");
        // The scale in force is saved so ResumeGame restores it, including a non-default value set
        // from the settings panel, instead of assuming 1.
        timescale = Time.timeScale;
        Time.timeScale = 0.0f;
        AudioListener.pause = true;
        score.text = "" + GameStatus.score;
        gold.text = "" + GameStatus.gold;
    }

    public void OnBackClick()
    {
        SDKUtils.LogEvent("RESUME[PAUSE_PANEL]");
        GetComponent<Animator>().SetTrigger("Exit");
    }

    public void ResumeGame()
    {
        GameStatus.currentState = GameStatus.GameState.PLAYING;
        Time.timeScale = timescale;
        AudioListener.pause = false;
    }
}
