/*
 * Slides a clue notice into view when a clue is gained while the analyze window is not open, then
 * moves it back down after a few seconds or when its button is pressed. Start builds one reusable
 * paused tween sequence, ShowTip fills the icon and name and restarts it, and Btn_GoView pauses
 * it, moves the panel away and opens the analysis for the stored clue.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class AnalyzeTip : MonoBehaviour
{
    public static AnalyzeTip Instance;
    public Image m_ClueIcon;
    public Text m_ClueNameText;
    public Text m_BtnText;

    private Sequence m_ShowBtnTweener;
    private Clue m_clue;

    private void Awake()
    {
        Instance = this;
    }

    // Use this for initialization
    void Start ()
    {
        RectTransform rt = transform as RectTransform;
        m_ShowBtnTweener = DOTween.Sequence();
        // SetAutoKill(false) keeps the sequence alive so Restart can replay it for every tip; it
        // starts paused so nothing moves before ShowTip.
        m_ShowBtnTweener.Insert(0.0f, rt.DOAnchorPosY(0f, 0.25f)).SetAutoKill(false).Pause();
        // At 3.5 s the panel moves back to -115, so an ignored tip leaves on its own.
        m_ShowBtnTweener.InsertCallback(3.5f, () =>
        {
            rt.DOAnchorPosY(-115f, 0.25f);
        });
    }
    public void ShowTip(Clue clue)
    {
        Window_Analyze window = WindowManager.Instance.GetWindow<Window_Analyze>(WindowName.Window_Analyze);
        if (window == null || !window.IsOpen)
        {
            m_clue = clue;
            m_ClueIcon.sprite = AssetBundleManager.Instance.LoadAsset<Sprite>(AssetBundleNames.textures, clue.ID);

            m_ClueNameText.text = LanguageManager.GetText(clue.NameID) + " " + LanguageManager.GetText("SYS1032");

            m_ShowBtnTweener.Restart();
        }
    }

    public void Btn_GoView()
    {
        m_ShowBtnTweener.Pause();
        RectTransform rt = transform as RectTransform;
        rt.DOAnchorPosY(-115f, 0.25f);

        GameFactory.ShowCompeteAnalyze(m_clue);
    }
}
