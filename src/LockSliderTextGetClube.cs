/*
 * Number-wheel lock that uses the same digit stepping as `LockSliderText` but starts no chat. On
 * solving, it grants the clue named by `m_UnLockGetClue`, if one is set.
 */
using UnityEngine;
using Norvario.SDK;
using DG.Tweening;

public class LockSliderTextGetClube : LockSliderText
{
    public string m_UnLockGetClue;

    public override void Btn_TriggerClick(int index)
    {
        SoundManager.Instance.PlayEffect(SoundName.button);
        m_MyKey[index] = (++m_MyKey[index]) % m_MaxKey;
        Tweener tw = m_ContentTrans[index].DOAnchorPosY(m_ItemSpace * m_MyKey[index], 0.1f);
        for (int i = 0; i < m_Key.Length; i++)
        {
            if (m_MyKey[i] != m_Key[i])
            {
                return;
            }
        }
        // Only the lock opening waits for the tween. The clue below is granted at once, before the
        // slide finishes.
        tw.OnComplete(delegate ()
        {
            LockOpen();
        });


        // Grants the clue, stores a "GetClue" entry for it with value "1", plays the clue-gained
        // effect and shows a fixed localized prefix followed by the clue's localized name.
        if (!string.IsNullOrEmpty(m_UnLockGetClue))
        {
            GameDataManager.Instance.AddClue(m_UnLockGetClue,true);
            GameDataManager.SaveOperationData("GetClue" + m_UnLockGetClue,"1");//存档
            UIRoot.Instance.ShowGetClueEffect(new string[] { m_UnLockGetClue });
            UIRoot.Instance.ShowTopText(LanguageManager.GetText("SYS1021") + LanguageManager.GetText(m_UnLockGetClue));
        }


    }
}
