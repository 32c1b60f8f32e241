/*
 * Shows one clue in a list: its icon, its localized name, a single state badge and, while the clue
 * is being analysed, a countdown. `Refresh` fills the item from a `Clue` and chooses the badge
 * from the clue's ask and analyse states. Notifications re-run that refresh and pause or resume
 * the countdown. Clicking reports the item to `OnSelCallBack` and clears the clue's red "new ask"
 * mark. That change is saved through `GameDataManager`.
 */
using UnityEngine.UI;
using UnityEngine;

public class ClueItem : MonoBehaviour
{
    public Image m_Icon;
    public Image m_BG;
    public Text m_Text;
    public Text m_TimeText;
    public Image m_FenXiOKImage;
    public Image m_ViewImage;
    public Image m_NewImage;
    public Image m_AskImage;
    public Image m_RedIcon;
    public Text m_TextID;
    public Clue m_Info { get; private set; }
    public System.Action<ClueItem> OnSelCallBack;

    /// <summary>
    /// Set from the clue on each notification-driven refresh, and reset by `Clear`.
    /// </summary>
    private bool IsAnalyze = false;

    /// <summary>
    /// Toggled by the pause and resume notifications. While true, `FixedUpdate` leaves the
    /// countdown text frozen.
    /// </summary>
    private bool isPause = false;
    private void Start()
    {
        // Observers are registered in `Start` and all removed together in `OnDestroy`.
        NotificationCenter.Instance.addObserver(UpdateItem, this, NotificationName.RefreshClueItem);
        NotificationCenter.Instance.addObserver(ResumeProgrees, this, NotificationName.ResumeAnalyze);
        NotificationCenter.Instance.addObserver(PauseProgrees, this, NotificationName.PauseAnalyze);
    }

    private void OnDestroy()
    {
        NotificationCenter.Instance.RemoveObserver(this);
    }

    void PauseProgrees(object obj)
    {
        isPause = true;
    }
    void ResumeProgrees(object obj)
    {
        isPause = false;
    }

    /// <summary>
    /// Badge codes: 1 analysed/OK, 2 new, 3 view, 4 ask. Any other value hides every badge. Each
    /// call also blanks the countdown text.
    /// </summary>
    void RefreshStateIcon(int state)
    {
        if (state == 1)
        {
            m_FenXiOKImage.SetActive(true);
            m_ViewImage.SetActive(false);
            m_NewImage.SetActive(false);
            m_AskImage.SetActive(false);
        }
        else if (state == 2)
        {
            m_FenXiOKImage.SetActive(false);
            m_ViewImage.SetActive(false);
            m_NewImage.SetActive(true);
            m_AskImage.SetActive(false);
        }
        else if (state == 3)
        {
            m_FenXiOKImage.SetActive(false);
            m_ViewImage.SetActive(true);
            m_NewImage.SetActive(false);
            m_AskImage.SetActive(false);
        }
        else if (state == 4)
        {
            m_FenXiOKImage.SetActive(false);
            m_ViewImage.SetActive(false);
            m_NewImage.SetActive(false);
            m_AskImage.SetActive(true);
        }
        else
        {
            m_FenXiOKImage.SetActive(false);
            m_ViewImage.SetActive(false);
            m_NewImage.SetActive(false);
            m_AskImage.SetActive(false);
        }

        m_TimeText.text = string.Empty;
    }
    public void UpdateItem(object obj)
    {
        if (m_Info == null) return;

        // Re-reads the stored clue, so this item shows the clue's current state after the refresh
        // notification.
        Refresh(m_Info, 0);
        IsAnalyze = m_Info.IsAnalyze;
    }

    public void Refresh(Clue info, int type)
    {
        // `Clear` hides the item and forgets the old clue first, so a null `info` leaves the item
        // hidden and empty.
        Clear();
        if (info == null) return;
        this.m_Info = info;
        m_Icon.sprite = AssetBundleManager.Instance.LoadAsset<Sprite>(AssetBundleNames.textures, info.ID);
        m_Text.text = LanguageManager.GetText(info.NameID);
        gameObject.SetActive(true);
        this.m_TimeText.text = string.Empty;

        if (this.m_Info.isNewAsk)
        {
            m_RedIcon.SetActive(true);
        }
        else
        {
            m_RedIcon.SetActive(false);
        }
        // For clues with `AnalyzeOrAsk` 2, the ask state wins. An analysed clue that has not been
        // viewed shows the view badge. Once it has been viewed, it shows the ask badge only if
        // `GetMissionRoleByID` returns a role for `RoleID`, and no badge otherwise.
        if (this.m_Info.AnalyzeOrAsk == 2)
        {
            if (info.StateAsk == 1)
            {
                RefreshStateIcon(1);
            }
            else if (info.StateAnalyze == 1)
            {
                if (!info.IsView)
                {
                    RefreshStateIcon(3);
                }
                else
                {
                    var role = GameDataManager.Instance.GetMissionRoleByID(info.RoleID);
                    if (role == null)
                    {
                        RefreshStateIcon(0);
                    }
                    else
                    {
                        RefreshStateIcon(4);
                    }
                }
            }
            else if (info.isNew)
            {
                RefreshStateIcon(2);
            }
            else
            {
                RefreshStateIcon(0);
            }
        }
        else
        {
            // Every other clue uses only the analyse state: analysed and viewed shows OK, analysed
            // and not viewed shows view, then the new badge, then none.
            if (info.StateAnalyze == 1)
            {
                if (info.IsView)
                {
                    RefreshStateIcon(1);
                }
                else
                {
                    RefreshStateIcon(3);
                }
                this.m_TimeText.text = string.Empty;
            }
            else if (info.isNew)
            {
                RefreshStateIcon(2);
            }
            else
            {
                RefreshStateIcon(0);
            }
        }

        if (GameDataManager.IsDebugTest)
        {
            this.m_TextID.SetActive(true);
            this.m_TextID.text = info.ID;
        }
    }

    public void Clear()
    {
        m_Info = null;
        m_Icon.sprite = null;
        m_Text.text = string.Empty;
        m_TimeText.text = string.Empty;
        RefreshStateIcon(0);
        IsAnalyze = false;
        gameObject.SetActive(false);
    }

    public void Select()
    {
        m_BG.color = Color.grey;
    }

    public void UnSelect()
    {
        m_BG.color = Color.white;
    }

    /// <summary>
    /// The callback runs before the red mark is cleared. Saving happens only when the mark was
    /// actually set, so repeat clicks do not save again.
    /// </summary>
    public void Btn_ItemClick()
    {
        SoundManager.Instance.PlayEffect(SoundName.button);
        if (OnSelCallBack != null)
        {
            OnSelCallBack(this);
        }
        if (this.m_Info.isNewAsk)
        {
            this.m_Info.isNewAsk = false;
            m_RedIcon.SetActive(false);
            GameDataManager.Instance.SaveMissionClues();
        }
    }

    public void FixedUpdate()
    {
        if (isPause)
        {
            return;
        }
        // Remaining seconds are `ReasoningFinishTime - ServerTime - realtimeSinceStartup`. For
        // example, 5000 - 4000 - 600 leaves 400 s. Once this goes negative the text is blanked and
        // the timer stops drawing.
        if (m_Info.IsAnalyze)
        {
            float deltaTime = m_Info.ReasoningFinishTime - GameDataManager.ServerTime - Time.realtimeSinceStartup;
            if (deltaTime < 0)
            {
                deltaTime = 0;
                m_TimeText.text = string.Empty;
                return;
            }
            // Rounding up means 125.3 s left shows as 126 whole seconds, so the display does not
            // reach zero while time remains.
            System.TimeSpan delta = new System.TimeSpan(0, 0, 0, Mathf.CeilToInt(deltaTime));
            string newTime = string.Format(@"{0:hh\:mm\:ss}", delta);
            // Only the formatted text from its fourth character on is displayed. The `Text` is
            // reassigned only when that string changes.
            newTime = newTime.Substring(3);

            if (m_TimeText.text != newTime)
            {
                m_TimeText.text = newTime;
            }
        }
    }
}
