/*
 * Grave panel for digging. Once clue 1714 is held, clicking plays S8010 and a shovel animation
 * that fades in the opened grave. Open shows the opened state directly after S8010 has been seen.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class M7GravePanel : M7PanelBase
{
    public CanvasGroup m_CanvasGroupOpen; 
    public Image m_imge;
    public Image m_Shovel;

    public override void Open()
    {
        base.Open();
        if (GameDataManager.GetWatchChatData("S8010"))
        {
            m_imge.raycastTarget = false;
            m_CanvasGroupOpen.alpha = 1;
            m_Shovel.SetActive(false);
        } 
    }
    public void Btn_Open1728()
    {
        if (GameDataManager.Instance.GetMissionClue("1714") != null)
        {
            // Raycasts are turned off before the chat, so the grave can't be clicked again while
            // the sequence runs.
            m_imge.raycastTarget = false;
            GameFactory.StartChat("S8010", delegate (string S8010)
            {
                m_Shovel.SetActive(true);
                Sequence sequence = DOTween.Sequence();
                // The shovel moves for 0.5, then rocks ±13 degrees four times at 0.3 each (1.7 in
                // all). Only then does it fade out while the opened view fades in.
                sequence.Append(m_Shovel.rectTransform.DOAnchorPos(new Vector2(95.74637f, -329.1297f), 0.5f))
                .Append(m_Shovel.rectTransform.DORotate(new Vector3(0, 0, 13), 0.3f))
                .Append(m_Shovel.rectTransform.DORotate(new Vector3(0, 0, -13), 0.3f))
                .Append(m_Shovel.rectTransform.DORotate(new Vector3(0, 0, 13), 0.3f))
                .Append(m_Shovel.rectTransform.DORotate(new Vector3(0, 0, -13), 0.3f))
                 .OnComplete(delegate ()
                 {
                     m_Shovel.DOFade(0, 0.3f);
                     m_CanvasGroupOpen.DOFade(1, 0.5f).SetAutoKill(true).OnComplete(delegate ()
                     {
                         m_imge.raycastTarget = false;
                         m_Shovel.SetActive(false);
                     });
                 }); 
             
                sequence.PlayForward();
            },true);
        }
        else
        {
            // Without the clue, only the hint chat S8017 plays.
            GameFactory.StartChat("S8017", null, true);
        }
    }
}
