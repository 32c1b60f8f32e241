/*
 * A selectable node in the reasoning view, identified by ID. A click shows the node's own Image as
 * its selection mark and passes the node to OnClickAction; UnSelect hides the mark again. Its
 * verify icon can be toggled, or popped in by shrinking it from 250x250 to 90x82.
 */
using DG.Tweening;
using System;
using UnityEngine;
using UnityEngine.UI;

public class ReasonNode : MonoBehaviour
{
    public string ID;
    public Action<ReasonNode> OnClickAction;
    Image m_SelImage;
    /// <summary>
    /// The child named "VerifyIcon" is looked up again on every access.
    /// </summary>
    Image m_VerifyIcon { get { return transform.Find("VerifyIcon").gameObject.GetComponent<Image>(); } }
    Vector2 m_sizeDelta = new Vector2(90, 82);
    void Start()
    {
        m_SelImage = gameObject.GetComponent<Image>();
        gameObject.GetComponent<Button>().onClick.AddListener(Btn_Click);
        // This calls Click, so a node whose OnClickAction is already set when it starts selects
        // itself at once, without a click sound.
        Click();
    }
    public void VerifyIconVisiable(bool visiable)
    {
        m_VerifyIcon.gameObject.SetActive(visiable);
    }

    public void ShowVerifyIconAin()
    {
        m_VerifyIcon.Visiable();
        m_VerifyIcon.rectTransform.sizeDelta = new Vector2(250, 250);
        m_VerifyIcon.rectTransform.DOSizeDelta(m_sizeDelta, 0.5f).SetAutoKill(true).SetEase(Ease.InBack);
    }

    void Btn_Click()
    {
        SoundManager.PlayClick();
        // Without a callback the click plays a sound but shows no selection mark.
        if (OnClickAction != null)
        {
            m_SelImage.Visiable();
            OnClickAction(this);
        }
    }

    void Click()
    {
        if (OnClickAction != null)
        {
            m_SelImage.Visiable();
            OnClickAction(this);
        }
    }

    public void UnSelect()
    {
        m_SelImage.InVisiable();
    }
}
