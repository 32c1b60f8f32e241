/*
 * The stamina tab's free item for the low-stamina guide, hidden outside the guide. SetGuideBuyFree
 * shows it with the amount of product m_ID (set in the view); its button (Btn_BuyFree, which the
 * guide's step passes the touch to) grants that amount without paying. BackSetGuideBuyFree hides it.
 */
using UnityEngine;
using UnityEngine.UI;

public class StoreGuideFreeItem : MonoBehaviour
{
    public int m_ID;
    public Text m_NumText;

    public void SetGuideBuyFree()
    {
        m_NumText.text = IAPManager.Instance.GetBuyNumByID(m_ID).ToString();
        gameObject.SetActive(true);
    }

    public void BackSetGuideBuyFree()
    {
        gameObject.SetActive(false);
    }

    public void Btn_BuyFree()
    {
        SoundManager.PlayClick();
        GameDataManager.HP += IAPManager.Instance.GetBuyNumByID(m_ID);
        UIRoot.Instance.ShowFloatingText(TextID.PurchaseSuccess);
    }
}
