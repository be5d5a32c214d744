/*
 * Singleton camera controller that scrolls the camera along x at PLAYER_X_SPEED per second in
 * LateUpdate while the global game state is PLAYING. Start records the start position, and initAll
 * restores it when the game resets. StartMove and StopMove toggle isMove. StopMove triggers a
 * shake from the ShakeCamera on this object only if the camera was moving.
 */
using UnityEngine;
using System.Collections;

public class CameraControl : MonoBehaviour
{
    // 静态单例实例
    private static CameraControl mInstance;

    // 是否正常移动
    private bool isMove = false;
    //摄像机运动速度 = MyConfiguration.PLAYER_X_SPEED
    //摄像机围绕定点抖动速度
    private Vector3 currentSpeed;
    private ShakeCamera shakeControl;

    private Vector3 oldPosition;
    // 开始位置
    private Vector3 startPosition;
    public float enterTime = 1f;
    private float timeSinceStarted;

    // 合法的访问器
    public static CameraControl getInstance()
    {
        return mInstance;
    }

    // 初始化
    void Awake()
    {
        // The static instance is set in Awake, so getInstance returns null before this object
        // wakes, and the last one awakened wins.
        mInstance = this;
        shakeControl = GetComponent<ShakeCamera>();
    }

    // 使用此方法初始化
    void Start()
    {
        startPosition = transform.position;
        oldPosition = startPosition;
    }

    // 初始化相机位置
    public void initAll()
    {
        transform.position = startPosition;
        oldPosition = startPosition;
    }

    // 相机进场已完毕
    private void FinishEnter()
    {
        GameStatus.currentState = GameStatus.GameState.PLAYING;
    }

    // 停止移动
    public void StopMove()
    {
        if (isMove)
        {
            shakeControl.Shake();
        }
        isMove = false;
    }

    // 游戏开始移动
    public void StartMove()
    {
        timeSinceStarted = 0f;
        isMove = true;
    }

    IEnumerator InsteadUpdate()
    {
        while (isMove)
        {
            yield return new WaitForSeconds(.01f);
            float timeOffset = Time.time - timeSinceStarted;
            timeSinceStarted = Time.time;

            if (timeOffset < 0.016f)
            {
                yield return new WaitForSeconds(0.016f - timeOffset);
            }
            oldPosition = transform.position;
            //速度适配帧率
            oldPosition.x += MyConfiguration.PLAYER_X_SPEED * 0.016f;
            transform.position = oldPosition;
        }
    }

    void LateUpdate()
    {
        if (GameStatus.currentState == GameStatus.GameState.PLAYING)
        {
            oldPosition = transform.position;
            // Independent of frame rate: at 60 fps deltaTime is about 0.0167, which moves the
            // camera about 0.22 units per frame.
            oldPosition.x += MyConfiguration.PLAYER_X_SPEED * Time.deltaTime;
            transform.position = oldPosition;
        }
    }

}
