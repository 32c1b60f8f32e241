/*
 * Runs the detective-room menu panel, which is the hub between missions. Open resets the
 * game-start flag, picks the ring-bell state from GameDataManager.LastMission and refreshes
 * language sprites. GoProcess then styles the mission buttons and runs the per-mission process
 * method, which chains chats and may ring the phone. Btn_PhoneClick plays the mission's phone
 * chat, and ChatFinish reacts to its id by saving guide flags that later calls read back. While
 * IsRingBell is set, most buttons call ClickPhone instead of doing their own action, and
 * StartMission closes the panel and opens MainPanel.
 */
using DG.Tweening;
using Norvario.SDK;
using UnityEngine;
using UnityEngine.UI;

public class DetectiveRoomPanel : PanelBase
{
    /// <summary>
    /// Map view: shown by Btn_OpenMap and hidden by StartMission when a mission begins.
    /// </summary>
    public GameObject mapImage;
    public Image m_PhoneImage;
    public GameObject m_PhoneAnimObj;
    /// <summary>
    /// Indexed by mission number, so index i lines up with GameDataManager.LastMission == i; index
    /// 4 is also read directly and must exist.
    /// </summary>
    public Image[] m_MissionStartBtns;
    public GameObject m_RingBell;
    public GameObject m_OpnePhoenBtnObj;
    public GameObject m_NewspaperPanel;
    public Image m_Newspaper;
    public Text m_GiftTimeText;
    public Image m_GiftImage;
    public Image m_LightImage;
    public UIImageAnimation m_PhoneImageAnim;
    public Image m_MusicTextImage;
    public Image m_StartTextImg;
    public Image m_MoreTextImg;
    public Image m_GiftTextImg;
    public Image m_InfoTextImg;
    public GameObject m_M4FileObj;
    /// <summary>
    /// Starts false, so the first Btn_OnOffLight call turns the light on.
    /// </summary>
    bool IsLightOn;
    /// <summary>
    /// Marquee tween for the music title; Btn_NextBGM restarts it.
    /// </summary>
    private Tweener m_Tweener;
    /// <summary>
    /// Shake loop on the current mission button; only one exists at a time and it is replaced
    /// whenever a button is restyled.
    /// </summary>
    private Sequence seqDOTween;
    /// <summary>
    /// Shake loop on the gift icon, rebuilt each time the gift becomes available.
    /// </summary>
    private Sequence seqGift;
    /// <summary>
    /// While true, the gated buttons call ClickPhone instead of their own action; it is set by
    /// ShowRingBell and cleared by Btn_PhoneClick and the mission process branches whose guide flag
    /// is already saved.
    /// </summary>
    bool IsRingBell = false;

    private void Start()
    {
        // Moves the title to local x = -132 over 5 seconds at linear speed; SetLoops(-1) uses
        // DOTween's default Restart, so the title jumps back to its start and scrolls again
        // without end.
        m_Tweener = m_MusicTextImage.rectTransform.DOLocalMoveX(-132, 5).SetLoops(-1).SetEase(Ease.Linear);
    }

    private void OnDestroy()
    {
        // All three tweens loop without end, so they are killed here; otherwise they would keep
        // targeting transforms that have been destroyed.
        m_Tweener.Kill();
        seqGift.Kill();
        seqDOTween.Kill();
    }

    /// <summary>
    /// Swaps the four label sprites to the current language. CN gives the "_cn" names, JP gives
    /// "_jp", and any other value falls back to "_en". The More, Gift and Info labels stay hidden
    /// until the guide is finished; Open calls this with null.
    /// </summary>
    private void OnNotiy(object obj)
    {
        if (GameDataManager.Language == GameLanguageType.CN)
        {
            GameFactory.ChangeImageSprite(m_StartTextImg, "start_cn");
            GameFactory.ChangeImageSprite(m_MoreTextImg, "more_cn");
            GameFactory.ChangeImageSprite(m_GiftTextImg, "gift_cn");
            GameFactory.ChangeImageSprite(m_InfoTextImg, "info_cn");
        }
        else if (GameDataManager.Language == GameLanguageType.JP)
        {
            GameFactory.ChangeImageSprite(m_StartTextImg, "start_jp");
            GameFactory.ChangeImageSprite(m_MoreTextImg, "more_jp");
            GameFactory.ChangeImageSprite(m_GiftTextImg, "gift_jp");
            GameFactory.ChangeImageSprite(m_InfoTextImg, "info_jp");
        }
        else
        {
            GameFactory.ChangeImageSprite(m_StartTextImg, "start_en");
            GameFactory.ChangeImageSprite(m_MoreTextImg, "more_en");
            GameFactory.ChangeImageSprite(m_GiftTextImg, "gift_en");
            GameFactory.ChangeImageSprite(m_InfoTextImg, "info_en");
        }

        if(GameDataManager.IsGuideOk)
        {
            ExtendClass.SetActive(m_MoreTextImg, true);
            ExtendClass.SetActive(m_GiftTextImg, true);
            ExtendClass.SetActive(m_InfoTextImg, true);
        }
        else
        {
            ExtendClass.SetActive(m_MoreTextImg, false);
            ExtendClass.SetActive(m_GiftTextImg, false);
            ExtendClass.SetActive(m_InfoTextImg, false);
        }
    }

    /// <summary>
    /// Polls the daily sign-in state every frame. The activeInHierarchy checks make each branch act
    /// only when the display changes, not on every frame.
    /// </summary>
    private void Update()
    {
        if (GameDataManager.IsSignToday())
        {
            // Runs once when the gift becomes available: show the icon, rebuild the shake loop and
            // hide the countdown.
            if (!m_GiftImage.gameObject.activeInHierarchy)
            {
                ExtendClass.SetActive(m_GiftImage, true);
                seqGift.Kill();
                var seq = seqGift = DOTween.Sequence();
                // Inserting the shake at 1.5 s makes each cycle 2 s long: 1.5 s still, then a 0.5
                // s shake of up to 5 by 3 with vibrato 50, repeated without end.
                seq.Insert(1.5f, m_GiftImage.rectTransform.DOShakeAnchorPos(0.5f, new Vector2(5, 3), 50).SetEase(Ease.Linear));
                // Infinity Loops
                seq.SetLoops(-1, LoopType.Restart);
                ExtendClass.SetActive(m_GiftTimeText, false);
            }
        }
        else
        {
            long remainTime = GameDataManager.RemainSignTime();
            // Cast to int before formatting; the text is assigned only when the formatted string
            // changes, which avoids rebuilding the Text every frame.
            string remainTimeString = Tools.FormatTime((int)remainTime);

            if (m_GiftTimeText.text != remainTimeString)
            {
                m_GiftTimeText.text = remainTimeString;
                // The first countdown update also swaps the gift icon for the timer text.
                if (!m_GiftTimeText.gameObject.activeInHierarchy)
                {
                    ExtendClass.SetActive(m_GiftImage, false);
                    ExtendClass.SetActive(m_GiftTimeText, true);
                }
            }
        }
    }

    /// <summary>
    /// Entry point when the panel opens. It clears GameManager.IsGameStart, which StartMission sets
    /// back to true. The M4 file object is hidden and the start label shown by default, and only
    /// LastMission 3 reverses both.
    /// </summary>
    public override void Open()
    {
        base.Open();
        GameManager.Instance.IsGameStart = false;
        SoundManager.Instance.PlayDetectiveBGM();
        m_M4FileObj.SetActive(false);
        ExtendClass.SetActive(m_StartTextImg, true);

        // Mission 0 rings only before the guide is done, and mission 2 only before "M3Start" is
        // saved. The other missions leave m_RingBell as it was.
        if(GameDataManager.LastMission == 0)
        {
            if (GameDataManager.IsGuideOk) m_RingBell.SetActive(false);
            else ShowRingBell();
        }
        else if (GameDataManager.LastMission == 1)
        {
        }
        else if (GameDataManager.LastMission == 2)
        {
            if (!GameDataManager.GetGuideData("M3Start")) ShowRingBell();
            else m_RingBell.SetActive(false);
        }
        else if (GameDataManager.LastMission == 3)
        {
            m_M4FileObj.SetActive(true);
            ExtendClass.SetActive(m_StartTextImg, false);
        }
        else if (GameDataManager.LastMission == 4)
        {
            
        }
        else if (GameDataManager.LastMission == 5)
        {
            
        }
        else if (GameDataManager.LastMission == 6)
        {
            
        }
        // Language and guide visibility are applied last, after the mission branches, so the label
        // sprites always match the current setting.
        OnNotiy(null);
    }

    /// <summary>
    /// Restyles the mission buttons first, then hides the phone button; the mission process method
    /// may show it again. Missions 2 and 3 share the NewpaperM3 sprite. Mission 4 switches to
    /// NewpaperM5 only after "M5Start2" is saved, and missions 5 and 6 leave the sprite unchanged.
    /// </summary>
    public void GoProcess()
    {
        ShowMissionStartBtn();
        m_OpnePhoenBtnObj.SetActive(false);
        if (GameDataManager.LastMission == 0)
        {
            GameFactory.ChangeImageSprite(m_Newspaper, "NewpaperM1");
            Mission1Process();
        }
        else if (GameDataManager.LastMission == 1)
        {
            GameFactory.ChangeImageSprite(m_Newspaper, "NewpaperM2");
            Mission2Process();
        }
        else if (GameDataManager.LastMission == 2)
        {
            GameFactory.ChangeImageSprite(m_Newspaper, "NewpaperM3");
            Mission3Process();
        }
        else if (GameDataManager.LastMission == 3)
        {
            GameFactory.ChangeImageSprite(m_Newspaper, "NewpaperM3");
            Mission4Process();
        }
        else if (GameDataManager.LastMission == 4)
        {
            Mission5Process();
            if(GameDataManager.GetGuideData("M5Start2"))
            {
                GameFactory.ChangeImageSprite(m_Newspaper, "NewpaperM5");
            }
        }
        else if (GameDataManager.LastMission == 5)
        {
            Mission6Process();
        }
        else if (GameDataManager.LastMission == 6)
        {
            Mission7Process();
        }
        else
        {
            
        }
    }

    /// <summary>
    /// Sorts each button into one of three states. For example, with LastMission = 2 and five
    /// buttons, buttons 0 and 1 are done (not clickable, max text size 30, colour alpha 80), button
    /// 2 is current (clickable, size 40, alpha 255, shaking), and buttons 3 and 4 are hidden.
    /// </summary>
    private void ShowMissionStartBtn()
    {
        for (int i = 0; i < m_MissionStartBtns.Length; i++)
        {
            if (GameDataManager.LastMission == i)
            {
                m_MissionStartBtns[i].raycastTarget = true;
                var textObj = m_MissionStartBtns[i].transform.Find("Text").gameObject;
                var btnText = textObj.GetComponent<Text>();
                btnText.resizeTextMaxSize = 40;
                btnText.color = Tools.GetColor(35, 51, 51, 255);

                // The previous shake is paused and completed, then dropped, so at most one button
                // keeps looping.
                if (seqDOTween != null)
                {
                    seqDOTween.Pause();
                    seqDOTween.Complete();
                    seqDOTween = null;
                }
                seqDOTween = DOTween.Sequence();
                // Inserted at 2 s, so the current button sits still for 2 s and then shakes for
                // 0.5 s in each 2.5 s cycle.
                seqDOTween.Insert(2, m_MissionStartBtns[i].rectTransform.DOShakeAnchorPos(0.5f, new Vector2(5, 3), 50).SetEase(Ease.Linear));
                // Infinity Loops
                seqDOTween.SetLoops(-1, LoopType.Restart);
                ExtendClass.SetActive(m_MissionStartBtns[i], true);
            }
            else if (i > GameDataManager.LastMission)
            {
                ExtendClass.SetActive(m_MissionStartBtns[i], false);
            }
            else
            {
                m_MissionStartBtns[i].raycastTarget = false;
                var textObj = m_MissionStartBtns[i].transform.Find("Text").gameObject;
                var btnText = textObj.GetComponent<Text>();
                btnText.resizeTextMaxSize = 30;
                btnText.color = Tools.GetColor(35, 51, 51, 80);
                ExtendClass.SetActive(m_MissionStartBtns[i], true);
            }

            // Checked on every pass of the loop, so button 4 stays hidden until "M5Start" is
            // saved, even when it is the current mission.
            if (!GameDataManager.GetGuideData("M5Start"))
            {
                ExtendClass.SetActive(m_MissionStartBtns[4], false);
            }

            // Debug mode shows every button and makes it clickable after the checks above. It
            // leaves the text size and colour set for done or current buttons as they are.
            if (GameDataManager.IsDebugTest)
            {
                ExtendClass.SetActive(m_MissionStartBtns[i], true);
                m_MissionStartBtns[i].raycastTarget = true;
            }
        }
    }

    /// <summary>
    /// Starts the ringing state. Only Btn_PhoneClick or a process branch that finds its guide flag
    /// saved will clear IsRingBell again.
    /// </summary>
    public void ShowRingBell()
    {
        IsRingBell = true;
        m_RingBell.SetActive(true);
        SoundManager.Instance.PlayEffect(SoundName.telephone_e);
        m_PhoneImageAnim.Play();
    }

    /// <summary>
    /// Mission 1 intro: if the guide is done, the phone is silenced. Otherwise, after 0.5 s the
    /// phone button is shown, chat S6000 plays, and then a guide click is set on "OpenPhoneBtn" at
    /// (424, -93) with 60.
    /// </summary>
    public void Mission1Process()
    {
        GameDataManager.Instance.IsRole2Main = false;
        if (GameDataManager.IsGuideOk)
        {
            m_RingBell.SetActive(false);
            m_OpnePhoenBtnObj.SetActive(false);
            IsRingBell = false;
        }
        else
        {
            CoroutineManager.Instance.DelayStart(0.5f, () =>
            {
                m_OpnePhoenBtnObj.SetActive(true);
                GameFactory.StartChat("S6000", chid =>
               {
                   Guide.Instance.InitClick(new Vector2(424f, -93f), 60, "OpenPhoneBtn");
               });
            });
        }
    }

    /// <summary>
    /// Until "M2Start" is saved, chat S6050 plays with the phone button hidden, then the button
    /// appears and the phone rings. ChatFinish saves "M2Start" after chat S60502.
    /// </summary>
    public void Mission2Process()
    {
        GameDataManager.Instance.IsRole2Main = false;
        if (GameDataManager.GetGuideData("M2Start"))
        {
            m_RingBell.SetActive(false);
            m_OpnePhoenBtnObj.SetActive(false);
            IsRingBell = false;
        }
        else
        {
            m_OpnePhoenBtnObj.SetActive(false);
            GameFactory.StartChat("S6050", (cid) =>
           {
               m_OpnePhoenBtnObj.SetActive(true);
               ShowRingBell();
           });
        }
    }

    /// <summary>
    /// This mission sets IsRole2Main to true. The phone button is shown both before and after chat
    /// S6099, but the phone does not ring here; Open rings it while "M3Start" is unsaved.
    /// </summary>
    public void Mission3Process()
    {
        GameDataManager.Instance.IsRole2Main = true;
        if (GameDataManager.GetGuideData("M3Start"))
        {
            m_RingBell.SetActive(false);
            m_OpnePhoenBtnObj.SetActive(false);
            IsRingBell = false;
        }
        else
        {
            m_OpnePhoenBtnObj.SetActive(true);
            GameFactory.StartChat("S6099", (cid) =>
           {
               m_OpnePhoenBtnObj.SetActive(true);
           });
        }
    }

    /// <summary>
    /// The case file is always shown for mission 4. Once "M4Start" is saved, the weak guide points
    /// at it only if S6144 has been watched and S6145 can start. Before that flag exists, the guide
    /// waits on S6135.
    /// </summary>
    public void Mission4Process()
    {
        GameDataManager.Instance.IsRole2Main = false;
        m_M4FileObj.SetActive(true);
        if (GameDataManager.GetGuideData("M4Start"))
        {
            if (GameDataManager.GetWatchChatData("S6144"))
            {
                GameFactory.CanStartChat("S6145", (S6145) =>
                {
                    UIRoot.Instance.ShowWeakGuide(m_M4FileObj.GetComponent<Transform>());
                });
            }
        }
        else
        {
            GameFactory.CanStartChat("S6135", (S6135) =>
            {
                UIRoot.Instance.ShowWeakGuide(m_M4FileObj.GetComponent<Transform>());
            });
        }
    }

    /// <summary>
    /// Before "M5Start" there are three steps by watched chats. If S6157 is unwatched, it runs
    /// S6157, S6130, S6134 and S6131 in order. If S6157 is watched but S6132 is not, it runs from
    /// S6130 on. Otherwise it points the weak guide at the case file. S6132 itself plays from
    /// Btn_PhoneClick.
    /// </summary>
    public void Mission5Process()
    {
        GameDataManager.Instance.IsRole2Main = false;

        if (!GameDataManager.GetGuideData("M5Start"))
        {
            if (!GameDataManager.GetWatchChatData("S6157"))
            {
                GameFactory.StartChat("S6157", (S6157) =>
                {
                    GameFactory.StartChat("S6130", (S6130) =>
                    {
                        //出现电话
                        m_PhoneAnimObj.SetActive(true);
                        GameFactory.StartChat("S6134", (S6134) =>
                        {
                            //铃声开启
                            m_PhoneAnimObj.SetActive(false);
                            ShowRingBell();
                            GameFactory.StartChat("S6131", (S6131) =>
                            {
                                m_OpnePhoenBtnObj.SetActive(true);
                            }, true);
                        }, true);
                    }, true);
                }, true);
            }
            else if (!GameDataManager.GetWatchChatData("S6132"))
            {
                GameFactory.StartChat("S6130", (S6130) =>
                {
                    //出现电话
                    m_PhoneAnimObj.SetActive(true);
                    GameFactory.StartChat("S6134", (S6134) =>
                    {
                        //铃声开启
                        m_PhoneAnimObj.SetActive(false);
                        ShowRingBell();
                        GameFactory.StartChat("S6131", (S6131) =>
                        {
                            m_OpnePhoenBtnObj.SetActive(true);
                        }, true);
                    }, true);
                }, true);
            }
            else
            {
                UIRoot.Instance.ShowWeakGuide(m_M4FileObj.GetComponent<Transform>());
            }
        }
        else if (!GameDataManager.GetGuideData("M5Start2"))
        {
            // Between "M5Start" and "M5Start2" the phone rings and its button is shown; ChatFinish
            // saves "M5Start2" after S6163.
            ShowRingBell();
            m_OpnePhoenBtnObj.SetActive(true);
            GameFactory.CanStartChat("S6161", (S6157) =>
            {

            });
        }
    }

    /// <summary>
    /// Runs only while S6177 is unwatched. After S6177 the phone animation is hidden and the
    /// telephone sound plays, then S6178 starts 1 s later. It does not set IsRingBell.
    /// </summary>
    public void Mission6Process()
    {
        if (!GameDataManager.GetWatchChatData("S6177"))
        {
            GameDataManager.Instance.IsRole2Main = false;
            GameFactory.StartChat("S6177", (S6177) =>
            {
                m_PhoneAnimObj.SetActive(false);

                SoundManager.Instance.PlayEffect(SoundName.telephone_e);
                CoroutineManager.Instance.DelayStart(1.0f, () =>
                {
                    GameFactory.StartChat("S6178", (S6131) =>
                    {

                    }, true);
                });
            }, true);
        }
    }

    /// <summary>
    /// Same pattern as Mission2Process, keyed on "M7Start" and chat S8001. ChatFinish saves
    /// "M7Start" after S8002.
    /// </summary>
    public void Mission7Process()
    {
        if (GameDataManager.GetGuideData("M7Start"))
        {
            m_RingBell.SetActive(false);
            m_OpnePhoenBtnObj.SetActive(false);
            IsRingBell = false;
        }
        else
        {
            m_OpnePhoenBtnObj.SetActive(false);
            GameFactory.StartChat("S8001", (cid) =>
            {
                m_OpnePhoenBtnObj.SetActive(true);
                ShowRingBell();
            });
        }
    }

    /// <summary>
    /// Fades to black over 0.5 s. Inside the callback it turns the masks off and opens the end
    /// window, then fades back over 0.5 s so the swap happens while the screen is dark.
    /// </summary>
    public void MissionExProcess()
    {
        UIRoot.Instance.ShowBlackEx(0.5f, () =>
        {
            UIRoot.Instance.SetUIRectMask2DEnabled(false);
            ExtendClass.SetActive(UIRoot.Instance.m_AllMaskImage, false);
            Window_End.OpenWindow();
            UIRoot.Instance.HideBlackEx(0.5f);
        });
    }

    /// <summary>
    /// Clears IsRingBell first in every case, so the gated buttons work again. Missions 0, 1, 2, 4
    /// and 6 play a phone chat whose completion goes to ChatFinish. Mission 3, mission 5 and any
    /// other value only hide the phone parts.
    /// </summary>
    public void Btn_PhoneClick()
    {
        SoundManager.PlayClick();
        IsRingBell = false;
        if (GameDataManager.LastMission == 0)
        {
            m_PhoneAnimObj.SetActive(true);
            ExtendClass.SetActive(m_PhoneImage, false);
            GameFactory.StartChat("S6001", ChatFinish);
            m_RingBell.SetActive(false);
        }
        else if (GameDataManager.LastMission == 1)
        {
            m_PhoneAnimObj.SetActive(true);
            ExtendClass.SetActive(m_PhoneImage, false);
            m_OpnePhoenBtnObj.SetActive(false);
            GameFactory.StartChat("S60501", ChatFinish);
            m_RingBell.SetActive(false);
        }
        else if (GameDataManager.LastMission == 2)
        {
            m_PhoneAnimObj.SetActive(true);
            ExtendClass.SetActive(m_PhoneImage, false);
            m_OpnePhoenBtnObj.SetActive(false);
            GameFactory.StartChat("S6100", ChatFinish);
            m_RingBell.SetActive(false);
        }
        else if (GameDataManager.LastMission == 4)
        {
            m_PhoneAnimObj.SetActive(true);
            ExtendClass.SetActive(m_PhoneImage, false);
            m_OpnePhoenBtnObj.SetActive(false);
            m_RingBell.SetActive(false);
            if (!GameDataManager.GetGuideData("M5Start"))
            {
                GameFactory.StartChat("S6132", ChatFinish, true);
            }
            else
            {
                // After "M5Start", S6162 plays first and its callback chains S6163; ChatFinish
                // then handles S6163.
                GameFactory.StartChat("S6162", (S6126) =>
                {
                    GameFactory.StartChat("S6163", ChatFinish);
                });
            }
        }
        else if (GameDataManager.LastMission == 6)
        {
            m_PhoneAnimObj.SetActive(true);
            ExtendClass.SetActive(m_PhoneImage, false);
            m_OpnePhoenBtnObj.SetActive(false);
            m_RingBell.SetActive(false);
            GameFactory.StartChat("S8002", ChatFinish);
        }
        else
        {
            m_PhoneAnimObj.SetActive(false);
            ExtendClass.SetActive(m_PhoneImage, false);
            m_OpnePhoenBtnObj.SetActive(false);
            m_RingBell.SetActive(false);
        }
    }

    /// <summary>
    /// Branches on the id it receives; each branch matches a chat started from Btn_PhoneClick. Most
    /// branches restore the still phone image and stop the phone animation. Some also save the
    /// guide flag that the matching Mission*Process reads to skip its intro later.
    /// </summary>
    void ChatFinish(string paragraphId)
    {
        if (paragraphId.Equals("S6001"))
        {
            m_PhoneAnimObj.SetActive(false);
            ExtendClass.SetActive(m_PhoneImage, true);
            m_OpnePhoenBtnObj.SetActive(true);
            m_PhoneImageAnim.Stop();
            var child = transform.Find("OpenMapBtn");
            // The mission 1 tutorial continues through two guided clicks: first the map button,
            // then chat S6002, then the first map selection button.
            UIRoot.Instance.m_Guide.InitClick(transform.Find("Btn_打开地图"), "guide1", () =>
            {
                Window_Chat wchat = WindowManager.Instance.OpenWindow<Window_Chat>(WindowName.Window_Chat).StartChat("S6002", (strid) =>
                {
                    UIRoot.Instance.m_Guide.InitClick(transform.Find("MapImage/MapSelButton1"), "guide2", null);
                }, true);
            });
        }
        else if (paragraphId.Equals("S60501"))
        {
            m_PhoneImageAnim.Stop();
            m_PhoneAnimObj.SetActive(false);
            ExtendClass.SetActive(m_PhoneImage, true);
            m_OpnePhoenBtnObj.SetActive(false);
            GameFactory.StartChat("S60502", (cid) =>
            {
                GameDataManager.SaveGuideData("M2Start");
            });
        }
        else if (paragraphId.Equals("S6100"))
        {
            m_PhoneAnimObj.SetActive(false);
            ExtendClass.SetActive(m_PhoneImage, true);
            m_OpnePhoenBtnObj.SetActive(false);
            m_PhoneImageAnim.Stop();

                // Opens the newspaper and saves "M3Start" only after chat S6120 ends. If play
                // stops before then, Open and Mission3Process treat the intro as not done.
                m_NewspaperPanel.SetActive(true);
                GameFactory.StartChat("S6120", (S6120) =>
                {
                    GameDataManager.SaveGuideData("M3Start");
                });
        }
        else if (paragraphId.Equals("S6132"))
        {
            m_PhoneAnimObj.SetActive(false);
            ExtendClass.SetActive(m_PhoneImage, true);
            m_OpnePhoenBtnObj.SetActive(false);
            m_PhoneImageAnim.Stop();
            UIRoot.Instance.ShowWeakGuide(m_M4FileObj.GetComponent<Transform>());
        }
        else if (paragraphId.Equals("S6163"))
        {
            m_PhoneAnimObj.SetActive(false);
            ExtendClass.SetActive(m_PhoneImage, true);
            m_OpnePhoenBtnObj.SetActive(false);
            m_PhoneImageAnim.Stop();
            GameDataManager.SaveGuideData("M5Start2");
            UIRoot.Instance.ShowWeakGuide(m_M4FileObj.GetComponent<Transform>());
        }else if (paragraphId.Equals("S8002"))
        {
            m_PhoneAnimObj.SetActive(false);
            ExtendClass.SetActive(m_PhoneImage, true);
            m_OpnePhoenBtnObj.SetActive(false);
            m_PhoneImageAnim.Stop();
            GameDataManager.SaveGuideData("M7Start");
            UIRoot.Instance.ShowWeakGuide(m_M4FileObj.GetComponent<Transform>());
        }
    }


    /// <summary>
    /// Hides any weak guide, then defers to ClickPhone while ringing. Mission 3 plays S6156 once,
    /// then starts the mission directly, with the M4 unlock tip between if S6144 is watched and
    /// Mission4 is locked. Values above 6 go to the ending instead of the map.
    /// </summary>
    public void Btn_OpenMap()
    {
        UIRoot.Instance.HideWeakGuide();
        SoundManager.PlayClick();
        if (IsRingBell)
        {
            ClickPhone(); return;
        }
        if (GameDataManager.LastMission == 3)
        {
            if (!GameDataManager.GetWatchChatData("S6156"))
            {
                GameFactory.StartChat("S6156", (S6156) =>
                {
                    Btn_ClickTest(3);
                }, true);
            }
            else
            {
                if (GameDataManager.GetWatchChatData("S6144") && !GameDataManager.IsMissionUnLock(MissionName.Mission4))
                {
                    var window = Window_M4UnlockTip.OpenWindow();
                    window.OnOpenAction = () =>
                    {
                        Btn_ClickTest(3);
                    };
                }
                else
                {
                    Btn_ClickTest(3);
                }
            }
        }
        else if (GameDataManager.LastMission == 4)
        {
            
            // Before "M5Start", this gives button index 2 the current-button style and shake, then
            // shows the map. Btn_ClickTest turns any click made while LastMission is 4 into
            // mission 4.
            if (!GameDataManager.GetGuideData("M5Start"))
            {
                int i = 2;
                m_MissionStartBtns[i].raycastTarget = true;
                var textObj = m_MissionStartBtns[i].transform.Find("Text").gameObject;
                var btnText = textObj.GetComponent<Text>();
                btnText.resizeTextMaxSize = 40;
                btnText.color = Tools.GetColor(35, 51, 51, 255);

                if (seqDOTween != null)
                {
                    seqDOTween.Pause();
                    seqDOTween.Complete();
                    seqDOTween = null;
                }
                seqDOTween = DOTween.Sequence();
                seqDOTween.Insert(2, m_MissionStartBtns[i].rectTransform.DOShakeAnchorPos(0.5f, new Vector2(5, 3), 50).SetEase(Ease.Linear));
                // Infinity Loops
                seqDOTween.SetLoops(-1, LoopType.Restart);
                ExtendClass.SetActive(m_MissionStartBtns[i], true);
                mapImage.SetActive(true);
            }
            else
            {
                mapImage.SetActive(true);
            }
        }
        else if (GameDataManager.LastMission == 5)
        {
            mapImage.SetActive(true);
        }
        else if (GameDataManager.LastMission == 6)
        {
            mapImage.SetActive(true);
        }
        else if (GameDataManager.LastMission > 6)
        {
            MissionExProcess();
        }
        else
        {
            mapImage.SetActive(true);
        }
    }

    /// <summary>
    /// Picks and starts a mission. While LastMission is 4 any index becomes 4, and only index 2
    /// sets IsRole2Main. For missions 4 to 6, a locked mission opens its unlock tip and returns.
    /// The tip's OnOpenAction starts the mission and destroys the tip, so StartMission is not
    /// called twice.
    /// </summary>
    public void Btn_ClickTest(int index)
    {
        SoundManager.PlayClick();
        UIRoot.Instance.HideWeakGuide();
        if (GameDataManager.LastMission == 4) index = 4;
        if (index == 2) GameDataManager.Instance.IsRole2Main = true;
        else GameDataManager.Instance.IsRole2Main = false;

        if (index == 4)
        {
            if (!GameDataManager.IsMissionUnLock(MissionName.Mission5))
            {
                var wind = Window_M5UnlockTip.OpenWindow();
                wind.OnOpenAction = () =>
                {
                    StartMission(4);
                    WindowManager.Instance.DestroyWindow(WindowName.Window_M5UnlockTip);
                };
                return;
            }
        }
        else if (index == 5)
        {
            if (!GameDataManager.IsMissionUnLock(MissionName.Mission6))
            {
                var wind = Window_M6UnlockTip.OpenWindow();
                wind.OnOpenAction = () =>
                {
                    StartMission(5);
                    WindowManager.Instance.DestroyWindow(WindowName.Window_M6UnlockTip);
                };
                return;
            }
        }
        else if (index == 6)
        {
            if (!GameDataManager.IsMissionUnLock(MissionName.Mission7))
            {
                var wind = Window_M7UnlockTip.OpenWindow();
                wind.OnOpenAction = () =>
                {
                    StartMission(6);
                    WindowManager.Instance.DestroyWindow(WindowName.Window_M7UnlockTip);
                };
                return;
            }
        }

        StartMission(index);
    }


    /// <summary>
    /// GameManager.StartMission runs the rest once the mission is ready. All four tip windows are
    /// destroyed, which covers whichever one opened. The masks are turned back on, with the full
    /// mask image following m_IsShowAllImage. Then the panel closes, the common window opens,
    /// IsGameStart becomes true and MainPanel opens.
    /// </summary>
    void StartMission(int index)
    {
        GameManager.Instance.StartMission(index, () =>
        {
            WindowManager.Instance.DestroyWindow(WindowName.Window_M4UnlockTip);
            WindowManager.Instance.DestroyWindow(WindowName.Window_M5UnlockTip);
            WindowManager.Instance.DestroyWindow(WindowName.Window_M6UnlockTip);
            WindowManager.Instance.DestroyWindow(WindowName.Window_M7UnlockTip);
            UIRoot.Instance.SetUIRectMask2DEnabled(true);
            UIRoot.Instance.m_GameRectMask2D.enabled = true;
            if (UIRoot.Instance.m_IsShowAllImage)
            {
                ExtendClass.SetActive(UIRoot.Instance.m_AllMaskImage, true);
            }
            else
            {
                ExtendClass.SetActive(UIRoot.Instance.m_AllMaskImage, false);
            }
            mapImage.SetActive(false);
            Close();
            WindowManager.Instance.OpenWindow<Window_Common>(WindowName.Window_Common);
            GameManager.Instance.IsGameStart = true;
            MissionManager.Instance.OpenPanelByName("MainPanel");
        });
    }

    public void Btn_CloseNewsPaper()
    {
        SoundManager.PlayClick();
        m_NewspaperPanel.SetActive(false);
    }

    /// <summary>
    /// Picks the newspaper sprite and then shows the panel. The IsNowMission check runs before the
    /// LastMission 5 and 6 tests. In that branch the sprite is changed only after "M5Start2", so
    /// before then the sprite last set is shown; any value not matched falls to NewpaperM7.
    /// </summary>
    public void Btn_OpenNewsParer()
    {
        SoundManager.PlayClick();
        if (IsRingBell)
        {
            ClickPhone(); return;
        }
        if (GameDataManager.LastMission == 0)
        {
            GameFactory.ChangeImageSprite(m_Newspaper, "NewpaperM1");
        }
        else if (GameDataManager.LastMission == 1)
        {
            GameFactory.ChangeImageSprite(m_Newspaper, "NewpaperM2");
        }
        else if (GameDataManager.LastMission == 2 || GameDataManager.LastMission == 3)
        {
            GameFactory.ChangeImageSprite(m_Newspaper, "NewpaperM3");
        }
        else if (GameDataManager.IsNowMission(MissionName.Mission5))
        {
            if (GameDataManager.GetGuideData("M5Start2"))
            {
                GameFactory.ChangeImageSprite(m_Newspaper, "NewpaperM5");
            }
        }
        else if (GameDataManager.LastMission == 5)
        {
            GameFactory.ChangeImageSprite(m_Newspaper, "NewpaperM6");
        }
        else if (GameDataManager.LastMission == 6)
        {
            GameFactory.ChangeImageSprite(m_Newspaper, "NewpaperM7");
        }
        else
        {
            GameFactory.ChangeImageSprite(m_Newspaper, "NewpaperM7");
        }
        m_NewspaperPanel.SetActive(true);
    }

    /// <summary>
    /// Toggles the light overlay. It is not gated by IsRingBell, so it works while the phone rings.
    /// </summary>
    public void Btn_OnOffLight()
    {
        SoundManager.PlayClick();
        if (IsLightOn)
        {
            ExtendClass.SetActive(m_LightImage, false);
            IsLightOn = false;
        }
        else
        {
            ExtendClass.SetActive(m_LightImage, true);
            IsLightOn = true;
        }
    }

    public void Btn_MoreGame()
    {
        SoundManager.PlayClick();
        if (IsRingBell)
        {
            ClickPhone(); return;
        }
        Window_MoreGame.OpenWindow();
    }

    public void Btn_NextBGM()
    {
        SoundManager.PlayClick();
        if (IsRingBell)
        {
            ClickPhone(); return;
        }
        SoundManager.Instance.PlayNextDetectiveBGM();
        // Restarting the marquee sends the title back to its start position when the track
        // changes.
        m_Tweener.Restart();
    }

    public void Btn_AboutUs()
    {
        SoundManager.PlayClick();
    }

    public void Btn_GetGift()
    {
        SoundManager.PlayClick();
        if (IsRingBell)
        {
            ClickPhone(); return;
        }
        Window_Gift.OpenWindow();
    }

    public void Btn_Like()
    {
        SoundManager.PlayClick();
        if (IsRingBell)
        {
            ClickPhone(); return;
        }
        Window_Link.OpenWindow();
    }

    public void Btn_CloseMap()
    {
        SoundManager.PlayClick();
    }

    /// <summary>
    /// Reply for any gated button pressed while the phone rings: chat S5004 plays with no callback,
    /// and IsRingBell stays set.
    /// </summary>
    void ClickPhone()
    {
        GameFactory.StartChat("S5004", null, true);
    }
}
