/*
 * One choice in the reason selection pop. It shows the icon for a reason ID, a selection ring, an
 * error mark and a debug mark, and reports clicks through OnSelAction. Select shows the ring and
 * spins it, and UnSelect pauses the spin and hides the ring. Clear resets the item and hides it so
 * the pop can reuse it.
 */
using DG.Tweening;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ReasonPopSelItem : MonoBehaviour
{
    public Image m_IconImage;
    public Image m_SelImage;
    public Image m_ErrImage;
    public Image m_DebugImage;
    public Action<ReasonPopSelItem> OnSelAction;
    public string m_ReasonID;
    Tweener m_Tweener;
    private void Start()
    {
        gameObject.GetComponent<Button>().onClick.AddListener(Btn_ItemClick);
    }
    Tweener GetTweener()
    {
        if (m_Tweener == null)
        {
            // Built once on first use: one full turn every 3 seconds at constant speed, looping
            // forever. It is created paused, and SetAutoKill(false) keeps it alive so it can be
            // paused and resumed.
            m_Tweener = m_SelImage.rectTransform.DOLocalRotate(new Vector3(0, 0, -360), 3, RotateMode.FastBeyond360).SetLoops(-1).SetEase(Ease.Linear).SetAutoKill(false).Pause();

        }
        return m_Tweener;
    }
    public void SetItemInfo(string reasonId)
    {
        m_ReasonID = reasonId;
        gameObject.SetActive(true);
        // The sprite name drops the first character of the reason ID.
        string rID = m_ReasonID.Remove(0, 1);
        GameFactory.ChangeImageSprite(m_IconImage, rID);
        m_SelImage.gameObject.SetActive(false);
    }

    public void ShowDebugImage()
    {
        // The debug mark follows the global debug flag each time this is called.
        if (GameDataManager.IsDebugTest)
        {
            m_DebugImage.SetActive(true);
        }
        else
        {
            m_DebugImage.SetActive(false);
        }
    }

    public void ShowErrIcon()
    {
        m_ErrImage.SetActive(true);
    }

    public void HideErrIcon()
    {
        m_ErrImage.SetActive(false);
    }

    public void UnSelect()
    {
        // Pausing keeps the ring at its current angle, and Select resumes from there.
        GetTweener().Pause();
        m_SelImage.gameObject.SetActive(false);
    }

    public void Select()
    {
        m_SelImage.gameObject.SetActive(true);
        GetTweener().PlayForward();
    }

    void Btn_ItemClick()
    {
        SoundManager.PlayClick();
        if (OnSelAction != null)
        {
            OnSelAction(this);
        }
    }

    public void Clear()
    {
        // The callback is removed and the ID is set to null, so a cleared item ignores clicks
        // until it is rewired.
        m_ReasonID = null;
        OnSelAction = null;
        GameFactory.ChangeImageSprite(m_IconImage, "1000");
        HideErrIcon();
        gameObject.SetActive(false);
        m_DebugImage.SetActive(false);
    }
}
