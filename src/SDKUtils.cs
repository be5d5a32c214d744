/*
 * Sends commands to the native SDK by passing one comma-joined string, made of a command name and
 * an argument, to setTestFunc2. For example, ShowToast("Hi") sends TOAST,Hi.
 */
using UnityEngine;
using IxlaTorGame.Tools.IAP;
using IxlaTorGame.Tools.Shop;

public class SDKUtils
{
    private SDKUtils()
    {
        // The private constructor stores the new object, so GetInstance creates it on first use;
        // the static methods below do not use it.
        mInstance = this;

    }
    private static SDKUtils mInstance;
    public static SDKUtils GetInstance()
    {
        if (mInstance == null)
        {
            new SDKUtils();
        }
        return mInstance;
    }
    private const string SEPERATOR = ",";
    private const string EVENT = "EVENT";
    private const string TOAST = "TOAST";
    private const string IRATE = "IRATE";
    private const string PUSH = "PUSH";
    private const string BACK = "BACK";
    private const string MENU = "MENU";
    private const string BANNER = "BANNER";

    public static void ShowToast(string str)
    {
        IxlatorIAPSDK.setTestFunc2(TOAST + SEPERATOR + str);
    }

    public static void ShowIRate()
    {
        // The argument is fixed, so only the command name selects the action, giving IRATE,NO.
        IxlatorIAPSDK.setTestFunc2(IRATE+","+"NO");
    }

    public static void ShowPushAds()
    {
        IxlatorIAPSDK.setTestFunc2(PUSH+","+"NO");
    }

    public static void BackPress()
    {
        IxlatorIAPSDK.setTestFunc2(SDKUtils.BACK + "," + "YES");
    }

    public static void MenuPress()
    {
        IxlatorIAPSDK.setTestFunc2(SDKUtils.MENU + "," + "YES");
    }

    public static void InitBanner()
    {
        IxlatorIAPSDK.setTestFunc2(SDKUtils.BANNER + "," + "YES");
    }

    internal static void LogEvent(string eventName)
    {
        IxlatorIAPSDK.setTestFunc2(EVENT + SEPERATOR + eventName);
    }
}
