/*
 * Shows the ask option for a clue tied to a role: the role's head and either the ask button or,
 * once asked, the description of the reason it yields. Asking spends the clue's HP cost, marks the
 * clue asked, adds and unlocks its reason, may unlock a guess through a chat, and reports the clue
 * to the mission. It then broadcasts a clue refresh and saves.
 */
using UnityEngine;
using UnityEngine.UI;

public class AskItem : MonoBehaviour
{
    [HideInInspector]
    public AnalyzePanel m_AnalyzePanel;
    public Image m_RoleImage;
    public Image m_InfoBg;
    public Text m_DesText;
    public Text m_HpText;

    public GameObject m_ActionBtn;

    ClueItem m_ClueItem;
    Clue m_ClueInfo;
    int askHp = 2;
	void Start ()
    {
		
	}

    /// <summary>
    /// A clue with an empty RoleID changes only the HP text; a role missing from the mission hides
    /// the whole item.
    /// </summary>
    public void SetClueItem(ClueItem clueItem)
    {
        m_ClueItem = clueItem;
        m_ClueInfo = clueItem.m_Info;

        m_HpText.text = m_ClueInfo.AskHp;
        if (m_ClueInfo.RoleID.Length > 0)
        {
            RoleInfo rinfo = GameDataManager.Instance.GetMissionRoleByID(m_ClueInfo.RoleID);
            if (rinfo == null)
            {
                m_ActionBtn.SetActive(false);
                m_DesText.SetActive(false);
                m_InfoBg.SetActive(false);
                m_RoleImage.SetActive(false);
                GameFactory.ChangeImageSprite(m_RoleImage, "NoRole");
            }
            else
            {
                m_RoleImage.SetActive(true);
                GameFactory.ChangeImageSprite(m_RoleImage, rinfo.ID + "Head");
                m_InfoBg.SetActive(true);
                UpdateInfo ();
            }
        }
    }

    /// <summary>
    /// StateAsk 1 means the role was already asked, so the reason's description replaces the
    /// button.
    /// </summary>
    void UpdateInfo(){
        if (m_ClueInfo.StateAsk == 1)
        {
            Reason reason = GameDataManager.Instance.GetMissionReasonByID(m_ClueInfo.ReasonID);
            Extension.SetText(m_DesText, reason.DescribeID);
            m_ActionBtn.SetActive(false);
            m_DesText.SetActive(true);
        }
        else
        {
            m_ActionBtn.SetActive(true);
            m_DesText.SetActive(false);
        }
    }

    public void Btn_Click()
    {
        SoundManager.PlayClick();
        RoleInfo rinfo = GameDataManager.Instance.GetMissionRoleByID(m_ClueInfo.RoleID);
        // The cost comes from the clue's AskHp text; nothing is spent if HP is short.
        int hp = int.Parse(m_ClueInfo.AskHp);
        if (GameDataManager.HP < hp)
        {
            Window_CW.OpenWindow().ShowHpNotEnough();
            return;
        }
        GameDataManager.HP -= hp;
        // Unless the ShowGuideHP setting is on, guideing stays true until the guess-unlock
        // callback clears it; for clue 1114 that callback runs the room check instead.
        if (!GameDataManager.GetSetttingData("ShowGuideHP", false))
        {
            GameDataManager.Instance.guideing = true;
        }
        if (rinfo != null)
        {
            if (m_ClueInfo.RoleID == rinfo.ID)
            {
                m_ClueInfo.StateAsk = 1;
                GameDataManager.Instance.AddReason(m_ClueInfo.ReasonID, true);
                // With a ChatID, the UI update and stamp sound wait until the guess unlock
                // finishes; otherwise the UI updates at once without the sound.
                if (m_ClueInfo.ChatID.Length > 0)
                {
                    GameFactory.UnLockGuess(m_ClueInfo.ChatID, m_ClueInfo.GuessID, () =>
                    {
                        UpdateInfo();
                        m_AnalyzePanel.ShowConfirmImage(true);
                        SoundManager.Instance.PlayEffect(SoundName.stamp_e);
                        if(m_ClueInfo.ID == "1114")
                        {
                            M2Room2Panel.Check1114ClueGuide();
                        }else if (!GameDataManager.GetSetttingData("ShowGuideHP", false))
                        {
                            GameDataManager.Instance.guideing = false;
                        }
                    });
                }else
                {
                    UpdateInfo();
                    m_AnalyzePanel.ShowConfirmImage(true);
                    if(m_ClueInfo.ID == "1114")
                    {
                        M2Room2Panel.Check1114ClueGuide();
                    }
                }
                // This text is set right away, before any unlock callback runs.
                Reason reason = GameDataManager.Instance.GetMissionReasonByID(m_ClueInfo.ReasonID);
                Extension.SetText(m_DesText, reason.DescribeID);
                GameFactory.UnLockPanelByReasonID(m_ClueInfo.ReasonID);
                MissionManager.Instance.m_MissionNow.AnalyzeOk(m_ClueInfo.ID);
            }
            // Runs whenever the role exists, so other clue items redraw and the new state is
            // saved.
            NotificationCenter.Instance.DoNotificationCenter(NotificationName.RefreshClueItem, null);
            GameDataManager.Instance.SaveMissionClues();
        }

    }
}
