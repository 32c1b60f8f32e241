/*
 * Base for pop-ups that register with MissionManagerEx on construction and open and close through
 * MissionManager, with a click sound on open.
 */
using UnityEngine;
using DG.Tweening;

public class PopBase : MonoBehaviour {

    public PopBase()
    {
        MissionManagerEx.Instance.m_Pops.Add(this);
    }

    public virtual void Init(params string[] paramters)
    {

    }

    public virtual void Btn_Open()
    {
        MissionManager.Instance.OpenPop(this);
    }
   
    public virtual void Btn_Close()
    {
        MissionManager.Instance.ClosePop();
    }

    public virtual void Open()
    {
        SoundManager.PlayClick();
        // Moving the pop to the last sibling draws it above its siblings.
        transform.SetAsLastSibling();
        gameObject.SetActive(true);
    }
    public virtual void Close()
    {

        gameObject.SetActive(false);
    }
}
