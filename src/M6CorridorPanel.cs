/*
 * Runs the corridor scene. A long intro of fades, load texts and chats S7026, S7004 and S7005
 * leads into chats S7006 and S7007, after which the bedroom button appears. Open resumes that tail
 * when S7005 was seen but S7006 wasn't, and reveals the button directly afterwards. Once clue 1623
 * is held, a ringing phone is shown until S7017 is played through Btn_PhoneClick. The methods
 * coordinate through chat-watched flags read from GameDataManager.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
public class M6CorridorPanel : M6PanelBase
{
    public GameObject m_M6BedRoomBtn;
    public Text m_BackText;
    public GameObject m_RingBellObj;

    public override void Open()
    {
        base.Open();
        // Covers the state where the intro reached S7005 but not S7006, and replays the same S7006
        // then S7007 tail that ChatEnd ends with.
        if (GameDataManager.GetWatchChatData("S7005") && !GameDataManager.GetWatchChatData("S7006"))
        {
            GameFactory.StartChat("S7006", delegate (string s7006)
            {
                CoroutineManager.Instance.DelayStart(0.5f, delegate () 
                {
                    GameFactory.StartChat("S7007", delegate (string s7007)
                    {
                        m_M6BedRoomBtn.SetActive(true);
                    });
                });
             
              
            }, true);

        }
        else if (GameDataManager.GetWatchChatData("S7006"))
        { 
            m_M6BedRoomBtn.SetActive(true);
        }

        // Clue 1623 gates the phone. The bell is shown and rings until S7017 has been watched, and
        // S7029 is offered until it has been seen.
        if (GameDataManager.Instance.GetMissionClue("1623") != null)
        {
            if (!GameDataManager.GetWatchChatData("S7017"))
            {
                m_RingBellObj.SetActive(true);
                SoundManager.Instance.PlayEffect(SoundName.telephone_e);
            }
            if (!GameDataManager.GetWatchChatData("S7029"))
            {
                GameFactory.CanStartChat("S7029");
            }
               
        }
    }

    public override void ChatEnd()
    {
        base.ChatEnd();
        // S7007 ends the intro chain, so once it has been seen the intro below is not replayed.
        if (GameDataManager.GetWatchChatData("S7007"))
        {
            base.ChatEnd();
        }
        else 
        {
            // Each step begins in the previous step's callback. The base completion runs after
            // S7005, before the screen fades back in, and the bedroom button appears only after
            // S7007.
            UIRoot.Instance.ShowBlackEx(2, delegate()
            {
                GameFactory.StartChat("S7026", delegate (string cid)
                {
                    UIRoot.Instance.ShowLoadText(LanguageManager.GetText("1650"), 1, delegate () 
                    {
                        UIRoot.Instance.HideLoadText(1, delegate () 
                        {
                            GameFactory.StartChat("S7004", delegate (string s7004)
                            {
                                UIRoot.Instance.ShowLoadText(LanguageManager.GetText("1651"),1,delegate()
                                {
                                    UIRoot.Instance.HideLoadText(1,delegate () 
                                    {
                                        GameFactory.StartChat("S7005", delegate (string s7005)
                                        {
                                            base.ChatEnd();
                                            UIRoot.Instance.HideBlackEx(1,delegate () 
                                            {
                                                GameFactory.StartChat("S7006", delegate (string s7006)
                                                {
                                                    CoroutineManager.Instance.DelayStart(0.5f, delegate () 
                                                    {
                                                        GameFactory.StartChat("S7007", delegate (string s7007)
                                                        {
                                                            m_M6BedRoomBtn.SetActive(true);
                                                        });
                                                    });
                                                });
                                            });

                                        },true);
                                    });
                                  
                                });
                              
                              
                            },true);
                        });
                       
                    });
                  
                }, true);
            });
        }
    }

    public void Btn_BedRoomClick()
    {
        PanelBase panel = MissionManager.Instance.GetPanelByName("M6卧室Panel");
        // S7008 is offered the first time the bedroom is entered, and the bedroom panel opens from
        // that chat's callback; later clicks open it immediately.
        if (!GameDataManager.GetWatchChatData("S7008"))
        {
            GameFactory.CanStartChat("S7008", delegate (string s7008)
            {
                panel.Btn_Open();
            });
        }
        else
        { 
            panel.Btn_Open(); 
        } 
    }

    public void Btn_PhoneClick()
    {    
        if (GameDataManager.Instance.GetMissionClue("1623") != null)
        {
            // These checks match Open, so a click acts only while the bell can be showing. Hiding
            // the bell and playing S7017 keeps it off on later opens, because Open checks S7017.
            if (!GameDataManager.GetWatchChatData("S7017"))
            {
                m_RingBellObj.SetActive(false);
                GameFactory.StartChat("S7017", null, true);
            }
               
        }
    }
    public void Btn_Back()
    { 
        // Opens the main panel before closing this one.
        PanelBase panel = MissionManager.Instance.GetPanelByName("MainPanel");
        panel.Open();
        Btn_Close();
    }
}
