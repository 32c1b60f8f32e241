/*
 * Runs the case-closing sequence as a chain of callbacks over an ordered list of flows.
 * StartCloseCase resets the flow index and calls StartFlow. StartFlow plays the current flow's
 * chat, then asks the player to pick either a piece of evidence or a role. A correct pick plays
 * the success chat and advances m_FlowIndex; a wrong pick plays the error chat, then offers
 * VideoGoPop to retry or quit. Chat lines are typed out one at a time and advanced by
 * Btn_ContentClick, and ChatClose fires the stored chat-end callback that moves the flow on. When
 * the flows run out, the window reports through m_FinishedCallBack and destroys itself.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using DigitalRuby.SoundManagerNamespace;

public class Window_CloseCase : WindowBase
{
	public Image m_MaskImage;
	public Text[] m_ChNameTexts;
	public ChatRole m_LeftChatRole;
	public ChatRole m_RightChatRole;
	public Text m_ContentText;
	public RectTransform m_CursorTrans;
	public RectTransform[] m_ChNameBgTrans;
	public WindowCloseCaseItem[] m_WCCItems;
	public GameObject m_ChatObj;
	public GameObject m_ChooseGuessObj;
	public Image[] m_AskRoleImage;
	public GuessInfoPop m_GuessInfoPop;
	public GameObject m_GuessList;
	public GuessShowAnim m_GuessAnim;
	public SelGuessSucAnim m_SucAnim;
	public CloseCaseSucAnim m_CloseCaseSucAnim;
	public SelGuessItem m_MoveGuessItem;
	public Text m_LastText;
	public GameObject m_TextBg;
	public UIImageAnimation m_BinkImage;
	public Image m_FloatingImage;
	public ChooseRole m_chooseRole;
	public GameObject m_ExitBtn;
	public VideoGoPop m_VideoGoPop;
	public GameObject m_TestBtn;

	private Sprite m_DefaultMaskSprite;
	private string m_ParagraphId;
	/// <summary>
	/// Line ids of the current chat paragraph; m_NowIndex is the next line to show, from 0 up to
	/// Length.
	/// </summary>
	private string[] m_TextsId;
	/// <summary>
	/// True while the DOText typing tween runs, so a click finishes the line instead of advancing.
	/// </summary>
	private bool m_IsTypeWord = false;
	/// <summary>
	/// Set by DelayStart after the first line is shown and cleared by ChatClose; Btn_ContentClick
	/// ignores clicks while it is false.
	/// </summary>
	private bool m_IsBegin = false;
	private bool m_IsSave = false;
	private int m_NowIndex = 0;
	/// <summary>
	/// Index into the filtered flow list that StartFlow rebuilds on each call. It is also turned
	/// into the last argument of ShowVideoPop, which is true while the index is 2 or less.
	/// </summary>
	private int m_FlowIndex = 0;
	private Action<bool> m_FinishedCallBack;
	/// <summary>
	/// Stored by StartChat and invoked by ChatClose; this is the hook that moves each flow to its
	/// next step.
	/// </summary>
	private Action m_ChatEndCallBack;

	private CloseCaseFlows m_NowFlow;

	/// <summary>
	/// Seconds per character, so a 20-character line types over 1 second.
	/// </summary>
	private float m_PerWordSpeed = 0.05f;
	private int m_sideIndex;
	/// <summary>
	/// Cleared when a flow's chat ends and set again before the next chat, so clicks on the
	/// dialogue mask are ignored while the player is choosing.
	/// </summary>
	private bool m_IsMaskTouch = true;

	void Start()
	{
		m_TestBtn.SetActive(false);
		if(GameDataManager.IsDebugTest)
		{
			m_TestBtn.SetActive(true);
		}
	}

	public override void Init(WindowName name)
	{
		base.Init(name);
		// The tween is built once, paused and not auto-killed, so DelayStart and ChatClose can
		// resume and pause the same cursor bob for every chat.
		m_CursorTrans.DOAnchorPosY(-50,0.5f).SetEase(Ease.Linear).SetLoops(-1, LoopType.Yoyo).SetAutoKill(false).Pause();
		m_MaskImage.rectTransform.sizeDelta = UIRoot.Instance.m_FullScreenSize;
	}

	public Window_CloseCase StartCloseCase(Action<bool> FinishedCallBack = null)
	{
		m_FinishedCallBack = FinishedCallBack;
		// Clears per-run state so a repeated call starts again from the first flow with no
		// leftover chat callback.
		m_TextsId = null;
		m_FlowIndex = 0;
		m_NowFlow = null;
		m_ChatEndCallBack = null;

		if (GameDataManager.IsCloseCaseOK_1)
		{
			m_ExitBtn.SetActive(true);
		}
		else
		{
			m_ExitBtn.SetActive(false);
		}
		ResetItem();
		StartFlow();

		return this;
	}

	private void ResetItem()
	{
		// Fills the item slots in order from GetMissionVerifyMapData. With 3 guesses and 5 slots,
		// slots 0–2 get ids and click handlers and slots 3–4 are cleared; guesses beyond the slot
		// count are not shown.
		List<GuessReasonMapItem> l_LeftGuess = GameDataManager.Instance.GetMissionVerifyMapData();
		for (int i = 0; i < m_WCCItems.Length; i++)
		{
			if (i < l_LeftGuess.Count)
			{
				m_WCCItems[i].SetGuessID(l_LeftGuess[i].GusesID);
				m_WCCItems[i].OnItemClick = ItemClick;
			}
			else
			{
				m_WCCItems[i].Clear();
			}
		}
	}

	private void ItemClick(string gueesID)
	{
		// Dialogue clicks are re-enabled while the guess info pop is open; OnVerify runs when the
		// player confirms there.
		m_IsMaskTouch = true;
		m_GuessInfoPop.ShowPop(gueesID, OnVerify);
		m_ChooseGuessObj.SetActive(true);
	}

	private void OnVerify(string gueesID)
	{
		bool IsSelectOk = true;
		if(m_NowFlow.GuessID != gueesID)
		{
			IsSelectOk = false;
		}
		// Before the first part of the case is closed, a wrong pick plays chat SA1005 with the
		// asking role hidden. The role reappears when that chat ends, and the player stays on the
		// same selection.
		if(!GameDataManager.IsCloseCaseOK_1 && !IsSelectOk)
		{//不让玩家选错
			m_AskRoleImage[0].SetActive(false);
			GameFactory.StartChat("SA1005",(c)=>
			{
				m_AskRoleImage[0].SetActive(true);
			},false);
			return;
		}
		m_GuessList.SetActive(false);
		m_TextBg.SetActive(false);
		m_LastText.text = string.Empty;
		// The asking role slides to the centre first, and the result animation starts only when
		// that slide completes.
		m_AskRoleImage[0].rectTransform.DOAnchorPos(new Vector2(0, 0), 0.3f).OnComplete(() =>
		{
			m_MoveGuessItem.SetGuessID(gueesID);
			if (IsSelectOk)
			{
				// The first callback starts the shake, blink and success sound. The second runs
				// the success animation and then the success chat, and m_FlowIndex advances only
				// when that chat ends.
				m_MoveGuessItem.PlayAnim(2, () =>
				{
					SoundManager.Instance.PlayEffect(SoundName.showguessSuc_e);
					Vector2 size = m_AskRoleImage[0].rectTransform.sizeDelta + new Vector2(50, 30);

					m_AskRoleImage[0].rectTransform.DOShakeAnchorPos(2f, new Vector3(5, 0, 0), 10, 90, false, true);
					m_BinkImage.gameObject.SetActive(true);
					m_BinkImage.Play();
				}, () =>
				{
					m_SucAnim.PlaySucAnim(() =>
					{
						m_BinkImage.Stop();
						m_BinkImage.gameObject.SetActive(false);
						StartChat(m_NowFlow.GuessSucChatID, () =>
						{
							m_FlowIndex++;
							StartFlow();
						});
					});
				});
			}
			else
			{
				m_MoveGuessItem.PlayAnim(1, () =>
				{
					SoundManager.Instance.PlayEffect(SoundName.showguessFail_e);
					Vector2 size = m_AskRoleImage[0].rectTransform.sizeDelta + new Vector2(50, 30);
					m_AskRoleImage[0].rectTransform.DOSizeDelta(size, .5f);
					m_AskRoleImage[0].DOFade(0, .8f);
				}, () =>
				{
					m_GuessAnim.PlayFiladAnim(() =>
					{
						SoundManager.Instance.PlayEffect(SoundName.closecasefail_e);
						StartChat(m_NowFlow.GuessErrChatID, () =>
						{
							GameAnalysis.CloseCaseFilad(m_NowFlow.FlowID);
							// On true the guess list reopens for the same flow, since m_FlowIndex
							// is unchanged. On false the failure is reported and the window is
							// destroyed.
							m_VideoGoPop.ShowVideoPop((flag)=>
							{
								if(flag)
								{
									m_ChooseGuessObj.SetActive(true);
									m_GuessList.SetActive(true);
								}
								else
								{
									if (m_FinishedCallBack != null)
									{
										m_FinishedCallBack(false);
									}
									DestroyWindow();
								}
							},m_FlowIndex <= 2?true:false);
						});
					});
				});
			}
		});
	}

	/// <summary>
	/// 开始对话并绑定结束回调
	/// </summary>
	/// <param name="ChatID"></param>
	/// <param name="ChatEndCallBack"></param>
	public void StartChat(string ChatID, Action ChatEndCallBack)
	{
		m_ChatObj.SetActive(true);
		m_ChooseGuessObj.SetActive(false);
		m_LastText.text = string.Empty;
		m_TextBg.SetActive(false);

		Debug.Log("----------=====对话ID=====-----------:" + ChatID);
		m_ChatEndCallBack = ChatEndCallBack;
		m_TextsId = null;
		ChatIdData l_ChatIdData = null;
		// If the paragraph is missing or empty, the method logs and returns after storing the
		// callback. No line is shown and the callback is not run.
		if (GameDataManager.m_ChatParagraphDic.TryGetValue(ChatID, out l_ChatIdData))
		{
			m_TextsId = l_ChatIdData.ChatID;
		}
		
		if (m_TextsId == null || m_TextsId.Length <= 0)
		{
			Debug.LogError("=====没有对话ID=====:" + ChatID);
			return;
		}
		m_ParagraphId = ChatID;

		m_NowIndex = 0;
		// The first line is shown one frame later by DelayStart.
		StartCoroutine(DelayStart());
	}

	private void StartFlow()
	{
		CloseCaseInfo l_Flows = GameDataManager.Instance.GetCloseCaseData();
		List<CloseCaseFlows> l_FlowList = l_Flows.Flows;
		bool IsCloseCaseOK_1 = GameDataManager.IsCloseCaseOK_1;
		// For the mission whose enum value is 0, flows are split by IsCloseCaseOK_1. Before it is
		// set, only F1001 and F1002 run; afterwards every other flow runs. Other missions use the
		// full list, so m_FlowIndex always indexes this filtered list.
		if ((int)MissionManager.Instance.m_MissionNow.m_MissionName + 1 == 1)
		{
			l_FlowList = new List<CloseCaseFlows>();
			if(!IsCloseCaseOK_1)
			{
				foreach (var item in l_Flows.Flows)
				{
					if(item.FlowID == "F1001" || item.FlowID == "F1002")
					{
						l_FlowList.Add(item);
					}
				}
			}
			else
			{
				foreach (var item in l_Flows.Flows)
				{
					if(item.FlowID != "F1001" && item.FlowID != "F1002")
					{
						l_FlowList.Add(item);
					}
				}
			}
		}
		if (m_FlowIndex < l_FlowList.Count)
		{
			m_NowFlow = l_FlowList[m_FlowIndex];
			string l_NowChatID = l_FlowList[m_FlowIndex].CaseChatID;
			StartChat(l_NowChatID, () =>
			{
				// A GuessID containing "Role" means the player picks a role through m_chooseRole;
				// any other id means picking evidence from the guess list.
				m_IsMaskTouch = false;
				m_ChatObj.SetActive(false);
				if(m_NowFlow.GuessID.Contains("Role"))
				{
					m_chooseRole.ShowChooseRole(roleinfo=>
					{
						m_chooseRole.gameObject.SetActive(false);
						// The pick is correct only when the chosen role's ID equals the flow's
						// GuessID.
						if(roleinfo.ID == m_NowFlow.GuessID)
						{//选择证人正确
							SoundManager.Instance.PlayEffect(SoundName.showguessSuc_e);
							m_SucAnim.PlayRoleSucAnim(()=>
							{
								m_IsMaskTouch = true;
								StartChat(m_NowFlow.GuessSucChatID, () =>
								{
									m_FlowIndex++;
									StartFlow();
								});
							});
						}
						else
						{
							m_GuessAnim.PlayRoleFiladAnim(()=>
							{
								m_IsMaskTouch = true;
								StartChat(m_NowFlow.GuessErrChatID, ()=>
								{
									GameAnalysis.CloseCaseFilad(m_NowFlow.FlowID);
									m_VideoGoPop.ShowVideoPop((flag)=>
									{
										if(flag)
										{
											// Retrying reopens the role chooser for the same flow.
											m_chooseRole.gameObject.SetActive(true);
										}
										else
										{
											if (m_FinishedCallBack != null)
											{
												m_FinishedCallBack(false);
											}
											DestroyWindow();
										}
									},m_FlowIndex <= 2?true:false);
								});
							});
						}
					});
				}
				else
				{
					SoundManager.Instance.PlayEffect(SoundName.showguess_e);
					m_GuessAnim.PlayEvidenceAnim(() =>
					{
						m_ChooseGuessObj.SetActive(true);
						m_GuessList.SetActive(true);
					});
				}

			});
		}
		else
		{
			// Every flow in the filtered list is done.
			m_FloatingImage.SetActive(true);
			if((int)MissionManager.Instance.m_MissionNow.m_MissionName + 1 == 1)
			{
				// Uses the flag as read at the start of this call. The first completion sets the
				// flag, removes guesses G1001 and G1002 with their map data and tip 1005, then
				// reports success and closes without the success animation.
				if(!IsCloseCaseOK_1)
				{
					GameDataManager.IsCloseCaseOK_1 = true;
					GameDataManager.Instance.RemoveMissionGuess("G1001");
					GameDataManager.Instance.RemoveMissionGuess("G1002");
					GameDataManager.Instance.RemoveMissionGuessMapData("G1001");
					GameDataManager.Instance.RemoveMissionGuessMapData("G1002");
					GameDataManager.tipData.RemoveTipInfoByID(1005);

					m_FloatingImage.SetActive(false);
					if (m_FinishedCallBack != null)
					{
						m_FinishedCallBack(true);
					}
					DestroyWindow();
				}
				else
				{
					CloseCaseSucAnim();
				}
			}
			else
			{
				CloseCaseSucAnim();
			}
		}
	}

	public void Btn_PassCloseCase()
	{
		// Jumps to the success sequence whatever m_FlowIndex is.
		CloseCaseSucAnim();
	}

	private void CloseCaseSucAnim()
	{
		// Order: success music, a 1 s fade-in of the floating image, the success animation, then
		// closing this and the analyze window. MainPanel opens except on Mission4, and success is
		// reported after HideBlackEx finishes.
		SoundManager.Instance.PlayBGMAsync(SoundName.closecasesuc_s, true);
		m_FloatingImage.DOFade(1, 1).OnComplete(() =>
		{
			m_FloatingImage.SetActive(false);
			m_CloseCaseSucAnim.PlaySucAnim(()=>
			{
				Close();
				if(MissionManager.Instance.GetNowMissionName() != MissionName.Mission4)
				{
					MissionManager.Instance.OpenPanelByName("MainPanel");
				}
				Window_Analyze.CloseWindow_Analyze();
				UIRoot.Instance.HideBlackEx(1, () =>
				{
					if (m_FinishedCallBack != null)
					{
						m_FinishedCallBack(true);
					}
					DestroyWindow();
				});
			});
		});
	}

	public void CloseWindow()
	{
		m_IsMaskTouch = true;
		if (m_FinishedCallBack != null)
		{
			m_FinishedCallBack(false);
		}
		// The chat callback is dropped before ChatClose, so tearing down does not trigger the
		// pending flow step.
		m_ChatEndCallBack = null;
		ChatClose();
		DestroyWindow();
	}


	private void DestroyWindow()
	{
		WindowManager.Instance.DestroyWindow(WindowName.Window_CloseCase);
	}

	/// <summary>
	/// 设定对话内容
	/// </summary>
	private void SetContentText()
	{
		// Callers keep m_NowIndex in range. DelayStart runs only after StartChat confirmed at
		// least one line, and Btn_ContentClick checks the end first.
		string l_parText = m_TextsId[m_NowIndex];
		Debug.Log("结案=====对话子ID=====:" + l_parText);
		string l_chManId = null;
		// A line with no speaker entry gets an empty id.
		if (!GameDataManager.m_ChatManDic.TryGetValue(l_parText, out l_chManId)) l_chManId = string.Empty;

		string l_chName = string.Empty;
		// A name is looked up only for ids other than "0" that are longer than 2 characters;
		// otherwise the line has no name.
		if (l_chManId != null && !l_chManId.Equals("0") && l_chManId.Length > 2)
		{
			//角色名称
			string l_roleIdName = GameDataManager.Instance.GetRoleNameByID(l_chManId);
			l_chName = LanguageManager.GetText(l_roleIdName);
		}

		//对话文本
		string l_chText = LanguageManager.GetText(l_parText);
		//立绘相关
		//表情
		string l_chRoleFaceType = LanguageManager.Instance.GetChatRoleFaceType(l_parText);
		//震动
		string l_chShakeType = LanguageManager.Instance.GetChatShakeType(l_parText);
		if (!string.IsNullOrEmpty(l_chShakeType))
		{
			UIRoot.Instance.DoShake();
		}
		//左右对话
		int l_sideIndex;
		// In Missions 3 and 4, Role1002 speaks from the right; in other missions Role1001 does.
		// Role1002 on the left is shown with the third argument true, and every other speaker is
		// shown on the left.
		if (MissionManager.Instance != null
		    && (GameDataManager.IsNowMission(MissionName.Mission3)
		        || GameDataManager.IsNowMission(MissionName.Mission4)))
		{
			if(l_chManId.Equals("Role1002"))
			{
				l_sideIndex = 1;
				m_RightChatRole.ShowRole(l_chManId, l_chRoleFaceType, false);
				m_LeftChatRole.GreyRole();
			}
			else
			{
				l_sideIndex = 0;
				m_LeftChatRole.ShowRole(l_chManId, l_chRoleFaceType, false);
				m_RightChatRole.GreyRole();
			}
		}
		else
		{
			if(l_chManId.Equals("Role1001"))
			{
				l_sideIndex = 1;
				m_RightChatRole.ShowRole(l_chManId, l_chRoleFaceType, false);
				m_LeftChatRole.GreyRole();
			}
			else
			{
				l_sideIndex = 0;
				if(l_chManId.Equals("Role1002"))
				{
					m_LeftChatRole.ShowRole(l_chManId, l_chRoleFaceType, true);
				}
				else
				{
					m_LeftChatRole.ShowRole(l_chManId, l_chRoleFaceType, false);
				}
				m_RightChatRole.GreyRole();
			}
		}

		// The name box changes only when the name differs. An empty name or speaker collapses it
		// to zero; otherwise it grows to the text width plus 60 by 50, for example 120 → 180×50
		// over 0.25 s.
		if (m_ChNameTexts[l_sideIndex].text != l_chName)
		{
			if(l_chName.Length == 0 || l_chManId.Length == 0)
			{	//旁白隐藏姓名框
				m_ChNameTexts[l_sideIndex].text = string.Empty;
				m_ChNameBgTrans[l_sideIndex].sizeDelta = new Vector2(0, 0);
			}
			else
			{
				m_ChNameTexts[l_sideIndex].text = l_chName;
				m_ChNameBgTrans[l_sideIndex].DOSizeDelta(new Vector2(m_ChNameTexts[l_sideIndex].preferredWidth + 60, 50), 0.25f);
			}
		}

		// The speaking side's name and box are white, and the other side's are 0.2 grey.
		float l_grayValue = 0.2f;
		Color l_grayColor = new Color();
		l_grayColor.r = l_grayValue;
		l_grayColor.g = l_grayValue;
		l_grayColor.b = l_grayValue;
		l_grayColor.a = 1.0f;
		if (l_sideIndex == 0)
		{ 
			m_ChNameTexts[0].color = Color.white;
			m_ChNameBgTrans[0].gameObject.GetComponent<Image>().color = Color.white;
			m_ChNameTexts[1].color = l_grayColor;
			m_ChNameBgTrans[1].gameObject.GetComponent<Image>().color = l_grayColor;
		}
		else if (l_sideIndex == 1)
		{
			m_ChNameTexts[1].color = Color.white;
			m_ChNameBgTrans[1].gameObject.GetComponent<Image>().color = Color.white;
			m_ChNameTexts[0].color = l_grayColor;
			m_ChNameBgTrans[0].gameObject.GetComponent<Image>().color = l_grayColor;
		}

		m_ContentText.text = string.Empty;
		// Typing takes 0.05 s per character. m_IsTypeWord is set right after the tween starts and
		// cleared when it completes.
		m_ContentText.DOText(l_chText, m_PerWordSpeed * l_chText.Length, true).OnComplete(() =>
		{
			m_IsTypeWord = false;
		});
		m_IsTypeWord = true;
		// Advanced now, so the index already points at the next line while this one is typing.
		m_NowIndex += 1;
	}



	public void ChatClose()
	{
		//清理
		m_IsBegin = false;
		// Pauses the cursor, destroys the portraits under both role holders, clears the texts, and
		// collapses the name boxes to zero width at their current height. The chat-end callback
		// runs last, so a chat it starts is not undone by this cleanup.
		m_CursorTrans.DOPause();
		for (int i = 0; i < m_LeftChatRole.transform.childCount; i++)
		{
			Destroy(m_LeftChatRole.transform.GetChild(i).gameObject);
		}

		for (int i = 0; i < m_RightChatRole.transform.childCount; i++)
		{
			Destroy(m_RightChatRole.transform.GetChild(i).gameObject);
		}
		m_ContentText.text = m_ChNameTexts[0].text = m_ChNameTexts[1].text = string.Empty;
		m_ChNameBgTrans[0].sizeDelta = m_ChNameBgTrans[1].sizeDelta = new Vector2(0, m_ChNameBgTrans[1].sizeDelta.y);

		for (int i = 0; i < m_ChNameBgTrans.Length; i++)
		{
			m_ChNameBgTrans[i].DOKill(false);
		}
		if (m_ChatEndCallBack != null)
		{
			m_ChatEndCallBack();
		}
	}


	/// <summary>
	/// 屏幕点击按钮
	/// </summary>
	public void Btn_ContentClick()
	{
		// Clicks are ignored while a choice is open or before the first line is shown.
		if(!m_IsMaskTouch) return;
		if (m_IsBegin == false)
			return;

		SoundManager.PlayClick();

		if (m_IsTypeWord == true)
		{
			m_ContentText.DOComplete(false);
		}
		else
		{
			// After the last line, the asking role images show the flow's RoleID. Ids containing
			// 1001 or 1002 are mirrored horizontally, and the first image is placed at x −373. The
			// flow's question is shown, then ChatClose fires the flow callback.
			if (m_NowIndex >= m_TextsId.Length)
			{
				for(int i = 0; i < m_AskRoleImage.Length;i++)
				{
					//选完结束选证过程
					GameFactory.ChangeImageSprite(m_AskRoleImage[i], m_NowFlow.RoleID);
					//翻转左右面朝向
					if(m_NowFlow.RoleID.Contains("1001") || m_NowFlow.RoleID.Contains("1002"))
					{
						m_AskRoleImage[i].rectTransform.localScale = new Vector3(-1,1,1);
					}
					else
					{
						m_AskRoleImage[i].rectTransform.localScale = new Vector3(1,1,1);
					}
					m_AskRoleImage[i].color = Color.white;
					m_AskRoleImage[i].SetNativeSize();
					m_AskRoleImage[0].rectTransform.anchoredPosition = new Vector2(-373,0);//图片调整位置
				}
				m_TextBg.SetActive(true);
				Extension.SetText(m_LastText, m_NowFlow.AskContent);
				ChatClose();
			}
			else
			{
				SetContentText();
			}
		}
	}

	IEnumerator DelayStart()
	{
		// Resumes the cursor bob and waits one frame before showing the first line. Clicks are
		// enabled only after that line is set.
		m_CursorTrans.DOPlayForward();
		yield return 1;
		SetContentText();
		m_IsBegin = true;
	}


	public static Window_CloseCase GetWindow()
	{
		// Looks the window up in WindowManager under its WindowName entry.
		return WindowManager.Instance.GetWindow<Window_CloseCase>(WindowName.Window_CloseCase);
	}
}
