/*
 * Lottery panel. BeginLottery draws a skin through Shop.Inst.Lottery, runs ShowAnimation (empty
 * unless a subclass fills it in) and then writes the skin's name and the new-unlock mark. Confirm
 * and Cancel report the button through Shop, clear the fields, hide the panel and raise Shop's
 * closed event.
 */
using UnityEngine;
using UnityEngine.UI;
using IxlaTorGame.Tools.IAP;

namespace IxlaTorGame.Tools.Shop.View
{
    /// <summary>
    /// 抽奖界面：抽一个抽奖皮肤并展示结果
    /// </summary>
    public class LotteryPanel : GameUIPanel
    {
        public Text m_ItemName;         // 抽到的皮肤名
        public GameObject m_NewMark;    // 新解锁标记
        public float m_AnimationDuration = 1f;

        protected IShopItem mNewItem;
        protected bool mIsNewUnlocked;

        // 抽奖并展示
        protected virtual void BeginLottery()
        {
            mNewItem = Shop.Inst.Lottery(out mIsNewUnlocked);
            // In this base class ShowItem follows right away with no waiting, so the result
            // appears at once.
            ShowAnimation();
            ShowItem();
        }

        // 抽奖动画，由子类实现
        protected virtual void ShowAnimation()
        {
        }

        protected virtual void ShowItem()
        {
            // mNewItem is null when the shop has no lottery skin, which leaves the name empty.
            m_ItemName.text = mNewItem != null ? mNewItem.DisplayName : string.Empty;
            m_NewMark.SetActive(mIsNewUnlocked);
        }

        protected virtual void ClearUI()
        {
            m_ItemName.text = string.Empty;
            m_NewMark.SetActive(false);
        }

        public void OnConfirmClick()
        {
            Close(ShopButtonType.Lottery_Confirm);
        }

        public void OnCancelClick()
        {
            Close(ShopButtonType.Lottery_Cancel);
        }

        // 分享截图
        public void OnShareClick()
        {
            // Sharing reports the button but leaves the panel open.
            Shop.Inst.RaiseButtonClicked(ShopButtonType.Lottery_Share, mNewItem);
            IxlatorIAPSDK.shareApp(MyConfiguration.SHARE_CONTEXT, ScreenShotUtil.SavePicture(),
                MyConfiguration.ANDROID_PACKAGENAME, MyConfiguration.SID);
        }

        void Close(ShopButtonType button)
        {
            // The event is raised before ClearUI, so listeners still receive the drawn skin.
            Shop.Inst.RaiseButtonClicked(button, mNewItem);
            ClearUI();
            Hide();
            Shop.Inst.RaiseClosed();
        }
    }
}
