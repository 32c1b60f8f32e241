/*
 * One tile in a list of guesses. It shows the guess image, a new marker, how many needed reasons
 * are mapped and whether the guess was verified right or wrong, and it forwards clicks to whoever
 * set OnItemClick.
 */
using UnityEngine;
using UnityEngine.UI;
public class CloseCaseItem : MonoBehaviour {

    /// <summary>
    /// Each child accessor runs transform.Find on every use, so the child names must match these
    /// strings.
    /// </summary>
    private Image m_Image { get { return transform.Find("Image").GetComponent<Image>(); } }

    private Image m_ImageErr { get { return transform.Find("ImageErr").GetComponent<Image>(); } }

    private Image m_ImageSuc { get { return transform.Find("ImageSuc").GetComponent<Image>(); } }

    private Text m_TextProgress { get { return transform.Find("Text").GetComponent<Text>(); } }

    private Image m_ReadIcon { get { return transform.Find("RedIcon").GetComponent<Image>(); } }

    private Text m_TestTextID { get { return transform.Find("TextID").GetComponent<Text>(); } }

    [HideInInspector]
    public GuessDataInfo m_GuessInfo;
    /// <summary>
    /// Set by the owner; Clear drops it, and clicks do nothing while it is null.
    /// </summary>
    public System.Action<CloseCaseItem> OnItemClick;

    void Start () {
         transform.GetComponent<Button>().onClick.AddListener(Btn_Click);
        // The ID label shows only in debug test mode; Refresh repeats the same check.
        m_TestTextID.SetActive(false);
       
        if (GameDataManager.IsDebugTest)
        {
            m_TestTextID.SetActive(true);
        }
    }

    public void Refresh(GuessDataInfo guessInfo)
    {
        m_TestTextID.SetActive(false);

        if (GameDataManager.IsDebugTest)
        {
            m_TestTextID.SetActive(true);
        }

        gameObject.SetActive(true);

        m_GuessInfo = guessInfo;
        GameFactory.ChangeImageSprite(m_Image, guessInfo.GuessID);
        m_TestTextID.text = guessInfo.GuessID;
        if (guessInfo.isNew)
        {
            m_ReadIcon.SetActive(true);
        } else
        {
            m_ReadIcon.SetActive(false);
        }

        // With no map entry, the progress text and both marks are hidden.
        GuessReasonMapItem mapitem = GameDataManager.Instance.GetMissionGuessMapDataByID(guessInfo.GuessID);
        if (mapitem != null)
        {
            m_TextProgress.gameObject.SetActive(true);
            // Progress reads mapped over needed, e.g. 2 of 3 reasons gives "2/3".
            m_TextProgress.text = mapitem.GRMapInfoList.Count + "/" + guessInfo.GuessNeedReasons.Count;
            if (mapitem.IsVerify)
            {
                m_ImageSuc.gameObject.SetActive(true);
                m_ImageErr.gameObject.SetActive(false);
            }else
            {
                // A failed verification shows the error mark; a guess never verified shows neither
                // mark.
                if (mapitem.IsAlreadyVerify)
                {
                    m_ImageSuc.gameObject.SetActive(false);
                    m_ImageErr.gameObject.SetActive(true);
                }
                else
                {
                    m_ImageErr.gameObject.SetActive(false);
                    m_ImageSuc.gameObject.SetActive(false);
                }
            }

        }else
        {
            m_ImageErr.gameObject.SetActive(false);
            m_ImageSuc.gameObject.SetActive(false);
            m_TextProgress.gameObject.SetActive(false);
        }
    }

    public void Clear()
    {
        OnItemClick = null;
        gameObject.SetActive(false);
	}

    void Btn_Click()
    {
        SoundManager.PlayClick();
        if (OnItemClick != null)
        {
            // The new marker clears only when a handler exists.
            m_ReadIcon.SetActive(false);
            OnItemClick(this);
        }
    }
}
