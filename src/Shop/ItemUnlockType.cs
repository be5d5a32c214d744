namespace IxlaTorGame.Tools.Shop
{
    /// <summary>
    /// 皮肤的解锁方式
    /// </summary>
    public enum ItemUnlockType
    {
        Default,    // 默认皮肤，始终拥有
        Money,      // 付费购买
        Lottery     // 抽奖获得
    }

    /// <summary>
    /// 商店界面的按钮，随 buttonClicked 以 int 传出
    /// </summary>
    public enum ShopButtonType
    {
        Lottery_Cancel,
        Lottery_Confirm,
        Lottery_Share,
        Purchase_Cancel,
        Purchase_Confirm
    }
}
