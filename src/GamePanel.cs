using UnityEngine;

/// <summary>
/// The in-game HUD: its touch area presses and releases the jump, its pause button pauses, and it
/// counts the time played.
/// </summary>
public class GamePanel : MonoBehaviour
{
    private static GamePanel mInstance;

    public static GamePanel GetInstance()
    {
        return mInstance;
    }

    void Awake()
    {
        mInstance = this;
    }

    void Update()
    {
        if (GameStatus.currentState == GameStatus.GameState.PLAYING)
        {
            GameStatus.GAME_TIME += Time.deltaTime;
        }
    }

    //新一局开始时重置界面
    public void initStatus()
    {
        JumpControl.POINT_PRESS = false;
    }

    public void ManualPauseGame()
    {
        if (GameStatus.currentState == GameStatus.GameState.PLAYING)
        {
            GameStatus.currentState = GameStatus.GameState.PAUSE;
        }
    }

    //触摸区按下
    public void OnTouchDown()
    {
        JumpControl.POINT_PRESS = true;
    }

    //触摸区抬起
    public void OnTouchUp()
    {
        JumpControl.POINT_PRESS = false;
    }
}
