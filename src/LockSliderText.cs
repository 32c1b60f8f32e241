/*
 * Number-wheel lock. Each click advances one wheel's digit, wrapping at `m_MaxKey`, and slides its
 * strip so the digit sits at `digit * m_ItemSpace`. When every digit equals `m_Key`, the lock
 * opens after the last slide finishes and a chat with a fixed ID starts.
 */
using UnityEngine;
using Norvario.SDK;
using DG.Tweening;

public class LockSliderText : LockBase
{
    public RectTransform[] m_ContentTrans;

    public int[] m_Key;
    public float m_ItemSpace;
    public int m_MaxKey = 10;
    public string m_LockOpenChat;
    /// <summary>
    /// Current digit of each wheel, reset to all zeros by every `CloseInit`.
    /// </summary>
    protected int[] m_MyKey;

    protected override void OpenInit()//关闭转换成打开，初始化布局
    {
        for (int i = 0; i < m_Key.Length; i++)
        {
            // In the opened state each strip shows its key digit, and its x position is kept.
            m_ContentTrans[i].anchoredPosition = new Vector2(m_ContentTrans[i].anchoredPosition.x, m_Key[i] * m_ItemSpace);
        }
        base.OpenInit();
    }
    protected override void CloseInit()
    {
        m_MyKey = new int[m_Key.Length];
        base.CloseInit();
    }
    public override void Btn_TriggerClick(int index)
    {
        SoundManager.Instance.PlayEffect(SoundName.button);
        // With `m_MaxKey` 10, digit 9 becomes 10 % 10 = 0.
        m_MyKey[index] = (++m_MyKey[index]) % m_MaxKey;
        Tweener tw = m_ContentTrans[index].DOAnchorPosY(m_ItemSpace * m_MyKey[index], 0.1f);        
        for (int i = 0; i < m_Key.Length; i++)
        {
            if (m_MyKey[i] != m_Key[i])
            {
                return;
            }
        }
        tw.OnComplete(delegate ()
        {
            LockOpen();
            GameFactory.StartChat("SS2032",null,true);
        });
    }
}
