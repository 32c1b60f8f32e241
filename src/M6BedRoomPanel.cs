/*
 * A bedroom panel gated by chat S7010. Once S7010 has been watched, Open hides the dawu button and
 * the guide tip and shows the back button. Until then, pressing back only plays S7027. ChatEnd
 * adds a click guide while the M6BedRoomPanel operation flag is unset.
 */
using UnityEngine;
using DG.Tweening;

public class M6BedRoomPanel : M6PanelBase
{
    public GameObject m_dawuBtn;
    public GameObject m_guideTipObj;
    public GameObject m_BackBtnObj;
    public override void Open()
    {
        base.Open();
        if (GameDataManager.GetWatchChatData("S7010"))
        {
            m_dawuBtn.SetActive(false);
            m_guideTipObj.SetActive(false);
            m_BackBtnObj.SetActive(true);
        }
    }
    public override void ChatEnd()
    {
        if (!GameDataManager.GetOperationData("M6BedRoomPanel"))
        {
            // The guide is placed at a fixed anchored position with value 60 and key
            // "M6ClickWindow". Its callback does nothing.
            Guide.Instance.InitClick2(new Vector2(-319.2f, 159F), 60, "M6ClickWindow", () =>
            {
                return;
            });
        }
        // Runs after the guide is set up, so the panel is marked complete either way.
        base.ChatEnd();
    }
    public void Btn_Back()
    {
        // Until S7010 has been watched, the panel cannot be closed this way.
        if (!GameDataManager.GetWatchChatData("S7010"))
        {
            GameFactory.StartChat("S7027");
            return;
        }
        Btn_Close();
    }

    public void Btn_ClickTip()
    {
        GameFactory.StartChat("S7027");
    }
}
