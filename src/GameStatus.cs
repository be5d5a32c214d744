/*
 * Holds the game's global state in static fields and reacts when it changes. Other code assigns
 * currentState, and every SKIP_FRAMES frames Update calls WatchTheStatus, which compares it with
 * oldState. On a change it runs that state's side effects on the camera, player and map
 * singletons, then asks UIControl to switch screens. GameOver records the end of a run, and
 * OnApplicationPause turns a running game into PAUSE.
 */
using UnityEngine;
using System.Collections;
using IxlaTorGame.Tools.Shop;
using IxlaTorGame.Tools.IAP;

public class GameStatus : MonoBehaviour
{
    public enum GameState
    {
        PLAYING,
        OVER,
        PAUSE,
        MENU,
        SHOP,
        ENTER,
        LOTTERY,
        SET,
        GIFT,
        GET_CHARACTOR,
        HELP,
        LOAD,
    }
    public static int score = 0;//当前游戏分数(包括基础分+连跳奖励)
    public static int gold = 0;//当前游戏奖励
    public static float GAME_TIME = 0;//游戏用时
    public static bool isNewRecord = false;//产生了新纪录
    public static IShopItem TRYOUT_OBJ = null;//当前试用物体
    /// <summary>
    /// oldState and currentState start out different, so the first WatchTheStatus pass sees a
    /// change and switches the UI to the LOAD screen.
    /// </summary>
    public static GameState oldState = GameState.SHOP;
    public static GameState currentState = GameState.LOAD;

    void Awake()
    {
        // -1 leaves the frame rate at the platform default.
        Application.targetFrameRate = -1;
        oldState = GameState.SHOP;
        currentState = GameState.LOAD;
        LTDebug.LTDebug.Enable = false;
        Localization.SetLanguage(Application.systemLanguage);
        MyConfiguration.SetMusic(MyConfiguration.GetMusic());
        AudioListener.pause = false;
    }

    private int scaleWidth = 0;
    private int scaleHeight = 0;

    void Start()
    {
        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            IxlatorIAPSDK.authenticateLocalPlayer();
        }
        gold = MyConfiguration.GetGold();
        GAME_TIME = 0f;
    }

    IEnumerator InsteadUpdate()
    {
        while (true)
        {
            yield return new WaitForSeconds(.1f);
            WatchTheStatus();
        }
    }

    public static void InitAll()
    {
        // Resets every gameplay subsystem and the score; it is called when the state becomes MENU.
        PointsGenerator.getInstance().initAll();
        MapControl.getInstance().initMap();
        PlayerControl.getInstance().initPlayer();
        CameraControl.getInstance().initAll();
        UIControl.getInstance().initAll();
        score = 0;
    }

    //监视各个信号以改变游戏状态
    void WatchTheStatus()
    {
        //状态发生转变时
        if (oldState != currentState)
        {
            // oldState is updated before the handlers run, so each transition is handled once, and
            // any state change made later is picked up on the next check.
            oldState = currentState;
            //状态切换执行
            switch (currentState)
            {
                case GameState.MENU:
                    InitAll();
                    break;
                case GameState.OVER:
                    JumpControl.POINT_PRESS = false;
                    CameraControl.getInstance().StopMove();
                    PlayerControl.getInstance().PlayNone();
                    break;
                case GameState.PAUSE:
                    break;
                case GameState.PLAYING:
                    CameraControl.getInstance().StartMove();
                    PlayerControl.getInstance().PlayRun();
                    break;
                case GameState.SHOP:
                    PlayerControl.getInstance().PlayNone();
                    break;
                case GameState.ENTER:
                    LTDebug.LTDebug.Log("[代码有毒]此处不应该执行到");
                    break;
            }
            UIControl.getInstance().switchScreen();
        }
    }

    void Update()
    {
        if (Application.platform == RuntimePlatform.Android && Input.GetKeyDown(KeyCode.Escape))
        {
            SDKUtils.BackPress();
        }
        else if (Application.platform == RuntimePlatform.Android && Input.GetKeyDown(KeyCode.Menu))
        {
           
        }
        // With SKIP_FRAMES at 5, state changes are handled on every fifth frame, so they can take
        // effect up to four frames late.
        if (Time.frameCount % MyConfiguration.SKIP_FRAMES == 0)
        {
            WatchTheStatus();
        }
    }

    void OnApplicationPause(bool status)
    {
        //非暂停,即resume时(resume后调用start和OnApplicationPause)
        if (!status)
        {
            setDesignContentScale();
        }
        // Pausing the app during a run moves the game to PAUSE; any other state is left as it was.
        if (currentState == GameState.PLAYING)
        {
            currentState = GameState.PAUSE;
        }
    }

    public void setDesignContentScale()
    {
        // 放缩部分,实现用 低分辨率提升游戏速度

        if (scaleWidth == 0 && scaleHeight == 0)
        {
            int w = UnityEngine.Screen.currentResolution.width;
            int h = UnityEngine.Screen.currentResolution.height;

            //设定的分辨率为
            int design_w = 480;
            int design_h = 800;
            //设计尺寸
            float designContentScale = (float)design_w / (float)design_h;
            //实际设备尺寸
            float deviceContentScale = (float)w / (float)h;

            if (designContentScale < deviceContentScale)
            {
                design_w = Mathf.FloorToInt(design_h * deviceContentScale);
            }
            else if (designContentScale > deviceContentScale)
            {
                // For a 1080x1920 screen (aspect 0.5625, below the design 0.6), the height becomes
                // floor(480/0.5625)=853. perRate is 480/1080, below 1, so 480x853 is kept.
                design_h = Mathf.FloorToInt(design_w / deviceContentScale);
            }

            float perRate = (float)design_w / (float)w;
            if (perRate < 1.0)
            {
                scaleWidth = design_w;
                scaleHeight = design_h;
            }


        }
        if (scaleWidth > 0 && scaleHeight > 0)
        {
            //兼容其他设备
            if (scaleWidth % 2 == 0)
            {
                // The cached width is changed in place, so each call flips its parity, for example
                // 480 to 481 and then back to 480.
                scaleWidth = scaleWidth + 1;
            }
            else
            {
                scaleWidth = scaleWidth - 1;
            }
            Screen.SetResolution(scaleWidth, scaleHeight, true);
        }
    }

    public static void GameOver()
    {
        // Returns at once when the state is already OVER, so a second call during the same game
        // over does nothing.
        if (currentState == GameState.OVER) { return; }
        GameStatus.currentState = GameState.OVER;
        // Compares against the stored best before anything saves this run's score; the score
        // itself is not saved here.
        isNewRecord = score > MyConfiguration.GetBestScore();
        ScreenShotUtil.ShotScreen();
        PlayerControl.getInstance().ReleaseFreezen();
        MusicControl.GetInstance().PlayDead();
        MyConfiguration.AddContinueTimes();
        SDKUtils.ShowIRate();
    }
}
