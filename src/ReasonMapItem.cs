/*
 * One slot of a reasoning map. It shows the icon for a reason ID, can flag itself as wrong with a
 * blinking error image, and forwards clicks to OnClickAction. SetReasonId swaps the icon and, when
 * the ID changes, stops the blinking and hides the error image. ShowErrIcon records the current ID
 * in m_ErrReasonID, and HideErrIcon clears it.
 */
using DG.Tweening;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ReasonMapItem : MonoBehaviour
{
    public int m_Index;
    [HideInInspector]
    public string m_ReasonId;
    [HideInInspector]
    public string m_ErrReasonID;
    public string m_RightReasonID;
    Image m_ImageIcon;
    /// <summary>
    /// The child named "ImageErr" is looked up again on every access.
    /// </summary>
    GameObject m_ImageErr { get { return transform.Find("ImageErr").gameObject; } }
    public Action<ReasonMapItem> OnClickAction;

    Tweener m_tweener;
    /// <summary>
    /// Normal icon size; SetReasonIdAin shrinks the icon from 150x150 down to this size.
    /// </summary>
    Vector2 m_sizeDelta = new Vector2(76.33f, 76.33f);
    private void Start()
    {
        m_ImageIcon = transform.Find("Image").gameObject.GetComponent<Image>();
        gameObject.GetComponent<Button>().onClick.AddListener(Btn_Click);
    }
    public void SetReasonId(string rID)
    {
        if (m_ImageIcon == null)
        {
            m_ImageIcon = transform.Find("Image").gameObject.GetComponent<Image>();
        }

        // Changing the ID hides the error image but leaves m_ErrReasonID as it was; only
        // HideErrIcon clears that field.
        if (m_ReasonId != rID)
        {
            m_tweener.Pause();
            m_ImageErr.SetActive(false);
        }
        m_ReasonId = rID;
        // The sprite name is the ID without its first character, so an ID "X12" loads sprite "12".
        string id = m_ReasonId.Remove(0, 1);
        GameFactory.ChangeImageSprite(m_ImageIcon, id);
    }

    public void SetReasonIdAin(string rid)
    {
        SetReasonId(rid);
        m_ImageIcon.rectTransform.sizeDelta = new Vector2(150, 150);
        m_ImageIcon.rectTransform.DOSizeDelta(m_sizeDelta, 0.5f).SetAutoKill(true).SetEase(Ease.InOutBack);
    }

    public void ShowErrIcon()
    {
        m_ImageErr.SetActive(true);
        if (m_tweener != null)
        {
            m_tweener.PlayForward();
        }
        else
        {
            Image image = m_ImageErr.GetComponent<Image>();
            // The tween is built on the first call only. It fades the error image to transparent
            // and back every 0.3 seconds and loops forever, and later calls resume it.
            m_tweener = image.DOFade(0, 0.3f).SetLoops(-1, LoopType.Yoyo).SetEase(Ease.InOutBack);
        }
        // Records which ID was shown as wrong; after this, SetReasonId with a different ID hides
        // the mark.
        m_ErrReasonID = m_ReasonId;
    }

    public void HideErrIcon()
    {
        m_tweener.Pause();
        m_ImageErr.SetActive(false);
        m_ErrReasonID = null;
    }

    void Btn_Click()
    {
        SoundManager.PlayClick();
        if (OnClickAction != null)
        {
            OnClickAction(this);
        }
    }
}
