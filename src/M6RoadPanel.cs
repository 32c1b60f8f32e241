/*
 * Road panel that unlocks the flashlight buttons once clue 1610 is analysed. The first Open after
 * that plays S7016, reveals the buttons and runs a three-step click guide. On later loads, Init
 * restores the buttons once S7016 has been seen. Btn_Back closes the panel immediately and reopens
 * the main panel after a delay.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using DarkTonic.MasterAudio;

public class M6RoadPanel : M6PanelBase
{
    public GameObject[] m_FlashLighBtns;
    public GameObject[] m_ObjActiveTrue2; 

    public override void Init()
    {
        base.Init();
        // This is the same condition as Open uses, but with S7016 seen, so the buttons reappear
        // when the scene is rebuilt after that chat.
        if (GameDataManager.Instance.IsCluesAnalyzeOk("1610") && GameDataManager.GetWatchChatData("S7016"))
        {
            for (int i = 0; i < m_FlashLighBtns.Length; i++)
            {
                m_FlashLighBtns[i].SetActive(true);
            }
        
        }
    }

    public override void Open()
    {
        base.Open();
        SoundManager.Instance.PlayBGMAsync(SoundName.dierole_s, true);
        if (GameDataManager.Instance.IsCluesAnalyzeOk("1610") && !GameDataManager.GetWatchChatData("S7016"))
        {
            
            // Each guide step schedules the next one 0.5 after its callback. The last step saves
            // the FlashlightGuide flag and shows hint SYS1136.
            GameFactory.StartChat("S7016", delegate (string s7016)
            {
                for (int i = 0; i < m_FlashLighBtns.Length; i++)
                {
                    m_FlashLighBtns[i].SetActive(true);
                }
                Guide.Instance.InitClick2(new Vector2(78.58939f, 45.09473f), 60, "M6GocheGuide", delegate () {

                    CoroutineManager.Instance.DelayStart(0.5f, delegate ()
                    {
                        Guide.Instance.InitClick2(new Vector2(427.1f, 134f), 60, "M6OpenCarhoubei", delegate () {

                            CoroutineManager.Instance.DelayStart(0.5f, delegate ()
                            {
                                Guide.Instance.InitClick2(new Vector2(534.25f, 25f), 60, "FlashlightGuide", delegate () {
                                    GameDataManager.SaveOperationData("FlashlightGuide", "1");
                                    UIRoot.Instance.ShowRightBottomText("SYS1136");
                                });
                            });

                        });
                    });

                });
            },true);
        }
        else if (!GameDataManager.GetWatchChatData("S7019"))
        {
            return;
        }

       
    }

    public void Btn_Back()
    {

         // The main panel opens 1 later, while this panel closes immediately.
         CoroutineManager.Instance.DelayStart(1f, delegate () {

         PanelBase panel = MissionManager.Instance.GetPanelByName("MainPanel");
         panel.Open();
        });
        
        Btn_Close();
    }
   
}
