/*
 * Plays the start animation with dierole_s music and, when AnimationFinish runs, hands control to
 * chat S6103 through GameFactory.CanStartChat.
 */
using System;
using UnityEngine;

public class M3StartAnim : MonoBehaviour
{
    public Animation m_Animation;
    public GameObject m_ShowObj;
    private Action m_Action;

    public void Playnim(Action action)
    {
        gameObject.SetActive(true);
        m_Animation.Play();
        m_Action = action;
        SoundManager.Instance.PlayBGMAsync(SoundName.dierole_s, true);
    }

    public void AnimationFinish()
    {
        gameObject.SetActive(false);
        // The stored action runs only inside this callback, after m_ShowObj is shown and
        // M3ShowGoDieGirl is saved.
        GameFactory.CanStartChat("S6103", delegate (string cid)
        {
            m_ShowObj.SetActive(true);
            GameDataManager.SaveOperationData("M3ShowGoDieGirl", "1");
            if (m_Action != null)
            {
                m_Action();
            }
        });
    }
}
