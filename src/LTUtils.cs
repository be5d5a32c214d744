/*
 * Static helpers for drawing distinct random ints, picking a random element, rendering a camera
 * into a PNG file and setting the layer of a whole transform hierarchy.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.IO;

public class LTUtils {
	private static LTUtils mInstance;

	private LTUtils() {
	}

	private static LTUtils GetInstance() {
		if (mInstance == null) {
			mInstance = new LTUtils();
		}
		return mInstance;
	}

	/// <summary>
	/// 函数返回一个不重复的 独立随机数的数组，功能与Bingo抽奖机相似！
	/// </summary>
	/// <param name="num">随机数组的个数</param>
	/// <param name="min">随机数最小值</param>
	/// <param name="max">随机数最大值</param>
	public static int[] GetRandoms(int num, int min, int max) {
		HashSet<int> hashSet = new HashSet<int>();
		int[] arr = new int[num];
		int i = 0;
		// The loop ends only after num distinct values are drawn, and Random.Range excludes max,
		// so callers need max - min >= num; num = 0 returns an empty array at once.
		while (hashSet.Count < num) {
			int ram = UnityEngine.Random.Range(min, max);  //一个随机的int数
			if (hashSet.Add(ram))
			// 10万次以内的查询一般不需要hash，Add时就会自动去除重复的元素，
			//只不过其效率比直接往数组中加入元素稍慢而已。
			{
				arr[i++] = ram;
			}
		}
		return arr;
	}

	public static int GetRandom(int[] availableNum) {
		// Each element is equally likely; an empty array throws, because Range(0, 0) yields index
		// 0.
		int random = UnityEngine.Random.Range(0, availableNum.Length);
		return availableNum[random];
	}

	public static Texture2D CaptureCamera(Camera camera, Rect rect, string imgPath) {
		// 创建一个RenderTexture对象  
		RenderTexture rt = new RenderTexture((int) rect.width, (int) rect.height, 0);
		// 临时设置相关相机的targetTexture为rt, 并手动渲染相关相机  
		camera.targetTexture = rt;
		camera.Render();

		// 激活这个rt, 并从中中读取像素。  
		RenderTexture.active = rt;
		Texture2D screenShot = new Texture2D((int) rect.width, (int) rect.height, TextureFormat.RGB24, false);
		// Only the rect's width and height are used, and pixels are always read starting at (0, 0)
		// of the render target.
		screenShot.ReadPixels(new Rect(0, 0, rect.width, rect.height), 0, 0); // 注：这个时候，它是从RenderTexture.active中读取像素  
		screenShot.Apply();

		// 重置相关参数，以使用camera继续在屏幕上显示  
		camera.targetTexture = null;
		RenderTexture.active = null;
		GameObject.Destroy(rt);

		// 最后，将这张图片保存到png文件  
		byte[] bytes = screenShot.EncodeToPNG();
		System.IO.File.WriteAllBytes(imgPath, bytes);
		Debug.Log(string.Format("截屏了一张照片: {0}", imgPath));

		return screenShot;
	}

	public static void ChangeLayers(Transform tran, int setLayer) {
		tran.gameObject.layer = setLayer;
		for (int i = 0; i < tran.childCount; i++) {
			ChangeLayers(tran.GetChild(i), setLayer);
		}
	}
}
