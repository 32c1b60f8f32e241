/*
 * One entry on the daily sign-in board. It shows its reward amount, adds the reward to the stored
 * player totals when GetSignGift is called, and toggles its claimed and claimable markers.
 */
using UnityEngine;
using Norvario.SDK;
using UnityEngine.UI;

public class DayGiftItem : MonoBehaviour {

    public GiftType m_GiftType;

    public Image m_ImageGet;

    public Text m_Text;

    public int m_GetNum = 1;

    public Text m_GetNumText;

    public Image m_CanGetImg;

    void Start() {
        // An amount of 3 shows as "X3".
        m_GetNumText.text = "X" + m_GetNum;
    }

    public void GetSignGift() {

        // Each type shows a localized floating message formatted with the amount and adds the
        // amount to its stored total. Only gold is also reported to GameAnalysis, and any other
        // type grants nothing.
        if (m_GiftType == GiftType.Gift_HP) {
            UIRoot.Instance.ShowFloatingText(string.Format(LanguageManager.GetText("SYS1057"), m_GetNum));
            GameDataManager.HP += m_GetNum; ;
        }
        else if (m_GiftType == GiftType.Gift_Gold) {
            UIRoot.Instance.ShowFloatingText(string.Format(LanguageManager.GetText(110), m_GetNum));
            GameDataManager.Gold += m_GetNum;
            GameAnalysis.SignInGet((int)GiftType.Gift_Gold, m_GetNum);
        }
        else if (m_GiftType == GiftType.Gift_Tip) {
            UIRoot.Instance.ShowFloatingText(string.Format(LanguageManager.GetText("SYS1055"), m_GetNum));
            GameDataManager.TipNum += m_GetNum;
        }
        else if (m_GiftType == GiftType.Gift_Ticket) {
            UIRoot.Instance.ShowFloatingText(string.Format(LanguageManager.GetText("128"), m_GetNum));
            GameDataManager.Tickets += m_GetNum;
        }
    }

    public void ShowAlreadySign() {
        m_ImageGet.SetActive(true);
    }

    public void ShowCanGet() {
        m_CanGetImg.SetActive(true);
    }

    /// <summary>
    /// Hides both markers and shows the label, so ShowAlreadySign or ShowCanGet can then be applied
    /// to a reset item.
    /// </summary>
    public void Clear() {
        m_ImageGet.SetActive(false);
        m_Text.SetActive(true);
        m_CanGetImg.SetActive(false);
    }
}
