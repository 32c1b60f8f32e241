/*
 * Main panel of mission 1. Init re-shows each tip object whose operation flag is saved. Open plays
 * chat S6003 once, picks the background music and may show the common guide. When that chat ends,
 * reasons R1101 and R1102 are added and touch on the common window is blocked for one second.
 * DelayRun then restores touch and points the guide at the window's reason button.
 */
using UnityEngine;

public class M1MainPanel : PanelBase
{
    public GameObject[] m_StObj;
	public override void Init()
	{
		base.Init();
        // Only indexes 0 to 2 are checked, whatever the length of m_StObj.
        if (GameDataManager.GetOperationData("M1_0st"))
        {
            ShowStTip(0);
        }
        if (GameDataManager.GetOperationData("M1_1st"))
        {
            ShowStTip(1);
        }
        if (GameDataManager.GetOperationData("M1_2st"))
        {
            ShowStTip(2);
        }
	}

    /// <summary>
    /// Activates only the object at index and saves its flag as "1", so Init shows it again next
    /// time; an index outside the array does nothing.
    /// </summary>
    public void ShowStTip(int index)
    {
        for (int i = 0; i < m_StObj.Length; i++)
        {

            if (index == i)
            {
                m_StObj[i].SetActive(true);

                GameDataManager.SaveOperationData("M1_" + i + "st", "1");
            }
        }
    }

    public override void Open()
    {
        IsOpen = true;
        gameObject.SetActive(true);
        if (!GameDataManager.GetWatchChatData("S6003")) {
            WindowManager.Instance.OpenWindow<Window_Chat>(WindowName.Window_Chat).StartChat("S6003", ChatEndCall,true);
        }

        // dierole_s plays only once M1RoomPanel2stDoor is recorded and while Mission1Finish is
        // still unset; otherwise start_s plays.
        if (GameDataManager.GetOperationData("M1RoomPanel2stDoor") && !GameDataManager.GetSetttingData("Mission1Finish",false)) {
            SoundManager.Instance.PlayBGMAsync(SoundName.dierole_s, true);
        } else {
            SoundManager.Instance.PlayBGMAsync(SoundName.start_s, true);
        }


		// The guide shows only while GuideStep is unset and IsGuideOk is true.
		if (!GameDataManager.GetSetttingData("GuideStep", false)) {
			if (GameDataManager.IsGuideOk) {
				Window_Common.OpenWindow().ShowGuide();
			}
		}
    }

    void ChatEndCall(string ChatID)
    {
        GameDataManager.Instance.AddReason("R1101",true);
        GameDataManager.Instance.AddReason("R1102",true);
        WindowManager.Instance.GetWindow<Window_Common>(WindowName.Window_Common).EndabledTouch(false);

        // Invoke looks the method up by name, so DelayRun must keep that exact name.
        Invoke("DelayRun",1);
    }

    void DelayRun()
    {
        Window_Common Win = WindowManager.Instance.GetWindow<Window_Common>(WindowName.Window_Common);
        Win.EndabledTouch(true);

        Transform obj = Win.transform.Find("BtnTrans/BtnReason");

        UIRoot.Instance.m_Guide.InitClick(obj, 60,"guide13",()=> { });
    }

    public void Btn_StreetTouch()
    {
        UIRoot.Instance.HideRightBottomText();
    }
}
