/*
 * A two-stage aiming minigame that starts after two chats. Update moves the horizontal line up and
 * down until the first touch, then the vertical line left and right until the second touch. The
 * second touch fires: a gun sound and animation play, then the collider is checked. A hit closes
 * the windows, plays a chat, raises LastMission and loads the next stage. A miss plays a chat and
 * opens ShowGameFiled, where success takes the same exit and failure restarts through GoGame.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class M4PortPanel : M4PanleBase
{
    public RectTransform m_ImageH_Tran;
    public RectTransform m_ImageV_Tran;
    public M4HeadImageCollider m_Collider;
    public M4GameFiled m_videoGoPop;
    public GameObject m_MurdererObj;
    public M4GunAnim m_GunAnim;

    /// <summary>
    /// Start positions, captured once in StartGame and restored by every GoGame, so each retry
    /// starts from the same place.
    /// </summary>
    Vector2 HVector2;
    Vector2 VVector2;

    /// <summary>
    /// The stage counter. At 0 the horizontal line moves, at 1 the vertical line moves, and
    /// reaching 2 fires. Update has no branch for higher values, and the shot fires only when the
    /// count equals 2.
    /// </summary>
    int touchCount;
    /// <summary>
    /// Reset every frame for each stage: 420 for the horizontal line and 550 for the vertical one,
    /// in anchored units per second.
    /// </summary>
    float ShootSpeed = 420;
    bool startgame = false;
    /// <summary>
    /// Turned on 0.3 after each GoGame, so touches right at a start or restart are ignored.
    /// </summary>
    bool canTouch = false;
    /// <summary>
    /// Direction flags that flip when a line passes its bound.
    /// </summary>
    bool isH_Up = false;
    bool isV_Up = false;

    public void StartGame()
    {
        GameFactory.StartChat("S6154", (cid) =>
         {
             m_MurdererObj.SetActive(true);
             GameFactory.StartChat("S61541", (c) =>
            {
                 // Captured only after both chats end, so the positions are the ones the layout
                 // has at that point.
                 HVector2 = m_ImageH_Tran.anchoredPosition;
                 VVector2 = m_ImageV_Tran.anchoredPosition;
                 GoGame();
             });
         });
    }

    void GoGame()
    {
        m_ImageH_Tran.anchoredPosition = HVector2;
        m_ImageV_Tran.anchoredPosition = VVector2;

        // Resetting to 0 makes Update move the horizontal line first again.
        touchCount = 0; 
        startgame = true;
        CoroutineManager.Instance.DelayStart(0.3f, () =>
        {
            canTouch = true;
        });
        m_Collider.Clear();
    }

    public void Btn_GameTouch()
    {
        if (startgame && canTouch)
        {
            touchCount++;
        }
        // Reached only on the second counted touch.
        if (startgame && canTouch && touchCount == 2)
        {
            SoundManager.Instance.PlayEffect(SoundName.gunShot);
            m_GunAnim.PlayAnim(() =>
            {
                if(m_Collider.IsShotOk())
                {
                    WindowManager.Instance.CloseAllWindow();
                    m_MurdererObj.SetActive(false);
                    GameFactory.StartChat("S6155", (S6155) =>
                    {
                        // LastMission is raised before the loading screen runs.
                        GameDataManager.LastMission++;
                        GameLoading.Instance.ShowLoading(() =>
                        {
                            UIRoot.Instance.SetUIRectMask2DEnabled(false);
                            UIRoot.Instance.m_GameRectMask2D.enabled = false;
                            ExtendClass.SetActive(UIRoot.Instance.m_AllMaskImage, false);
                            InitPanel.Instance.GoNext(null);
                            MissionManager.Instance.CloseMissionNow();
                        }, () =>
                        {

                        });
                    });
                }
                else
                {
                    // Clearing both flags freezes the lines and blocks touches until GoGame runs
                    // again.
                    canTouch = false;
                    startgame = false;
                    GameFactory.StartChat("S6175", (S6175) =>
                    {
                        Window_Common.CloseWindow();
                        m_videoGoPop.ShowGameFiled((isSucc)=>{
							Window_Common.OpenWindow();
							if(isSucc)
							{
								 WindowManager.Instance.CloseAllWindow();
								m_MurdererObj.SetActive(false);
								GameFactory.StartChat("S6155", (S6155) =>
								{
									GameDataManager.LastMission++;
									GameLoading.Instance.ShowLoading(() =>
									{
										UIRoot.Instance.SetUIRectMask2DEnabled(false);
										UIRoot.Instance.m_GameRectMask2D.enabled = false;
										ExtendClass.SetActive(UIRoot.Instance.m_AllMaskImage, false);
										InitPanel.Instance.GoNext(null);
										MissionManager.Instance.CloseMissionNow();
									}, () =>
									{

									});
								});
							}
							else
							{
								// A failed retry restores the start positions and starts both
								// stages again.
								GoGame();
							}
                        });
                    });
                }
            });
        }
    }

    void Update()
    {
        if (startgame)
        {
            if (touchCount == 0)
            {
                ShootSpeed = 420;
                // The line bounces between -330 and 330. At y = -331 the flag turns on. At 60
                // frames per second the next step adds about 420 × 0.0167 ≈ 7 units. x is forced
                // to 0.
                if (m_ImageH_Tran.anchoredPosition.y < -330)
                {
                    isH_Up = true;
                }
                if(m_ImageH_Tran.anchoredPosition.y > 330)
                {
                    isH_Up = false;
                }
                if(isH_Up)
                {
                    m_ImageH_Tran.anchoredPosition = new Vector2(0, ShootSpeed * Time.deltaTime + m_ImageH_Tran.anchoredPosition.y);
                }
                else
                {
                    m_ImageH_Tran.anchoredPosition = new Vector2(0, m_ImageH_Tran.anchoredPosition.y - ShootSpeed * Time.deltaTime);
                }
            }
            else if(touchCount == 1)
            {
                ShootSpeed = 550;
                // The same bounce on x between -590 and 590 at 550 per second. y is forced to 0.
                if (m_ImageV_Tran.anchoredPosition.x < -590)
                {
                    isV_Up = true;
                }
                if (m_ImageV_Tran.anchoredPosition.x > 590)
                {
                    isV_Up = false;
                }
                if (isV_Up)
                {
                    m_ImageV_Tran.anchoredPosition = new Vector2(ShootSpeed * Time.deltaTime + m_ImageV_Tran.anchoredPosition.x, 0);
                }
                else
                {
                    m_ImageV_Tran.anchoredPosition = new Vector2(m_ImageV_Tran.anchoredPosition.x - ShootSpeed * Time.deltaTime, 0);
                }
            }
        }
    }
}
