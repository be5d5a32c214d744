/*
 * Moves the runner by hand each frame instead of through physics. LateUpdate runs only while
 * GameStatus is PLAYING. It polls input through the JudgeInput delegate, then JudgeSpeed turns the
 * press state into a vertical speed and a decay rate. JudgeMove then casts short rays at objects
 * whose names contain "floor": a hit above or ahead ends the game, and a hit below trims the fall
 * so the runner stops fixedDistance above a floor. On landing and on leaving ground, trigger
 * handling calls initAllStatus, AutoAdjustPosition or setCanFall to reset the flags this loop
 * reads.
 */
using UnityEngine;
using System;

public class JumpControl : MonoBehaviour {

    private delegate void InputControl();
    /// <summary>
    /// Read only by NormalInput, which copies it into upPress once per PLAYING frame.
    /// </summary>
    public static bool POINT_PRESS = false;
    private InputControl JudgeInput;// 判断当前输入类型委托
    private float ySpeed;// y轴移动速度
    private float fadeSpeed;// y轴速度衰减
    private Vector3 oldPosition;// 主角原始的位置
    private float remainPressTime;// 已按压时间
    /// <summary>
    /// Also the resting height above a floor's transform origin: AutoAdjustPosition snaps to it,
    /// and the fall clamp in JudgeMove stops at it.
    /// </summary>
    private float fixedDistance = 1f;// 地面检测距离
    private RaycastHit tempRaycastHit;
    /// <summary>
    /// startJump scores and plays effects only when tempControlTime has run down to zero or below,
    /// then resets it to this value. JudgeSpeed lowers it by deltaTime each jumping frame, so a new
    /// jump within 0.1 s still lifts the runner but does not score again.
    /// </summary>
    private float cannotJumpTime = 0.1f;
    private float tempControlTime;
    private bool isSecondTouch;
    private float tempMoveDistance = 1f;
    private float tempYMove;
    private float tempXMove;
    // 跳的步骤
    //	1 按下    2 按着或显示二段跳或放开    3 放开或第二次按下
    private bool isJump;
    private bool upPress;// true表示上方向按钮按下
    private bool isFirstTouch = true;
    private Vector3 tempOrign1 = Vector3.zero;
    private Vector3 tempOrign2 = Vector3.zero;
    private Vector3 tempDir = Vector3.zero;
    private Ray ray1 = new Ray();
    private Ray ray2 = new Ray();

    #region unity中代码
    //检查是否撞墙，储存4 ray射线防止每次读取
    private void JudgeMove() {
        #region ray
        oldPosition = transform.position;
        tempYMove = ySpeed * Time.deltaTime;
        // Forward step of PLAYER_X_SPEED units per second. ReleaseFreezen hands the same figure
        // to the rigidbody.
        tempXMove = MyConfiguration.PLAYER_X_SPEED * Time.deltaTime;
        // 撞击检测
        if (ySpeed > 0) {
            // Upward rays start from both top corners, 0.45 either side of centre and 0.45 up, and
            // reach tempMoveDistance.
            tempOrign1.x = transform.position.x + 0.45f;
            tempOrign1.y = transform.position.y + (0.5f - 0.05f);
            tempOrign2.x = transform.position.x - 0.45f;
            tempOrign2.y = transform.position.y + (0.5f - 0.05f);
            tempDir = Vector3.up;
            ray1.origin = tempOrign1;
            ray1.direction = tempDir;
            if (Physics.Raycast(ray1, out tempRaycastHit, tempMoveDistance)
                && tempRaycastHit.collider != null && tempRaycastHit.collider.gameObject.name.Contains("floor")) {
                LTDebug.LTDebug.Log("顶部撞墙死");
                MusicControl.GetInstance().PlayHitWall();
                GameStatus.GameOver();
                return;
            }
            ray2.origin = tempOrign2;
            ray2.direction = tempDir;
            if (Physics.Raycast(ray2, out tempRaycastHit, tempMoveDistance)
                && tempRaycastHit.collider != null && tempRaycastHit.collider.gameObject.name.Contains("floor")) {
                LTDebug.LTDebug.Log("顶部撞墙死");
                MusicControl.GetInstance().PlayHitWall();
                GameStatus.GameOver();
                return;
            }
        }
        // Forward rays run from the front face at 0.4 above and 0.1 below centre, so an obstacle
        // ahead at either height is caught.
        tempOrign1.x = transform.position.x + 0.5f;
        tempOrign1.y = transform.position.y + 0.4f;
        tempOrign2.x = transform.position.x + 0.5f;
        tempOrign2.y = transform.position.y - 0.1f;
        tempDir = Vector3.right;
        ray1.origin = tempOrign1;
        ray1.direction = tempDir;
        if (Physics.Raycast(ray1, out tempRaycastHit, tempMoveDistance)
            && tempRaycastHit.collider != null && tempRaycastHit.collider.gameObject.name.Contains("floor")) {
            LTDebug.LTDebug.Log("前部撞墙死");
            MusicControl.GetInstance().PlayHitWall();
            GameStatus.GameOver();
            return;
        }
        ray2.origin = tempOrign2;
        ray2.direction = tempDir;
        if (Physics.Raycast(ray2, out tempRaycastHit, tempMoveDistance)
            && tempRaycastHit.collider != null && tempRaycastHit.collider.gameObject.name.Contains("floor")) {
            LTDebug.LTDebug.Log("前部撞墙死");
            MusicControl.GetInstance().PlayHitWall();
            GameStatus.GameOver();
            return;
        }
        
        // Only while falling, one ray goes down from each bottom corner with length fixedDistance,
        // and each hit can only raise tempYMove, never lower it.
        if (ySpeed < 0) {
            tempOrign1.x = transform.position.x + 0.5f;
            tempOrign1.y = transform.position.y;
            tempOrign2.x = transform.position.x - 0.5f;
            tempOrign2.y = transform.position.y;
            tempDir = Vector3.down;
            ray1.origin = tempOrign1;
            ray1.direction = tempDir;
            if (Physics.Raycast(ray1, out tempRaycastHit, fixedDistance)
                && tempRaycastHit.collider != null
                && tempRaycastHit.collider.gameObject.name.Contains("floor")) {
                // Example: runner at y 1.3 over a floor whose origin is at 0 gives 1.3 − 0 − 1 =
                // 0.3. A planned step of −0.5 exceeds that, so tempYMove becomes −0.3 and the
                // runner ends at y 1.0. A step of −0.2 is left alone.
                float tempNeedMove = transform.position.y - tempRaycastHit.transform.position.y - fixedDistance;
                if (tempNeedMove < -tempYMove) {
                    tempYMove = -tempNeedMove;
                }
            }
            ray2.origin = tempOrign2;
            ray2.direction = tempDir;
            if (Physics.Raycast(ray2, out tempRaycastHit, fixedDistance)
                && tempRaycastHit.collider != null
                && tempRaycastHit.collider.gameObject.name.Contains("floor")) {
                float tempNeedMove = transform.position.y - tempRaycastHit.transform.position.y - fixedDistance;
                if (tempNeedMove < -tempYMove) {
                    tempYMove = -tempNeedMove;
                }
            }
            
        }
        #endregion
        
        oldPosition.y += tempYMove;
        oldPosition.x += tempXMove;
        ySpeed -= fadeSpeed * Time.deltaTime;// 速度衰减
        transform.position = oldPosition;
    }

    private void NormalInput() {
        upPress = JumpControl.POINT_PRESS;
    }

    private void startJump() {
        if (tempControlTime <= 0) {
            GameStatus.score++;
            PlayerControl.getInstance().PlayJumpParticle();
            MusicControl.GetInstance().PlayJump();
            tempControlTime = cannotJumpTime;
        }
        isJump = true;
        remainPressTime = 0;
        // Every jump, scored or not, restarts at the full upward speed and resets the long-press
        // timer.
        ySpeed = MyConfiguration.UP_GIVEN_SPEED;
        isFirstTouch = true;
    }

    // 根据当前状态增减y速度
    private void JudgeSpeed() {
        // A press starts a jump only when none is running, and that includes falling after
        // setCanFall.
        if (!isJump && (upPress )) {
            startJump();
        }
        if (isJump) {// 跳起的过程中才有效
            tempControlTime -= Time.deltaTime;
            // While the first press is held, the slow decay applies as long as long jumps are
            // enabled and the hold is under MAXIMUM_PRESS_TIME; after that the fast decay applies.
            // This branch also runs on the frame startJump fires.
            if (upPress && isFirstTouch) {// 按下状态，表示一直按着
                if (!MyConfiguration.ENABLE_LONG_JUMP || (remainPressTime >= MyConfiguration.MAXIMUM_PRESS_TIME)) {
                    fadeSpeed = MyConfiguration.FAST_DOWN_SPEED;
                } else {
                    fadeSpeed = MyConfiguration.SLOW_DOWN_SPEED;
                    remainPressTime += Time.deltaTime;
                }
            } else if (MyConfiguration.ENABLE_DOUBLE_JUMP && upPress && !isFirstTouch && isSecondTouch) {
                MusicControl.GetInstance().PlayJump();
                ySpeed = MyConfiguration.UP_GIVEN_SPEED;
                isFirstTouch = false;
                isSecondTouch = false;
            }
            if (!upPress && isFirstTouch) {
                fadeSpeed = MyConfiguration.FAST_DOWN_SPEED;
                isFirstTouch = false;
            }
        }
    }
    /// <summary>
    /// Order matters: input feeds JudgeSpeed, and JudgeMove then uses the ySpeed and fadeSpeed it
    /// produces.
    /// </summary>
    private void LateUpdate() {
        if (GameStatus.currentState == GameStatus.GameState.PLAYING) {
            JudgeInput();
            JudgeSpeed();
            JudgeMove();
        }
    }
    #endregion
    #region outer
    public void AutoAdjustPosition(Vector3 floorPosition) {
        oldPosition = transform.position;
        oldPosition.y = floorPosition.y + fixedDistance;
        transform.position = oldPosition;
    }

    public bool getIsJump() {
        return this.isJump;
    }

    /// <summary>
    /// Called when the runner leaves all ground without jumping. Unlike initAllStatus it sets the
    /// fast decay, so ySpeed turns negative and the runner drops. Because isJump is false, a press
    /// can still start a full jump in mid-air.
    /// </summary>
    public void setCanFall() {
        isJump = false;
        upPress = false;
        isFirstTouch = true;
        isSecondTouch = true;
        ySpeed = 0f;
        fadeSpeed = MyConfiguration.FAST_DOWN_SPEED;
    }

    /// <summary>
    /// fadeSpeed 0 keeps a grounded runner at its height. JudgeInput is assigned only here, so this
    /// must run before LateUpdate reaches PLAYING.
    /// </summary>
    public void initAllStatus() {
        isJump = false;
        upPress = false;
        isFirstTouch = true;
        isSecondTouch = true;
        ySpeed = 0;
        fadeSpeed = 0f;
        JudgeInput = NormalInput;
    }
    #endregion
    public float GetYSpeed()
    {
        return ySpeed;
    }
}
