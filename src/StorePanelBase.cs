/*
 * Base of the four store tab panels. Its products are the StoreItemTest items under it in the view,
 * each with its IAPConfig m_ID (the item shows its price and amount itself). Open hands each item's
 * buy result to OnBuyResult. A paid item grants its amount through AddNum, except IDs 11 and 4,
 * which unlock unlimited stamina and hints (BuyAll).
 */
using UnityEngine;

public class StorePanelBase : MonoBehaviour
{
    public void Open()
    {
        StoreItemTest[] items = GetComponentsInChildren<StoreItemTest>(true);
        for (int i = 0; i < items.Length; i++)
        {
            items[i].OnBuyCallBack = OnBuyResult;
        }
    }

    void OnBuyResult(bool IsSuss, StoreItemTest item)
    {
        if (!IsSuss)
        {
            UIRoot.Instance.ShowFloatingText(TextID.PurchaseFailed);
            return;
        }
        if (!BuyAll(item.m_ID))
        {
            AddNum(IAPManager.Instance.GetBuyNumByID(item.m_ID));
        }
        UIRoot.Instance.ShowFloatingText(TextID.PurchaseSuccess);
    }

    /// <summary>
    /// Unlimited stamina (ID 11) or hints (ID 4), each saving its flag and raising the counter's
    /// notice; false for any other ID.
    /// </summary>
    static bool BuyAll(int ID)
    {
        if (ID == 11)
        {
            GameDataManager.HP = 999999;//无线
            GameDataManager.SaveSetting("BuyAllHP", "1");
            NotificationCenter.Instance.DoNotificationCenter(NotificationName.RefreshHP);
        }
        else if (ID == 4)
        {
            GameDataManager.TipNum = 999999;
            GameDataManager.SaveSetting("BuyAllTip", "1");
            NotificationCenter.Instance.DoNotificationCenter(NotificationName.RefreshTipNum);
        }
        else
        {
            return false;
        }
        return true;
    }

    protected virtual void AddNum(int num)
    {
    }
}
