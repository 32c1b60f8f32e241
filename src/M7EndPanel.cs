/*
 * Opens the end panel without calling base.Open. It plays any listed opening chats regardless of
 * whether they were seen, or completes at once, then closes the common window.
 */
using UnityEngine;

public class M7EndPanel : M7PanelBase
{
    public override void Open()
    {
        IsOpen = true;
        SetActiveTrue();

        if (m_OpenChatID.Length > 0)
        {
            CoroutineManager.Instance.DelayStart(0.45f, delegate ()
            {
                OpenStartChat();
            });
        }
        else
        {
            ChatEnd();
        }
        Window_Common.CloseWindow();
    }
}
