// Stand-in for the platform SDK bridge (billing, ads, leaderboards, rating, mail and sharing) that
// the game calls. No platform is reached: every call is written to the log with its arguments.
// Billing answers unpaid; only a test's own call to SetPaidForTest makes it answer paid.
using System;
using UnityEngine;

namespace IxlaTorGame.Tools.IAP
{
    public static class IxlatorIAPSDK
    {
        private static bool paid;
        private static bool videoReady = true;
        private static Action pushClose;
        private static Action pushShow;
        private static Action<string> videoSuccess;

        private static void Log(string call, params object[] args)
        {
            Debug.Log("[IxlatorIAPSDK] " + call + "(" + string.Join(", ", args) + ")");
        }

        /// <summary>For tests only: makes billing answer paid.</summary>
        public static void SetPaidForTest(bool value)
        {
            paid = value;
        }

        /// <summary>Asks billing for a product; the answer comes back through onResult.</summary>
        public static void purchaseProduct(string productId, Action<string, bool> onResult)
        {
            Log("purchaseProduct", productId);
            Log("purchaseProduct answer", productId, paid ? "paid" : "unpaid");
            onResult(productId, paid);
        }

        public static void restorePurchase()
        {
            Log("restorePurchase");
        }

        /// <summary>Takes SDKUtils' "COMMAND,ARGUMENT" strings; PUSH shows a push ad, then closes it.</summary>
        public static void setTestFunc2(string command)
        {
            Log("setTestFunc2", command);
            if (command.StartsWith("PUSH,"))
            {
                if (pushShow != null)
                {
                    pushShow();
                }
                if (pushClose != null)
                {
                    pushClose();
                }
            }
        }

        public static void setPushADCallBack(string gameObjectName, Action onClose, Action onShow)
        {
            Log("setPushADCallBack", gameObjectName);
            pushClose = onClose;
            pushShow = onShow;
        }

        public static void setIncentivizedVedioCallBack(string gameObjectName, Action<string> onSuccess, Action<string> onFailed)
        {
            Log("setIncentivizedVedioCallBack", gameObjectName);
            videoSuccess = onSuccess;
        }

        public static bool ifSucFetchIncentivizedVideo()
        {
            return videoReady;
        }

        public static void fetchIncentivizedVideo()
        {
            Log("fetchIncentivizedVideo");
            videoReady = true;
        }

        /// <summary>Plays the rewarded video to its end: the success callback runs.</summary>
        public static void showIncentivizedVideo()
        {
            Log("showIncentivizedVideo");
            videoReady = false;
            if (videoSuccess != null)
            {
                videoSuccess("video");
            }
        }

        public static void authenticateLocalPlayer()
        {
            Log("authenticateLocalPlayer");
        }

        public static void showLeaderboard(string leaderboardId)
        {
            Log("showLeaderboard", leaderboardId);
        }

        public static void submitScoreToCatagory(int score, string leaderboardId)
        {
            Log("submitScoreToCatagory", score, leaderboardId);
        }

        public static void showRateApp(string appName, string appId)
        {
            Log("showRateApp", appName, appId);
        }

        public static void shareApp(string text, string picturePath, string appName, string appId)
        {
            Log("shareApp", text, picturePath, appName, appId);
        }

        public static void dianZan()
        {
            Log("dianZan");
        }

        public static void showBigAd()
        {
            Log("showBigAd");
        }

        public static void addBigAd()
        {
            Log("addBigAd");
        }

        public static void hideBanner()
        {
            Log("hideBanner");
        }

        public static void twitterFollow()
        {
            Log("twitterFollow");
        }

        public static void emailTo(string address, string subject)
        {
            Log("emailTo", address, subject);
        }
    }
}
