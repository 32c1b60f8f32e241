/*
 * The stamina tab's free item for the low-stamina guide. It lies over the tab's first product
 * (m_ID, set in the view) and is hidden outside the guide. SetGuideBuyFree shows it with that
 * product's amount; one Btn_BuyFree then grants the amount without paying. BackSetGuideBuyFree
 * hides it again, leaving the normal item under it.
 */
using UnityEngine;
using UnityEngine.UI;

public class StoreGuideFreeItem : MonoBehaviour
{
    public int m_ID;
    public Text m_NumText;

    private bool m_IsFree = false;

    public void SetGuideBuyFree()
    {
        m_IsFree = true;
        m_NumText.text = IAPManager.Instance.GetBuyNumByID(m_ID).ToString();
        gameObject.SetActive(true);
        transform.SetAsLastSibling();
    }

    public void BackSetGuideBuyFree()
    {
        m_IsFree = false;
        gameObject.SetActive(false);
    }

    public void Btn_BuyFree()
    {
        if (!m_IsFree)
        {
            return;
        }
        SoundManager.PlayClick();
        m_IsFree = false;
        GameDataManager.HP += IAPManager.Instance.GetBuyNumByID(m_ID);
        UIRoot.Instance.ShowFloatingText(TextID.PurchaseSuccess);
    }
}
