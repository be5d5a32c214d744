/*
 * Read-only view of one shop skin. Panels and event handlers receive it, and ShopItem implements
 * it.
 */
using UnityEngine;

namespace IxlaTorGame.Tools.Shop
{
    /// <summary>
    /// 商店里的一个皮肤
    /// </summary>
    public interface IShopItem
    {
        string Name { get; }        // 皮肤物体的名字，也是购买用的商品id
        string DisplayName { get; }
        string Price { get; }       // 显示用的价格
        Transform Trans { get; }    // 皮肤模型
    }
}
