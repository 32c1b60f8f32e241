/*
 * Persistent one-off scene change. Its completion flag is stored in GameDataManager under
 * m_OperationName, and Init reapplies Complete when it reads "1". Complete toggles image
 * raycasting, image visibility and GameObject activity from the inspector lists; it does not write
 * m_Value itself.
 */
using UnityEngine;
using UnityEngine.UI;

public class OperationBase : MonoBehaviour {

    public string m_OperationName;
    public UnityEngine.UI.Image[] m_RayCastFalseImages;
    public UnityEngine.UI.Image[] m_RayCastTrueImages;
    public UnityEngine.UI.Image[] m_InVisiableImages;
    public UnityEngine.UI.Image[] m_VisiableImages;
    public GameObject[] m_ObjActiveTrue;
    public GameObject[] m_ObjActiveFalse;

    public OperationBase()
    {
        MissionManagerEx.Instance.m_Operations.Add(this);
    }

    public string m_Value
    {
        // Reads "0" when nothing has been saved.
        get { return GameDataManager.GetData(m_OperationName, "0"); }
        set { GameDataManager.SaveData(m_OperationName,value.ToString()); }
    }
    public virtual void Init()
    {
        if (m_Value == "1")
        {
            Complete();
        }
       
    }

    public virtual void Complete()
    {
        // The lists are applied in order, so an entry in both lists of a pair ends in the second
        // list's state: no raycast, visible, inactive.
        for (int i = 0; i < m_RayCastTrueImages.Length;i++)
        {
            m_RayCastTrueImages[i].raycastTarget = true;
        }
        for (int i = 0; i < m_RayCastFalseImages.Length; i++)
        {
            m_RayCastFalseImages[i].raycastTarget = false;
        }

        for (int i = 0; i < m_InVisiableImages.Length; i++)
        {
            m_InVisiableImages[i].InVisiable();
        }
        for (int i = 0; i < m_VisiableImages.Length; i++)
        {
            m_VisiableImages[i].Visiable();
        }
        for (int i = 0; i< m_ObjActiveTrue.Length; i++)
        {
            m_ObjActiveTrue[i].SetActive(true);
        }
        for (int i = 0; i < m_ObjActiveFalse.Length; i++)
        {
            m_ObjActiveFalse[i].SetActive(false);
        }
    }
}
