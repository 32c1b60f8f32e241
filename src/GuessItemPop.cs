/*
 * Pops up the name, description and icon of a guess and runs a caller-supplied action when its
 * button is pressed. ShowItemPop stores the action, looks up saved map data for the guess and
 * scales the panel in from zero. Only when that tween ends does isShow turn true, which enables
 * closing by the background mask and may start a guide step. Btn_ActionClick hides the pop,
 * creates map data for the guess if none existed, then invokes the action.
 */
using DG.Tweening;
using System;
using UnityEngine;
using UnityEngine.UI;
public class GuessItemPop : MonoBehaviour
{
    public Image m_IconImage;
    public Text m_NameText;
    public Text m_DesText;
    public Text m_BtnText;
    public Transform m_BtnTran;
    public RectTransform m_PopTran;
    public GameObject m_HpObj;

    public Action OnBtnClick;
    GuessReasonMapItem m_ItemData;
    GuessDataInfo m_GuessInfo;
    bool isShow = false;
    private void Start()
    {
        // Clicks on the mask are ignored until the opening tween has finished, because isShow is
        // still false.
        transform.Find("MaskBg").gameObject.GetComponent<Button>().onClick.AddListener(() =>
        {
            if (isShow)
            {
                SoundManager.PlayClick();
                gameObject.SetActive(false);
            }
        });
    }
    public void ShowItemPop(GuessDataInfo guessInfo, Action action)
    {
        OnBtnClick = action;
        m_GuessInfo = guessInfo;
        gameObject.SetActive(true);
        m_NameText.text = LanguageManager.GetText(guessInfo.GuessName);
        m_DesText.text = LanguageManager.GetText(guessInfo.GuessDescription);
        GameFactory.ChangeImageSprite(m_IconImage, guessInfo.GuessID);

        // A null result means the guess has no map record yet; Btn_ActionClick relies on this to
        // create one.
        m_ItemData = GameDataManager.Instance.GetMissionGuessMapDataByID(guessInfo.GuessID);

        m_PopTran.localScale = new Vector3(0, 0, 1);
        // Over 0.5 seconds the panel grows from zero to full scale with a slight overshoot.
        m_PopTran.DOScale(Vector3.one, 0.5f).SetEase(Ease.OutBack).OnComplete(() =>
        {
            isShow = true;
            if (!GameDataManager.GetGuideData("点击验证猜想"))
            {
                Guide.Instance.InitClick(m_BtnTran, 60, "点击验证猜想");
            }
        });
    }
    public void Btn_ActionClick()
    {
        SoundManager.PlayClick();

        isShow = false;
        gameObject.SetActive(false);
        if (OnBtnClick != null)
        {
            // The record is created only when a callback is set, and it is created before the
            // callback runs, so the action can find it.
            if (m_ItemData == null)
            {
                GameDataManager.Instance.NewGuessMap(m_GuessInfo.GuessID);
            }
            OnBtnClick();
        }
    }
}
