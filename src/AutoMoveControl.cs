/*
 * Moves this object towards a target point with SmoothDamp once a watched transform gets within a
 * horizontal offset of it, and disables the BoxCollider on the first child while the move runs.
 * Each Init overload stores the target, the watched transform, the offset, the duration and a
 * starting velocity, marks the mover available and starts InsteadUpdate. That coroutine calls
 * AutoMove once per end of frame until StopMove or the finished countdown clears the flag, and
 * then re-enables the collider.
 */
using UnityEngine;
using System.Collections;
using LTDebug;

/// <summary>
/// 自动移动脚本
/// </summary>
public class AutoMoveControl : MonoBehaviour {

	//定制目标点

	private Vector3 _targetPosition;
	//监控的物体位置
	private Transform _watchTransform;
	//间隔范围
	private float _startOffset;
	//移动间隔时长
	private float _duringTime;
	//当前移动的速度
	private Vector3 _velocity  = Vector3.zero;
	//是否可用
	private bool _isAvailable = false;
    //碰撞器
    private BoxCollider _collider;

    void Awake()
    {
        // Expects the collider on the first child, and Awake must run before Init because
        // InsteadUpdate toggles this reference.
        _collider = transform.GetChild(0).GetComponent<BoxCollider>();
    }

	/// <summary>
	/// 初始化测试模式
	/// </summary>
	/// <param name="tartgetPosition">目标点</param>
	/// <param name="watchTransform">监控目标</param>
	/// <param name="startOffset">间隔范围</param>
	/// <param name="duringTime">间隔时长</param>
	public void Init(Vector3 tartgetPosition,Transform watchTransform,float startOffset,float duringTime,bool autoInitVelocity){
		if(autoInitVelocity){
			// This is the constant velocity that covers the remaining distance in duringTime; for
			// example, 10 units away over 2 s gives 5 units per second.
			_velocity = (tartgetPosition-transform.position)/duringTime;
		Init(tartgetPosition,watchTransform,startOffset,duringTime,_velocity);
		}
		else{
		Init(tartgetPosition,watchTransform,startOffset,duringTime);
		}
	}
	/// <summary>
	/// 初始化测试模式-可自定义初始化速度
	/// </summary>
	/// <param name="tartgetPosition">目标点</param>
	/// <param name="watchTransform">监控目标</param>
	/// <param name="startOffset">间隔范围</param>
	/// <param name="duringTime">间隔时长</param>
	/// <param name="initVelocity">初始化速度</param>
	public void Init(Vector3 tartgetPosition,Transform watchTransform,float startOffset,float duringTime,Vector3 initVelocity){
		if(duringTime<=0){
			LTDebug.LTDebug.LogError("[代码有毒]移动时间必须大于0");
		}
		_targetPosition = tartgetPosition;
		_watchTransform = watchTransform;
		_startOffset = startOffset;
		_duringTime = duringTime;
		_velocity = initVelocity;
		_isAvailable=true;
		StartCoroutine(InsteadUpdate());
	}

	/// <summary>
	/// 初始化测试模式
	/// </summary>
	/// <param name="tartgetPosition">目标点</param>
	/// <param name="watchTransform">监控目标</param>
	/// <param name="startOffset">间隔范围</param>
	/// <param name="duringTime">间隔时长</param>
	public void Init(Vector3 tartgetPosition,Transform watchTransform,float startOffset,float duringTime){
		Init(tartgetPosition,watchTransform,startOffset,duringTime,Vector3.zero);
	}

	public void StopMove()
	{
		_isAvailable = false;
	}

	IEnumerator InsteadUpdate()
	{
        _collider.enabled = false;

		while(_isAvailable)
		{
			AutoMove();
			yield return new WaitForEndOfFrame();
		}

        _collider.enabled = true;
	}

	/// <summary>
	/// 自动移动过程
	/// </summary>
	private void AutoMove(){
		if(_isAvailable){
		float distance = transform.position.x - _watchTransform.position.x;
			// distance is this object's x minus the watched x, so movement starts only once the
			// watched object is no more than startOffset behind it. For example, with the object 8
			// units ahead and an offset of 10, it moves.
			if((distance)<=_startOffset){
				transform.position = Vector3.SmoothDamp(transform.position, _targetPosition, ref _velocity, _duringTime);
				// _duringTime is both SmoothDamp's smooth time and the remaining countdown, so the
				// smoothing tightens as it shrinks; at zero the object snaps exactly onto the
				// target.
				_duringTime-= Time.deltaTime;
				//完成
				if(_duringTime <=0){
					_isAvailable = false;
					transform.position = _targetPosition;
				}
			}
		}
	}
}
