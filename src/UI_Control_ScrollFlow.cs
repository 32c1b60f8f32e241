/*
 * Carousel of UI_Control_ScrollFlow_Item children laid out in a ring. The current item sits at
 * v = 0.5 and each neighbour m_Step further; GetPosition, GetApa and GetScale map v to the x
 * position (m_Width per unit of v), the brightness (1 at the centre, hidden from two neighbours
 * out) and the scale. ToNext and ToBefore drag every item one step at m_Speed, then Refresh snaps
 * the ring and raises MoveEnd with the current item.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class UI_Control_ScrollFlow : MonoBehaviour
{
    public float m_Width = 1000;
    public float m_Step = 0.2f;
    public float m_Speed = 1;

    public event Action<UI_Control_ScrollFlow_Item> MoveEnd;

    private List<UI_Control_ScrollFlow_Item> m_Items = new List<UI_Control_ScrollFlow_Item>();
    private int m_Current = 0;
    private float m_Move = 0;

    public void AddChild(UI_Control_ScrollFlow_Item item)
    {
        item.transform.SetParent(transform, false);
        item.gameObject.SetActive(true);
        item.Init(this);
        m_Items.Add(item);
    }

    public void Clear()
    {
        for (int i = 0; i < m_Items.Count; i++)
        {
            Destroy(m_Items[i].gameObject);
        }
        m_Items.Clear();
        m_Current = 0;
        m_Move = 0;
    }

    public void Refresh()
    {
        int count = m_Items.Count;
        if (count == 0)
        {
            return;
        }
        for (int i = 0; i < count; i++)
        {
            // Ring offset from the current item, in [-count/2, count - count/2).
            int offset = ((i - m_Current + count / 2) % count + count) % count - count / 2;
            m_Items[i].v = 0.5f + offset * m_Step;
            m_Items[i].Refresh();
        }
        m_Items[m_Current].transform.SetAsLastSibling();
        if (MoveEnd != null)
        {
            MoveEnd(m_Items[m_Current]);
        }
    }

    public void ToBefore()
    {
        Move(-1);
    }

    public void ToNext()
    {
        Move(1);
    }

    void Move(int dir)
    {
        if (m_Move != 0 || m_Items.Count == 0)
        {
            return;
        }
        m_Current = (m_Current + dir + m_Items.Count) % m_Items.Count;
        m_Move = -dir * m_Step;
    }

    void Update()
    {
        if (m_Move == 0)
        {
            return;
        }
        float delta = m_Speed * Time.deltaTime;
        if (delta >= Math.Abs(m_Move))
        {
            delta = m_Move;
        }
        else if (m_Move < 0)
        {
            delta = -delta;
        }
        for (int i = 0; i < m_Items.Count; i++)
        {
            m_Items[i].Drag(delta);
        }
        m_Move -= delta;
        if (m_Move == 0)
        {
            Refresh();
        }
    }

    public float GetPosition(float v)
    {
        return (v - 0.5f) * m_Width;
    }

    public float GetApa(float v)
    {
        return Math.Max(0, 1 - Math.Abs(v - 0.5f) * 2);
    }

    public float GetScale(float v)
    {
        return Math.Max(0, 1 - Math.Abs(v - 0.5f));
    }
}
