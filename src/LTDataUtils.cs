using UnityEngine;

/// <summary>
/// 本地数据保存工具类
/// </summary>
public class LTDataUtils 
{
    /// <summary>
    /// 保存数据
    /// </summary>
    public static void SaveData()
    {
    }
}
