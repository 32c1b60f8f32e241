/*
 * Room panel of mission 1. It shows the tip red icon, plays chat S6005 once and shows the back
 * button once F1001 is recorded. When that chat ends, ChatEndCall chains three guide steps. The
 * player first clicks the clue trigger, then a second guide step with no target object follows.
 * That leads to chat S6112, which opens the common window and points the guide at its reason
 * button.
 */
using UnityEngine;
using UnityEngine.UI;
public class M1RoomPanel : PanelBase {
    public GameObject m_BackBtn;
	
	public override void Open()
	{
		base.Open();
        ShowTipRedIcon();

        if (!GameDataManager.GetWatchChatData("S6005")) {

            WindowManager.Instance.OpenWindow<Window_Chat>(WindowName.Window_Chat).StartChat("S6005",ChatEndCall,true);

        }

        if (GameDataManager.GetOperationData("F1001")) {
            m_BackBtn.SetActive(true);
        } 

	}

    void ChatEndCall(string cid)
    {
        Transform obj = transform.Find("Clue1103Trigger");

        Guide.Instance.InitClick(obj, 60, "GetClue1105", () => {
            
            Guide.Instance.InitClick(Vector2.zero, 60, "GetClue1103",
                () => {
                    GameFactory.StartChat("S6112", id => {
                        Window_Common win = WindowManager.Instance.OpenWindow<Window_Common>(WindowName.Window_Common);
                        win.ShowTop();

                        Transform rObj = win.transform.Find("BtnTrans/BtnReason");
                        UIRoot.Instance.m_Guide.InitClick(rObj, 60, "guide13", null);
                    }, true);
                }
                
                
                
                ,0);
        });
    }

    public override void Close()
	{
		base.Close();
	}

}
