/*
 * Main hub panel for this chapter. Until the start animation has saved its flag, Open only shows
 * the intro animation with narrative music. Afterwards it plays whichever pending story chat
 * applies (S7011, S7020, or the panel's opening chats), and picks background music from a saved
 * road-visit flag. It also listens for clue refresh notifications and plays a chat once six room
 * clues are held.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using DarkTonic.MasterAudio;
 
public class M6MainPanel : M6PanelBase
{
    public M6StartAnimPanel m_StartAnimPanel;
    public GameObject m_OutScene;
    private void Start()
    {
        // Registers ClueGet for clue refresh notifications; OnDestroy removes this observer along
        // with the panel.
        NotificationCenter.Instance.addObserver(ClueGet, this, NotificationName.RefreshGetClue);
    }
    private void OnDestroy()
    {
        NotificationCenter.Instance.RemoveObserver(this);
    }
    /// <summary>
    /// 当前面板物品显示和初始化动画播放
    /// </summary>
    public override void Open()
    {
        ShowTipRedIcon();
        IsOpen = true;
        gameObject.SetActive(true);

        // M6StartAnim.AnimEnd saves this flag. Returning here skips the chats and the music choice
        // below.
        if (!GameDataManager.GetOperationData("M6StartAnimPanel"))
        {
            WindowManager.Instance.CloseWindow(WindowName.Window_Common);
            SoundManager.Instance.PlayBGMAsync(SoundName.M1M2Narrative);
            m_StartAnimPanel.gameObject.SetActive(true);
            SoundManager.Instance.PlayBGM(SoundName.M1M2Narrative, true);
            return;
        }
        else
        {
            // Only the first matching branch runs, and only the last branch opens the common
            // window.
            if (GameDataManager.GetWatchChatData("S7010") && !GameDataManager.GetWatchChatData("S7011"))
            {
                GameFactory.StartChat("S7011", delegate (string chatID)
                {
                    m_OutScene.SetActive(true);
                },true);
            }
            else if (GameDataManager.GetWatchChatData("S7015") && !GameDataManager.GetWatchChatData("S7020"))
            {
                GameFactory.StartChat("S7020", null, true);
            }
            else
            {
                // The opening chats play only when the last ID in the list has not been seen.
                // Otherwise the completion and the clue check run at once.
                if (m_OpenChatID.Length > 0 && !GameDataManager.GetWatchChatData(m_OpenChatID[m_OpenChatID.Length - 1]))
                {
                    CoroutineManager.Instance.DelayStart(0.45f, delegate ()
                    {
                        OpenStartChat();
                    });
                }
                else
                {
                    ChatEnd();
                    ClueGet(null);
                }
                Window_Common.OpenWindow();
            } 
        }
        if (GameDataManager.GetOperationData("M6RoadPanel"))
        {
            SoundManager.Instance.PlayBGMAsync(SoundName.dierole_s, true);
        }
        else
        {
            SoundManager.Instance.PlayBGMAsync(SoundName.start_s, true);
        }
    }

    //检测线索  
    private void ClueGet(object obj)
    { 
        // The flag is saved before S6176 starts, so further notifications do not replay the chat.
        if (IsRoomClueGetAll() && !GameDataManager.GetOperationData("M5LeftRoomClueGetAll"))
        {
            GameDataManager.SaveOperationData("M5LeftRoomClueGetAll", "1");
            GameFactory.StartChat("S6176", delegate (string chatID)
            {
         
            },true);
        }
    }

    /// <summary>
    /// 判断前两个nm 是否收集完
    /// </summary>
    /// <returns></returns>
    private bool IsRoomClueGetAll()
    {
        // True only when all six listed clue IDs return a clue.
        bool isGetAll = false;
        GameDataManager gameData = GameDataManager.Instance;
        if (gameData.GetMissionClue("1524") != null && gameData.GetMissionClue("1523") != null
            && gameData.GetMissionClue("1520") != null && gameData.GetMissionClue("1519") != null
            && gameData.GetMissionClue("1522") != null && gameData.GetMissionClue("1521") != null)
        {
            isGetAll = true;
        } 
        return isGetAll;
    }
}
