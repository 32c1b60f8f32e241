/*
 * Shows itself and plays m_Animation; when AnimEnd runs it hides itself and invokes the callback
 * given to PlayAnim.
 */
using System;
using UnityEngine;

public class M4GunAnim : MonoBehaviour
{
    public Animation m_Animation;
    private Action m_Call;
    public void PlayAnim(Action call)
    {
        gameObject.SetActive(true);
        m_Call = call;
        m_Animation.Play();
    }

    public void AnimEnd()
    {
        gameObject.SetActive(false);
        if (m_Call != null)
        {
            m_Call();
        }
    }
}
