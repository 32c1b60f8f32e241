/*
 * Opens the watch shop without calling the base Open: it sets IsOpen and activates the object
 * itself. If the opening chat has not been watched, it plays it and then marks the panel complete.
 * The door object is shown while chat S6150 is still unwatched.
 */
using UnityEngine;
using DG.Tweening;

public class M4WatchShopPanel : M4PanleBase
{
    public GameObject m_DoorObj;

    public override void Open()
    {
        ShowTipRedIcon();
        IsOpen = true;
        gameObject.SetActive(true);
        OpenChat();
        if (!GameDataManager.GetWatchChatData("S6150"))
        {
            m_DoorObj.SetActive(true);
        }
    }

    void OpenChat()
    {
        // Skipped when the ID is empty or the chat was already watched. In that case Complete is
        // not called here.
        if (string.IsNullOrEmpty(m_OpenChatID) == false && GameDataManager.GetWatchChatData(m_OpenChatID) == false)
        {
            GameFactory.StartChat(m_OpenChatID, (chatID) =>
            {
                m_Value = "1";
                Complete();
            });
        }
    }
}
