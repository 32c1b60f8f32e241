/*
 * Carries a purchased item's ID and quantity. Create takes BuyNum for GoogleAndIos and CN_BuyNum
 * for every other type, and returns itself so it can be chained after new.
 */
using UnityEngine;

public class IAPResult
{
    public int ID;
    public int BuyNum;

    public IAPResult() { }

    public IAPResult(int id)
    {
        var item = IAPManager.Instance.GetIAPItemByID(id);
        Create(item);
    }

    public IAPResult Create(IAPItem iapItem)
    {
        ID = iapItem.ID;
        if (IAPManager.Instance.m_IAPtype == IAPTYPE.GoogleAndIos)
        {
            BuyNum = iapItem.BuyNum;
        }else
        {
            BuyNum = iapItem.CN_BuyNum;
        }

        return this;
    }
}
