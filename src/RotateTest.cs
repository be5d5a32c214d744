using UnityEngine;

/// <summary>
/// 自动旋转
/// </summary>
public class RotateTest : MonoBehaviour {

    private bool mStarted;

    /// <summary>
    /// 旋转目标
    /// </summary>
    public Transform m_Target;

    /// <summary>
    /// 旋转速度
    /// </summary>
    public float m_RotateSpeed = 20;

    // Use this for initialization
    void Start() {

    }

	/// <summary>
	/// Left mouse button starts the rotation and right button stops it; the state persists between
	/// frames until the other button is pressed.
	/// </summary>
	void Update () {

        if (Input.GetMouseButtonDown(0)) {
            mStarted = true;
        }

        if (Input.GetMouseButtonDown(1)) {
            mStarted = false;
        }

        if (mStarted) {
            Rotate();
        }

    }

    /// <summary>
    /// 旋转
    /// </summary>
    void Rotate() {
        Vector3 euler = m_Target.rotation.eulerAngles;

        // Adds degrees per second scaled by frame time, so the turn rate stays the same whatever
        // the frame rate; at 20 and 0.05 s per frame each step adds 1 degree.
        euler.y += Time.deltaTime * m_RotateSpeed;

        m_Target.rotation = Quaternion.Euler(euler);
    }


}
