/*
 * Rotating-piece lock. Each click turns one trigger by `m_OnceRotate` degrees around z, and the
 * lock opens once every trigger's angle equals its `m_Key` entry. `CloseInit` resets all angles to
 * 0, and `OpenInit` sets every trigger to its key angle.
 */
using UnityEngine;
using Norvario.SDK;
using DG.Tweening;

public class LockRotateSprite : LockBase
{
    /// <summary>
    /// 当键值为绕z轴旋转的角度
    /// </summary>
    public float[] m_Key;
    /// <summary>
    /// Current angle of each trigger, recreated at 0 degrees by every `CloseInit`.
    /// </summary>
    protected float[] m_MyKey;
    /// <summary>
    /// 每次旋转的角度
    /// </summary>
    public float m_OnceRotate = 45;

    protected override void OpenInit()        //关闭转换成打开，初始化布局
    {
        for (int i = 0; i < m_Key.Length; ++i)
        {
            // Triggers are posed before the base open setup runs.
            m_Triggers[i].rectTransform.rotation = Quaternion.Euler(new Vector3(0, 0, m_Key[i]));
        }
        base.OpenInit();
    }

    protected override void CloseInit()       //打开转换成关闭，初始化布局
    {
        m_MyKey = new float[m_Key.Length];
        base.CloseInit();
    }

    public override void Btn_TriggerClick(int index)
    {
        SoundManager.Instance.PlayEffect(SoundName.button);
        // Angles wrap into 0 to 359. For example, with a 45-degree step, 315 + 45 = 360 becomes 0.
        m_MyKey[index] += m_OnceRotate;
        if (m_MyKey[index] >= 360)
        {
            m_MyKey[index] %= 360;
        }
        Tweener tw = m_Triggers[index].rectTransform.DOLocalRotate(new Vector3(0, 0, m_MyKey[index]), 0.1f);
        // Angles are compared exactly, so key values must be reachable multiples of the step. For
        // example, 90 is reached after two 45-degree clicks.
        for (int i = 0; i < m_Key.Length; ++i)
        {
            if (m_MyKey[i] != m_Key[i])
            {
                return;
            }
        }
        // The lock opens only after the final rotation tween has finished.
        tw.OnComplete(delegate ()
        {
            LockOpen();
        });
    }
}
