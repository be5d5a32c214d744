using UnityEngine;

/// <summary>
/// Pushes x each Update toward a target that is always PLAYER_X_SPEED ahead, on top of
/// JumpControl's own x step.
/// </summary>
public class MoveControl : MonoBehaviour {
    private Vector3 oldPosition;
    private float xVelocity = MyConfiguration.PLAYER_X_SPEED;
    private float smoothTime = 1;
    //为主角平滑过度右移，实现加速
    private void SmoothMove() {
        if (GameStatus.currentState == GameStatus.GameState.PLAYING) {
            oldPosition = transform.position;
            oldPosition.x = Mathf.SmoothDamp(transform.position.x, transform.position.x + MyConfiguration.PLAYER_X_SPEED, ref xVelocity, smoothTime);
            transform.position = oldPosition;
        }
    }
    private void Update() {
        SmoothMove();
    }
}
