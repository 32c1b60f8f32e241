/*
 * Drives the car scene's story sequence. On the first completion it fades to black, shows a load
 * text, fades back and plays chats S7014 then S7015 before running the base completion. Once S7015
 * has been seen, later completions skip the sequence. Btn_Back swaps this panel for another named
 * panel.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
public class M6CarPanel : M6PanelBase
{
    public CanvasGroup m_CanvasGroup;
    public Text m_BackText;
    public override void ChatEnd()
    {
        // S7015 is the last chat of the sequence below, so having seen it means the sequence is
        // not replayed.
        if (GameDataManager.GetWatchChatData("S7015"))
        {
            m_CanvasGroup.gameObject.SetActive(false);
            base.ChatEnd();
        }
        else 
        {
            // Each step starts only from the previous step's callback. The timed values sum to 1.5
            // + 0.5 + 1 + 1 + 1.5 = 5.5 before S7014 begins.
            UIRoot.Instance.ShowBlackEx(1.5f, delegate ()
            {
                UIRoot.Instance.ShowLoadText(LanguageManager.GetText("1652"),0.5f, delegate ()
                { 
                    CoroutineManager.Instance.DelayStart(1f, delegate () 
                    {
                        UIRoot.Instance.HideLoadText(1f, delegate () 
                        {
                            UIRoot.Instance.HideBlackEx(1.5f, delegate ()
                            {
                                GameFactory.StartChat("S7014", delegate (string S7014)
                                {
                                    GameFactory.StartChat("S7015", delegate (string S7015)
                                    {
                                        base.ChatEnd();
                                    });
                                });
                            });
                        });
                    });
                });
            });
        }
       
    }
    public void Btn_Back()
    {
        PanelBase panel = MissionManager.Instance.GetPanelByName("M6河边Panel");
        panel.Open();
        Btn_Close();
    }
}
