/*
 * Wraps Debug.Log and Debug.LogError so that each prints only while the static Enable flag is
 * true.
 */
using UnityEngine;

namespace LTDebug
{
	/// <summary>
	/// 调试日志：只有 Enable 打开时才输出到 Debug
	/// </summary>
	public class LTDebug
	{
		public static bool Enable = true;

		public static void Log(object message)
		{
			if (Enable)
			{
				Debug.Log(message);
			}
		}

		public static void LogError(object message)
		{
			if (Enable)
			{
				Debug.LogError(message);
			}
		}
	}
}
