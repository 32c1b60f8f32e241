/*
 * Sliding-tile lock. `m_MyKey` holds the current board and `m_Key` the solved board, both
 * flattened row by row with `m_ColCount` cells per row. 0 marks the blank cell, -1 a fixed cell,
 * and a value n means tile n, moved by `m_MoveTrans[n-1]`. A click slides the tile into a nearby
 * blank cell and animates it there. The lock opens when every cell matches `m_Key`.
 */
using UnityEngine;
using Norvario.SDK;
using DG.Tweening;

/// <summary>
/// 滑块类，参考虎符锁
/// </summary>
public class LockChessMoveBase : LockBase
{
    public RectTransform[] m_MoveTrans;     //X行Y列
    public int m_ColCount;                  //一行的个数
    public Vector2 m_RegionPos;             //滑块第一个左下角坐标
    public Vector2 m_Distance;              //块间的间距

    /// <summary>
    /// Solved layout, in the same encoding as `m_MyKey`.
    /// </summary>
    public int[] m_Key;
    /// <summary>
    /// Live layout, changed in place by each move.
    /// </summary>
    public int[] m_MyKey;

    protected override void OpenInit()
    {
        base.OpenInit();
        // Lays the tiles out in solved positions for the opened state: tile n of `m_Key[i]` goes
        // to cell i, where a click would have moved it. For example, with 3 columns, cell 5 gives
        // row 1 and column 2.
        for (int i = 0, j = 0; i < m_Key.Length; i++)
        {
            if (m_Key[i] == -1 || m_Key[i] == 0)//为0表示空白,为-1不需要移动
            {
                continue;
            }
            int x = i / m_ColCount;
            int y = i % m_ColCount;
            m_MoveTrans[m_Key[i] - 1].anchoredPosition = new Vector2(y * m_Distance.x, -x * m_Distance.y) + m_RegionPos;
            j++;
        }
    }

    public override void Btn_TriggerClick(int index)
    {
        if (m_MyKey[index] == 0 || m_MyKey[index] == -1)
        {
            return;
        }
        // Cell index = row * `m_ColCount` + column, so `x` is the row and `y` the column. For
        // example, with 3 columns, index 4 is row 1, column 1.
        int x = index / m_ColCount;
        int y = index % m_ColCount;
        int targetIdx = -1;
        // A left-edge tile checks its right neighbour first, then the cell directly below and its
        // right diagonal, then the cell directly above and its right diagonal.
        if (y == 0)//最左边一列
        {
            if (m_MyKey[index + 1] == 0)
            {
                targetIdx = index + 1;
            }
            else
            {
                int nextX = index + m_ColCount;
                int lastX = index - m_ColCount;
                if (nextX < m_MyKey.Length)//有下一列
                {
                    if (m_MyKey[nextX] == 0)
                    {
                        targetIdx = nextX;
                    }
                    else if (m_MyKey[nextX + 1] == 0)
                    {
                        targetIdx = nextX + 1;
                    }
                }
                // The row above is checked after the row below and overwrites any target found
                // there, so a blank above wins.
                if (lastX >= 0)//有上一列
                {
                    if (m_MyKey[lastX] == 0)
                    {
                        targetIdx = lastX;
                    }
                    else if (m_MyKey[lastX + 1] == 0)
                    {
                        targetIdx = lastX + 1;
                    }
                }
            }
        }
        else if (y == m_ColCount - 1)//最右边一列
        {
            if (m_MyKey[index - 1] == 0)
            {
                targetIdx = index - 1;
            }
            else
            {
                int nextX = index + m_ColCount;
                int lastX = index - m_ColCount;
                if (nextX < m_MyKey.Length)//有下一列
                {
                    if (m_MyKey[nextX] == 0)
                    {
                        targetIdx = nextX;
                    }
                    else if (m_MyKey[nextX - 1] == 0)
                    {
                        targetIdx = nextX - 1;
                    }
                }
                if (lastX >= 0)//有上一列
                {
                    if (m_MyKey[lastX] == 0)
                    {
                        targetIdx = lastX;
                    }
                    else if (m_MyKey[lastX - 1] == 0)
                    {
                        targetIdx = lastX - 1;
                    }
                }
            }
        }
        else
        {
            // A middle tile tries right then left in its own row. After that it tries straight
            // below, then below-left and below-right, then the same three cells above, with the
            // row above winning.
            if (m_MyKey[index + 1] == 0)
            {
                targetIdx = index + 1;
            }
            else if (m_MyKey[index - 1] == 0)
            {
                targetIdx = index - 1;
            }
            else
            {
                int nextX = index + m_ColCount;
                int lastX = index - m_ColCount;
                if (nextX < m_MyKey.Length)//有下一列
                {
                    if (m_MyKey[nextX] == 0)
                    {
                        targetIdx = nextX;
                    }
                    else if (m_MyKey[nextX - 1] == 0)
                    {
                        targetIdx = nextX - 1;
                    }
                    else if (m_MyKey[nextX + 1] == 0)
                    {
                        targetIdx = nextX + 1;
                    }
                }
                if (lastX >= 0)//有上一列
                {
                    if (m_MyKey[lastX] == 0)
                    {
                        targetIdx = lastX;
                    }
                    else if (m_MyKey[lastX - 1] == 0)
                    {
                        targetIdx = lastX - 1;
                    }
                    else if (m_MyKey[lastX + 1] == 0)
                    {
                        targetIdx = lastX + 1;
                    }
                }
            }
        }
        // No blank cell within reach, so the click does nothing.
        if (targetIdx == -1)
        {
            return;
        }
        x = targetIdx / m_ColCount;
        y = targetIdx % m_ColCount;
        // Tiles animate over 0.1 s to column * `m_Distance.x` and minus row * `m_Distance.y` from
        // `m_RegionPos`, so rows extend downward. For example, target 7 with 3 columns is row 2,
        // column 1, giving (`Dx`, -2`Dy`).
        m_MoveTrans[m_MyKey[index] - 1].DOAnchorPos(new Vector2(y * m_Distance.x, -x * m_Distance.y) + m_RegionPos, 0.1f);
        m_MyKey[targetIdx] = m_MyKey[index];
        m_MyKey[index] = 0;
        // Any cell differing from the solved layout ends the check. Only an exact full match opens
        // the lock.
        for (int i = 0; i < m_MyKey.Length; i++)
        {
            if (m_MyKey[i] != m_Key[i])
            {
                return;
            }
        }
        LockOpen();
    }
}
