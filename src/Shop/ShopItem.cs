/*
 * Data component on each skin object under Shop. Its object name serves as the product id and the
 * save key, so renaming the object loses that skin's saved ownership.
 */
using UnityEngine;

namespace IxlaTorGame.Tools.Shop
{
    /// <summary>
    /// 挂在每个皮肤物体上（Shop 物体下，未激活）
    /// </summary>
    public class ShopItem : MonoBehaviour, IShopItem
    {
        public string m_DisplayName;
        public string m_Price;
        public ItemUnlockType m_UnlockType = ItemUnlockType.Money;

        public string Name => gameObject.name;
        public string DisplayName => m_DisplayName;
        public string Price => m_Price;
        public Transform Trans => transform;
    }
}
