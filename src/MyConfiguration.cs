/*
 * Holds the game's constants, plus a save record that lives in static fields and in a text file
 * under the persistent data path. ReadData loads the file once, or creates it with defaults, and
 * every getter calls it first. Setters change a cached field and rewrite the whole file through
 * SaveData. The file is a series of KEY:::value entries joined by |||.
 */
using IxlaTorGame.Tools.Shop;
using System.IO;
using System;
using UnityEngine;
using IxlaTorGame.Tools.IAP;

public class MyConfiguration : MonoBehaviour
{
    public const bool isDebug = false;
    public const string EMAIL_ADDRESS = "report@studio.example";
    public const string EMAIL_SUBJECT = "Feedback to BestJump";
    public const string SID = "YOUR_APP_STORE_ID";
    public const string ANDROID_PACKAGENAME = "com.ixlator.bestjump";
    public const string IOS_PACKAGENAME = "best-jump";
    public const string IOS_SCORE = "com.ixlator.bestjump.score";
    public const string ANDROID_SCORE = "YOUR_LEADERBOARD_ID";

    public const int FPS_SET = 60;
    public const int FPS_IPHONE4 = 20;
    public const int SKIP_FRAMES = 5;
    public const int FIRST_SAFE_ROAD = 25;
    public const int MIN_SAFE_LENGTH = 11;
    public const int MAX_SAFE_LENGTH = 14;

    public static bool ENABLE_LONG_JUMP = false;   /*是否解锁长按跳*/
    //为了增强用户体验,无论如何,均不允许二段跳与长按跳同时存在
    public static bool ENABLE_DOUBLE_JUMP = true;   /*是否解锁二段跳*/
    public const float PLAYER_X_SPEED = 13.200001f;//水平运动速度
    public const float UP_GIVEN_SPEED = 24f;//上升初速度    
    public const float FAST_DOWN_SPEED = 100.8f;//极速下坠速度 
    public const float SLOW_DOWN_SPEED = 23f;   //缓慢下坠速度
    public const float MAXIMUM_PRESS_TIME = 0.8f;  //最长按压时间
    public const float AUTO_RAISE_SPEED = 50f;   //自动提升速度

    public const int LOTTERY_GOLD = 1000;
    public const int GIFT_GOLD = 50;
    public const int VIDEO_GOLD = 100;
    public const int BUY_GOLD = 10000;
    public const int MAX_NO_ADS_TIME = 5;
    public const int GET_FREE_GOLD_TIME = 300;
    public const int TRY_NEED_TIME = 10;

    /// <summary>
    /// Counts game overs this session through AddContinueTimes; SaveData does not write it.
    /// </summary>
    public static int NOADS_TIMES;
    public static string SHARE_CONTEXT = "OMG! I got 0 points in #BestJump game. ";
    public static int FREE_GOLD = 50;



    private const string MAX_SCORE_KEY = "MAX_SCORE";
    private const string GOLD_KEY = "GOLD";
    private const string MUSIC_KEY = "MUSIC";
    private const string CONTINUE_TIMES = "CONTINUE";
    private const string ISFIRST_KEY = "ISFIRST";
    private const string ISFIRSTOVER_KEY = "ISFIRSTOVER";


    private const string SPERATE1 = "|||";
    private const string SPERATE2 = ":::";

    private static string FILE_PATH;
    private static int saveMaxScore = 0;
    private static int saveGold = 0;
    private static int saveMusic;
    private static int saveContinuTimes = 0;
    private static int saveIsFirst = 0;
    private static int saveIsFirstOver = 0;
    /// <summary>
    /// Set after the first load so later getters use the cached values instead of reading the file
    /// again.
    /// </summary>
    private static bool isRead = false;

    /// <summary>
    /// 读取本地档案
    /// </summary>
    private static void ReadData()
    {
        if (isRead) { return; }
        FILE_PATH = Application.persistentDataPath+"/savedata";
        if (!File.Exists(FILE_PATH))//未找到文件-所以初始化档案
        {
            saveMaxScore = 0;
            saveGold = 0;
            // A new save starts with music on and with no score, gold or flags, and it is written
            // to disk at once.
            saveMusic = 1;
            saveContinuTimes = 0;
            saveIsFirst = 0;
            saveIsFirstOver = 0;
            SaveData();
        }
        else//找到文件
        {
            string saveString = File.ReadAllText(FILE_PATH);
            // Split treats the separator as single characters, so each '|' splits and the pieces
            // between adjacent bars are empty strings, which are skipped.
            string[] values = saveString.Split(SPERATE1.ToCharArray());
            for (int i = 0; i < values.Length; i++)
            {
                if (values[i].Equals(string.Empty))
                {
                    continue;
                }
                // Splitting on ':' the same way turns MAX_SCORE:::12 into MAX_SCORE, two empty
                // strings and 12, which is why the value is read from index 3.
                string[] contents = values[i].Split(SPERATE2.ToCharArray());
                if (contents[0].Equals(MAX_SCORE_KEY))
                {
                    // int.Parse throws on a non-numeric value, and an entry with fewer than three
                    // colons puts contents[3] out of range; either exception leaves isRead false.
                    saveMaxScore = int.Parse(contents[3]);
                }
                if (contents[0].Equals(GOLD_KEY))
                {
                    saveGold = int.Parse(contents[3]);
                }
                if (contents[0].Equals(MUSIC_KEY))
                {
                    saveMusic = int.Parse(contents[3]);
                }
                if (contents[0].Equals(CONTINUE_TIMES))
                {
                    saveContinuTimes = int.Parse(contents[3]);
                }
                if (contents[0].Equals(ISFIRST_KEY))
                {
                    saveIsFirst = int.Parse(contents[3]);
                }
                if (contents[0].Equals(ISFIRSTOVER_KEY))
                {
                    saveIsFirstOver = int.Parse(contents[3]);
                }

            }
        }
        isRead= true;
    }

    /// <summary>
    /// 保存档案
    /// </summary>
    private static void SaveData()
    {
        // ReadData matches entries by key, so the order written here does not matter when the file
        // is read.
        string saveString = "MAX_SCORE:::" + saveMaxScore + SPERATE1 + "GOLD:::" + saveGold + SPERATE1 + "MUSIC:::" + saveMusic + SPERATE1 + "CONTINUE:::" + saveContinuTimes + SPERATE1 + "ISFIRST:::" + saveIsFirst + SPERATE1 + "ISFIRSTOVER:::" + saveIsFirstOver;
        File.WriteAllText(FILE_PATH,saveString);
    }

    /// <summary>
    /// 是否是第一次
    /// </summary>
    public static bool GetIsFirst()
    {
        ReadData();
        // 0 means SetIsFirst has not yet cleared the first-run flag.
        return saveIsFirst == 0 ? true : false;
    }

    /// <summary>
    /// 设置不是第一次(不到万不得已 不要执行)
    /// </summary>
    public static void SetIsFirst()
    {
        // Relies on ReadData having run, because FILE_PATH and the other cached values that
        // SaveData writes are only loaded there.
        saveIsFirst = 1;
        SaveData();
    }
    /// <summary>
    /// 保存游戏成绩
    /// </summary>
    /// <param name="num">成绩</param>
    /// <returns>是否保存了成绩</returns>
    public static bool SaveScore(int num)
    {
        ReadData();
        // Only a strictly higher score is saved; an equal score returns false and leaves the file
        // as it is.
        if (num > saveMaxScore)
        {
            saveMaxScore = num;
            SaveData();
            return true;
        }
        return false;
    }

   
    /// <summary>
    /// 调试模式中保存成绩
    /// </summary>
    /// <param name="num">成绩</param>
    public static void DebugScore(int num)
    {
        // Changes only the cached value; it reaches the file only if a later call rewrites the
        // save.
        saveMaxScore = num;
    }

    /// <summary>
    /// 获取最高记录
    /// </summary>
    public static int GetBestScore()
    {
        ReadData();
        return saveMaxScore;
    }
    
    /// <summary>
    /// 是否已付费购买了无广告版
    /// </summary>
    public static bool IsPaid()
    {
        // With no Shop instance the player counts as paid, so code that checks for ads behaves as
        // it does after the no-ads purchase.
        if (null == Shop.Inst)
        {
            return true;
        }
        return Shop.Inst.IsNoAds;
    }

    /// <summary>
    /// 获取游戏奖励的金币总和
    /// </summary>
    public static int GetGold()
    {
        ReadData();
        return saveGold;
    }

    /// <summary>
    /// 保存游戏金币数量
    /// </summary>
    /// <param name="gold"></param>
    public static void SaveGold(int gold)
    {
        saveGold = gold;
        SaveData();
    }

    //设置游戏音效
    public static void SetMusic(bool enable)
    {
        // Mutes or unmutes all audio through the global listener volume, and stores 1 or 0 to
        // match.
        AudioListener.volume = enable ? 1: 0;
        saveMusic = enable? 1 : 0;
        SaveData();
    }

    public static bool GetMusic()
    {
        ReadData();
        return saveMusic == 1;
    }

    //获取游戏继续的总次数
    public static int GetContinueTimes()
    {
        ReadData();
        return saveContinuTimes;
    }

    //增加1次游戏继续次数
    public static void AddContinueTimes()
    {
        NOADS_TIMES++;
        saveContinuTimes++;
        SaveData();
    }

    //清除游戏继续次数
    public static void ClearContinueTimes()
    {
        saveContinuTimes = 0;
        SaveData();
    }

    //是否第一次死亡
    public static bool IsFirstOver()
    {

        ReadData();
        // Reading this clears the flag, so only the first call on a save returns true, and each
        // call rewrites the file.
        bool result = saveIsFirstOver == 0 ? true : false;
        saveIsFirstOver = 1;
        SaveData();
        return result;

    }
}
