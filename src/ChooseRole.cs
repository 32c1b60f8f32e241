/*
 * Shows the mission's roles in a scrolling carousel and hands the confirmed one to a
 * caller-supplied action. ShowChooseRole stores the action, fetches the role list and fills the
 * scroll flow with item copies that each remember an index into that list. While the object is
 * enabled, the flow's MoveEnd event updates m_NowRoleIndex to the item it settles on. The previous
 * and next buttons only move the flow. The confirm button opens ChooseRolePop, whose callback
 * passes the recorded role to the action.
 */
using DG.Tweening;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ChooseRole : MonoBehaviour
{
    public Image m_RoleImage;
    public UI_Control_ScrollFlow m_ScrollFlow;
    public UI_Control_ScrollFlow_Item m_ScrollViewItem;
    public ChooseRolePop m_ChooseRolePop;
    List<RoleInfo> m_RoleList;
    int m_NowRoleIndex = 0;
    Action<RoleInfo> m_Action;
    void Start()
    {

    }

    public void ShowChooseRole(Action<RoleInfo> action)
    {
        gameObject.SetActive(true);
        m_Action = action;
        m_RoleList = GameDataManager.Instance.GetMissionRole();

        m_ScrollFlow.Clear();

        // The whole list is added three times, so the flow holds repeated entries; every copy of a
        // role carries the same index. For example, four roles with one skipped gives nine items.
        for (int i = 0; i < 3; i++)
        {
            for (int j = 0; j < m_RoleList.Count; j++)
            {
                RoleInfo roleInfo = m_RoleList[j];
                if(roleInfo.ID != "Role1006")
                {
                    UI_Control_ScrollFlow_Item control_ScrollFlow_Item = Instantiate<UI_Control_ScrollFlow_Item>(m_ScrollViewItem);
                    // The index points into m_RoleList, not the flow, because skipped roles make
                    // flow positions and list positions differ.
                    control_ScrollFlow_Item.index = j;
                    GameFactory.ChangeImageSprite(control_ScrollFlow_Item.img, roleInfo.ID);
                    control_ScrollFlow_Item.img.SetNativeSize();
                    m_ScrollFlow.AddChild(control_ScrollFlow_Item);
                }               
            }
        }
        m_ScrollFlow.Refresh();
    }

    void ShowRole(int index)
    {

    }

    private void OnEnable()
    {
        m_ScrollFlow.MoveEnd += MoveOverEvent;
    }

    /// <summary>
    /// MoveEnd is subscribed in OnEnable and removed in OnDisable, so moves are tracked only while
    /// the object is active.
    /// </summary>
    void MoveOverEvent(UI_Control_ScrollFlow_Item t)
    {
        m_NowRoleIndex = t.index;
    }

    private void OnDisable()
    {
        m_ScrollFlow.MoveEnd -= MoveOverEvent;
    }

    public void Btn_PreRole()
    {
        m_ScrollFlow.ToBefore();
        SoundManager.PlayClick();
    }

    public void Btn_NextRole()
    {
        m_ScrollFlow.ToNext();
        SoundManager.PlayClick();
    }

    public void Btn_SureRole()
    {
        SoundManager.PlayClick();
        // m_NowRoleIndex is read when the pop's callback runs, not when the button is pressed. It
        // stays 0 until the first MoveEnd.
        m_ChooseRolePop.OpenPop(() => {
            if (m_Action != null)
            {
                m_Action(m_RoleList[m_NowRoleIndex]);
            }
        });
    }
}
