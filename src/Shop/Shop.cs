/*
 * Keeps which skins are owned, which one is current and whether ads are removed, and stores all of
 * this as lines of a file under the persistent data folder. Init resets that state and reads the
 * file; until Init runs, only Default skins count as owned. The two panels reach the shop through
 * Inst, read state with IsUnlocked and change it with SetCurrent or Buy, and the Raise methods
 * turn their clicks into public events. Payments go through IxlatorIAPSDK with a callback, and the
 * state changes and is saved only when that callback reports paid.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using IxlaTorGame.Tools.IAP;

namespace IxlaTorGame.Tools.Shop
{
    /// <summary>
    /// 商店：皮肤的解锁与当前皮肤、去广告，存档在一个文本文件里
    /// </summary>
    public class Shop : MonoBehaviour
    {
        const string NOADS_ID = "noads";         // 去广告的商品id
        /// <summary>
        /// The leading slash is needed because SavePath appends this to persistentDataPath by plain
        /// concatenation, with no path separator added.
        /// </summary>
        const string SAVE_FILE = "/shopdata";

        /// <summary>
        /// Each Awake overwrites this, so the panels talk to whichever Shop woke last.
        /// </summary>
        public static Shop Inst;

        public View.LotteryPanel m_LotteryPanel;
        public View.PurchasePanel m_PurchasePanel;

        public event Action closed;
        public event Action<IShopItem> itemSelected;
        public event Action<bool> noAdsReturned;
        /// <summary>
        /// The dictionary holds "ButtonType", the ShopButtonType as an int, and "Item", the skin
        /// shown or drawn, which may be null.
        /// </summary>
        public event Action<Dictionary<string, object>> buttonClicked;
        public event Action<string, bool> purchaseReturned;   // 商品id，是否付款成功
        /// <summary>
        /// Raised only when a skin becomes newly owned: either a lottery draw of a skin not yet
        /// owned or a paid purchase.
        /// </summary>
        public event Action<IShopItem> itemActivated;

        private ShopItem[] mItems;
        /// <summary>
        /// Names of skins owned through lottery or purchase. Default skins count as owned through
        /// IsUnlocked without being stored here.
        /// </summary>
        private readonly HashSet<string> mUnlocked = new HashSet<string>();
        private ShopItem mCurrent;
        private bool mNoAds;

        public bool IsNoAds => mNoAds;
        public IShopItem GetCurrentItem => mCurrent;

        /// <summary>
        /// Gives the first Default-type skin in child order, or null when there is none.
        /// </summary>
        public IShopItem DefaultItem
        {
            get
            {
                foreach (ShopItem item in Items)
                {
                    if (item.m_UnlockType == ItemUnlockType.Default)
                    {
                        return item;
                    }
                }
                return null;
            }
        }

        // 所有皮肤（未激活的子物体）
        internal ShopItem[] Items
        {
            get
            {
                if (mItems == null)
                {
                    // The true argument includes inactive children, and the skins are inactive.
                    // The result is cached, and Init refreshes the cache.
                    mItems = GetComponentsInChildren<ShopItem>(true);
                }
                return mItems;
            }
        }

        /// <summary>
        /// For example, a persistentDataPath of "/data" gives "/data/shopdata".
        /// </summary>
        static string SavePath => Application.persistentDataPath + SAVE_FILE;

        void Awake()
        {
            Inst = this;
        }

        /// <summary>
        /// 读取存档；没有存档时只拥有默认皮肤
        /// </summary>
        public void Init()
        {
            mItems = GetComponentsInChildren<ShopItem>(true);
            mUnlocked.Clear();
            // Everything is cleared first, so a second Init replaces the state instead of merging
            // with it.
            mCurrent = null;
            mNoAds = false;
            if (!File.Exists(SavePath))
            {
                // With no save file, ads stay on, there is no current skin and only Default skins
                // are owned.
                return;
            }
            try
            {
                string[] lines = File.ReadAllLines(SavePath);
                // Any first line other than "1", such as "0" or an empty line, means ads are not
                // removed.
                mNoAds = lines.Length > 0 && lines[0] == "1";
                string current = lines.Length > 1 ? lines[1] : null;
                for (int i = 2; i < lines.Length; i++)
                {
                    // Duplicate lines collapse in the set. Names that match no skin are kept and
                    // written back by Save.
                    mUnlocked.Add(lines[i]);
                }
                foreach (ShopItem item in mItems)
                {
                    // The saved current skin is accepted only if a skin with that name exists and
                    // is still owned; otherwise mCurrent stays null. There is no break, so if two
                    // skins share a name, the last one wins.
                    if (item.Name == current && IsUnlocked(item))
                    {
                        mCurrent = item;
                    }
                }
            }
            catch (Exception e)
            {
                // The error is only logged. If ReadAllLines itself fails, the defaults set above
                // stay.
                Debug.LogError("读取商店存档失败: " + e.Message);
            }
        }

        // 存档格式：第一行去广告(1/0)，第二行当前皮肤名(可为空)，其后每行一个已解锁皮肤名
        void Save()
        {
            // The whole file is rewritten on each call. For example, ads removed, current "Red"
            // and owned {Red, Blue} gives the lines "1", "Red", "Red", "Blue"; the order of the
            // owned lines follows the set's enumeration.
            List<string> lines = new List<string>();
            lines.Add(mNoAds ? "1" : "0");
            lines.Add(mCurrent != null ? mCurrent.Name : string.Empty);
            lines.AddRange(mUnlocked);
            try
            {
                File.WriteAllLines(SavePath, lines.ToArray());
            }
            catch (Exception e)
            {
                // The state in memory has already changed, so the file lags behind it until a
                // later Save succeeds.
                Debug.LogError("保存商店存档失败: " + e.Message);
            }
        }

        /// <summary>
        /// 购买去广告，结果由 noAdsReturned 返回
        /// </summary>
        public void NoAds()
        {
            IxlatorIAPSDK.purchaseProduct(NOADS_ID, (id, paid) =>
            {
                if (paid)
                {
                    mNoAds = true;
                    Save();
                }
                // Raised for both outcomes. An unpaid result changes nothing and saves nothing.
                noAdsReturned?.Invoke(paid);
            });
        }

        /// <summary>
        /// 抽一个抽奖皮肤，未拥有则解锁（isNew），并设为当前皮肤
        /// </summary>
        public IShopItem Lottery(out bool isNew)
        {
            isNew = false;
            // Owned lottery skins can also be drawn. A repeat draw still becomes current and is
            // saved, but isNew stays false.
            ShopItem item = Pick(ItemUnlockType.Lottery, false);
            if (item == null)
            {
                Debug.LogError("商店里没有抽奖皮肤");
                // Nothing is saved, and isNew stays false.
                return null;
            }
            isNew = !IsUnlocked(item);
            mUnlocked.Add(item.Name);
            mCurrent = item;
            Save();
            if (isNew)
            {
                itemActivated?.Invoke(item);
            }
            return item;
        }

        /// <summary>
        /// 随机一个该类型的未解锁皮肤，没有则返回 null
        /// </summary>
        public IShopItem GetRandomInactivatedItem(ItemUnlockType type)
        {
            // Because Default skins always count as owned, passing Default always gives null.
            return Pick(type, true);
        }

        public void ShowPurchaseUI()
        {
            ShowPurchaseUI(null);
        }

        public void ShowPurchaseUI(IShopItem item)
        {
            // PurchasePanel.OnShow reads this value and clears it; null makes the panel start at
            // the current skin.
            m_PurchasePanel.StartItem = item;
            m_PurchasePanel.Show();
        }

        public void ShowLotteryUI()
        {
            m_LotteryPanel.Show();
        }

        ShopItem Pick(ItemUnlockType type, bool onlyLocked)
        {
            List<ShopItem> pool = new List<ShopItem>();
            foreach (ShopItem item in Items)
            {
                if (item.m_UnlockType == type && !(onlyLocked && IsUnlocked(item)))
                {
                    pool.Add(item);
                }
            }
            // The int overload of Random.Range excludes its maximum. With 3 candidates, for
            // example, the index is 0, 1 or 2.
            return pool.Count == 0 ? null : pool[UnityEngine.Random.Range(0, pool.Count)];
        }

        #region 给界面用
        internal bool IsUnlocked(ShopItem item)
        {
            return item.m_UnlockType == ItemUnlockType.Default || mUnlocked.Contains(item.Name);
        }

        internal void SetCurrent(ShopItem item)
        {
            // Ownership is not checked here. PurchasePanel checks IsUnlocked first, and Buy
            // unlocks the skin before calling this.
            mCurrent = item;
            Save();
        }

        // 付费购买；付款成功才解锁并设为当前皮肤
        internal void Buy(ShopItem item)
        {
            // The skin's object name is used as the product id.
            IxlatorIAPSDK.purchaseProduct(item.Name, (id, paid) =>
            {
                // Raised before the unlock, so handlers still see the skin as locked.
                purchaseReturned?.Invoke(item.Name, paid);
                if (paid)
                {
                    mUnlocked.Add(item.Name);
                    // SetCurrent saves, so the unlock and the new current skin reach the file in
                    // one write.
                    SetCurrent(item);
                    itemActivated?.Invoke(item);
                }
            });
        }

        internal void RaiseClosed()
        {
            closed?.Invoke();
        }

        internal void RaiseItemSelected(IShopItem item)
        {
            itemSelected?.Invoke(item);
        }

        internal void RaiseButtonClicked(ShopButtonType button, IShopItem item)
        {
            Dictionary<string, object> args = new Dictionary<string, object>();
            // Listeners cast the int back to ShopButtonType; for example, Purchase_Confirm is 4.
            args["ButtonType"] = (int)button;
            args["Item"] = item;
            buttonClicked?.Invoke(args);
        }
        #endregion
    }
}
