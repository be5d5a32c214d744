/*
 * Skin browser over Shop.Inst.Items. The panel holds only an index into that array, while
 * ownership and the current skin stay in Shop. OnShow places the index on a starting skin, the
 * previous and next buttons step it with wrap-around and raise itemSelected, and Confirm either
 * makes an owned skin current or starts a paid purchase before the panel closes.
 */
using UnityEngine;
using UnityEngine.UI;

namespace IxlaTorGame.Tools.Shop.View
{
    /// <summary>
    /// 购买界面：浏览皮肤，选用已拥有的，或付费购买
    /// </summary>
    public class PurchasePanel : GameUIPanel
    {
        public Text m_NameText;
        public Text m_PriceText;
        public GameObject m_OwnedMark;  // 已拥有时显示

        internal IShopItem StartItem;   // 打开时先显示的皮肤，由 Shop 设置
        private int mIndex;

        ShopItem Current
        {
            get
            {
                ShopItem[] items = Shop.Inst.Items;
                // This relies on mIndex being in range; OnShow resets it to 0 or a found slot, and
                // Move wraps it.
                return items.Length == 0 ? null : items[mIndex];
            }
        }

        // 打开时显示指定皮肤，否则当前皮肤，否则默认皮肤
        protected override void OnShow()
        {
            base.OnShow();
            // For example, with no StartItem and no current skin, the panel starts on the first
            // Default skin. If that is also null, the index stays 0.
            IShopItem start = StartItem ?? Shop.Inst.GetCurrentItem ?? Shop.Inst.DefaultItem;
            // Cleared here, so the next plain open falls back to the current skin again.
            StartItem = null;
            mIndex = 0;
            ShopItem[] items = Shop.Inst.Items;
            for (int i = 0; i < items.Length; i++)
            {
                // Skins are matched by name, so any IShopItem with the same name finds its slot.
                if (start != null && items[i].Name == start.Name)
                {
                    mIndex = i;
                    break;
                }
            }
            Refresh();
        }

        public void OnPreviousClick()
        {
            Move(-1);
        }

        public void OnNextClick()
        {
            Move(1);
        }

        // 已拥有则选用；付费皮肤则购买；其他未解锁的不变
        public void OnConfirmClick()
        {
            ShopItem item = Current;
            if (item != null)
            {
                // Ownership is checked first, so an owned Money skin is just selected, not bought
                // again. A locked Lottery skin is left as it is.
                if (Shop.Inst.IsUnlocked(item))
                {
                    Shop.Inst.SetCurrent(item);
                }
                else if (item.m_UnlockType == ItemUnlockType.Money)
                {
                    // This only starts the purchase. The panel closes next without waiting;
                    // Shop.Buy's callback does the unlocking.
                    Shop.Inst.Buy(item);
                }
            }
            Close(ShopButtonType.Purchase_Confirm);
        }

        public void OnCancelClick()
        {
            Close(ShopButtonType.Purchase_Cancel);
        }

        void Move(int step)
        {
            int count = Shop.Inst.Items.Length;
            if (count == 0)
            {
                return;
            }
            // Adding count keeps the value non-negative before the modulo. For example, with 5
            // skins, index 0 and step -1, (0 - 1 + 5) % 5 = 4.
            mIndex = (mIndex + step + count) % count;
            Refresh();
            // Raised after Refresh, so the panel already shows the skin that handlers receive.
            Shop.Inst.RaiseItemSelected(Current);
        }

        void Refresh()
        {
            ShopItem item = Current;
            if (item == null)
            {
                return;
            }
            m_NameText.text = item.DisplayName;
            m_PriceText.text = item.Price;
            // The owned mark also covers Default skins, which are owned without any purchase.
            m_OwnedMark.SetActive(Shop.Inst.IsUnlocked(item));
        }

        void Close(ShopButtonType button)
        {
            // The skin shown is reported even when Confirm only started a purchase that has not
            // been answered yet.
            Shop.Inst.RaiseButtonClicked(button, Current);
            Hide();
            Shop.Inst.RaiseClosed();
        }
    }
}
