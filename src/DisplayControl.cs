using UnityEngine;

public class DisplayControl : MonoBehaviour
{
	/// <summary>
	/// 低于这个FPS 将开启 低画质渲染
	/// </summary>
	public const float LOW_FPS = 40f;

	private static DisplayControl mInstance;
	/// <summary>
	/// 获取当前显示控制器的实例
	/// </summary>
	/// <returns>当前显示控制器的实例</returns>
	public static DisplayControl GetInstance(){
		return mInstance;
	}
	/// <summary>
	/// 画质等级
	/// </summary>
	public enum DisplayLevel{
		HIGH,		//默认高质量
		MIDDLE,		//中等质量
		LOW			//低质量
	}

	/// <summary>
	/// 背景图片的物体
	/// </summary>
	public GameObject BGIMG;
	/// <summary>
	/// 当前画质等级
	/// </summary>
	private DisplayLevel currentLevel;


	/// <summary>
	/// Each new instance replaces the static one; GetInstance returns null before any Awake has
	/// run.
	/// </summary>
	void Awake(){
		mInstance = this;
		currentLevel = DisplayLevel.HIGH;
	}

	/// <summary>
	/// 改变画质等级
	/// </summary>
	/// <param name="displayLevel">显示等级</param>
	public void ChnageQuality(DisplayLevel displayLevel)
	{
		currentLevel = displayLevel;
		// Only LOW hides the background; MIDDLE looks the same as HIGH here.
		if(displayLevel == DisplayLevel.LOW){
			BGIMG.SetActive(false);
		}
		else{
			BGIMG.SetActive(true);
		}
	}

	/// <summary>
	/// 获取当前显示等级
	/// </summary>
	/// <returns>当前显示等级</returns>
	public DisplayLevel GetCurrentLevel(){
		return currentLevel;
	}

}
