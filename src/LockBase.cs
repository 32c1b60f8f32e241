/*
 * Runs a popup lock whose solved state is saved under m_OpreationName. Init reads that flag and
 * either sets up the opened layout at once (OpenInit) or hooks each trigger's Button to
 * Btn_TriggerClick with its index (CloseInit), and only then calls the base Init. Subclasses
 * override Btn_TriggerClick to check the player's input and call LockOpen. LockOpen saves the
 * flag, applies the same image and object changes as OpenInit, and may close the popup after a
 * delay. Both open paths set m_LockOpend.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using UnityEngine.Events;

public abstract class LockBase : BagPopBase
{
    /// <summary>
    /// Key read by GetOperationData in Init and written as "1" by LockOpen.
    /// </summary>
    public string m_OpreationName;
    /// <summary>
    /// When true, LockOpen closes the current popup through MissionManager after a delay of 1.
    /// </summary>
    public bool m_CompleteClose;
    public SoundName m_CompleteSound;
    public string[] m_DeleteItemNames;

    //操作完成，文字提示
    public int m_TipIndex;

    /// <summary>
    /// When the lock starts closed, every entry needs a Button component because CloseInit calls
    /// GetComponent&lt;Button&gt;() on it. Once the lock is open, raycastTarget is turned off so
    /// the triggers stop taking clicks.
    /// </summary>
    public Image[] m_Triggers;
    /// <summary>
    /// Hidden on both open paths: made invisible at once by OpenInit, or through Hide in LockOpen.
    /// </summary>
    public Image[] m_HideImages;
    public Image[] m_RayCastFalseImages;

    /// <summary>
    /// Shown on both open paths: made visible at once by OpenInit, or through Show in LockOpen.
    /// </summary>
    public Image[] m_ShowImages;
    public Image[] m_RayCastTrueImages;

    /// <summary>
    /// These two lists get the same instant InVisiable and Visiable calls on both the load path and
    /// the solve path.
    /// </summary>
    public Image[] m_InVisiableImages;
    public Image[] m_VisiableImages;
    /// <summary>
    /// Null entries in either object list are skipped, so empty slots left in the Inspector do no
    /// harm.
    /// </summary>
    public GameObject[] m_ObjActiveTrue;
    public GameObject[] m_ObjActiveFalse;

    internal bool m_LockOpend = false;

    /// <summary>
    /// The open or closed setup runs before base.Init.
    /// </summary>
    public override void Init(params string[] itemName)
    {
        if (GameDataManager.GetOperationData(m_OpreationName))
        {
            OpenInit();
        }
        else
        {
            CloseInit();
        }
        base.Init(itemName);
    }

    /// <summary>
    /// Used when the lock was already solved in an earlier session. It applies the final state at
    /// once, with InVisiable and Visiable where LockOpen uses Hide and Show.
    /// </summary>
    protected virtual void OpenInit()
    {
        for (int i = 0; i < m_Triggers.Length; i++)
        {
            m_Triggers[i].raycastTarget = false;
        }
        for (int i = 0; i < m_HideImages.Length; i++)
        {
            m_HideImages[i].InVisiable();
        }
        for (int i = 0; i < m_ShowImages.Length; i++)
        {
            m_ShowImages[i].Visiable();
        }
        for (int i = 0; i < m_VisiableImages.Length; i++)
        {
            m_VisiableImages[i].Visiable();
        }
        for (int i = 0; i < m_InVisiableImages.Length; i++)
        {
            m_InVisiableImages[i].InVisiable();
        }
        for (int i = 0; i < m_RayCastTrueImages.Length; i++)
        {
            m_RayCastTrueImages[i].raycastTarget = true;
        }
        for (int i = 0; i < m_RayCastFalseImages.Length; i++)
        {
            m_RayCastFalseImages[i].raycastTarget = false;
        }
        for (int i = 0; i < m_ObjActiveTrue.Length; i++)
        {
            if (m_ObjActiveTrue[i] != null)
            {
                m_ObjActiveTrue[i].SetActive(true);
            }
        }

        for (int i = 0; i < m_ObjActiveFalse.Length; i++)
        {
            if (m_ObjActiveFalse[i] != null)
            {
                m_ObjActiveFalse[i].SetActive(false);
            }
        }
        m_LockOpend = true;
    }

    protected virtual void CloseInit()
    {
        for (int i = 0; i < m_Triggers.Length; i++)
        {
            // The copy is needed because C# shares one loop variable across all iterations of a
            // for loop. Capturing i directly would give every listener the value i has after the
            // loop ends.
            int tempindex = i;
            m_Triggers[i].GetComponent<Button>().onClick.AddListener(() =>
            {
                Btn_TriggerClick(tempindex);
            });
        }
    }

    public virtual void LockOpen()
    {
        // Saving "1" here makes the next Init take the OpenInit path.
        GameDataManager.SaveOperationData(m_OpreationName, "1");
        // The listeners added in CloseInit stay attached. Only raycastTarget = false stops the
        // triggers from getting clicks.
        for (int i = 0; i < m_Triggers.Length; i++)
        {
            m_Triggers[i].raycastTarget = false;
        }
        for (int i = 0; i < m_HideImages.Length; i++)
        {
            m_HideImages[i].Hide();
        }
        for (int i = 0; i < m_ShowImages.Length; i++)
        {
            m_ShowImages[i].Show();
        }
        for (int i = 0; i < m_VisiableImages.Length; i++)
        {
            m_VisiableImages[i].Visiable();
        }
        for (int i = 0; i < m_InVisiableImages.Length; i++)
        {
            m_InVisiableImages[i].InVisiable();
        }

        for (int i = 0; i < m_RayCastTrueImages.Length; i++)
        {
            m_RayCastTrueImages[i].raycastTarget = true;
        }
        for (int i = 0; i < m_RayCastFalseImages.Length; i++)
        {
            m_RayCastFalseImages[i].raycastTarget = false;
        }
        for (int i = 0; i < m_ObjActiveTrue.Length; i++)
        {
            if (m_ObjActiveTrue[i] != null)
            {
                m_ObjActiveTrue[i].SetActive(true);
            }
        }
        for (int i = 0; i < m_ObjActiveFalse.Length; i++)
        {
            if (m_ObjActiveFalse[i] != null)
            {
                m_ObjActiveFalse[i].SetActive(false);
            }
        }
        m_LockOpend = true;
        if (m_CompleteClose)
        {
            CoroutineManager.Instance.DelayStart(1, () =>
            {
                MissionManager.Instance.ClosePop();
            });
        }
    }

    /// <summary>
    /// Does nothing by default. Subclasses supply the input handling.
    /// </summary>
    public virtual void Btn_TriggerClick(int index)
    {

    }
}
