/*
 * Shared HUD window that runs a slide-out button bar, a red badge for new analysis content, a
 * saved tip badge, a screen-tap effect and a step-by-step guide. Init builds the bar sequences and
 * the tap effect once and keeps them alive, so the handlers can Restart them; OnDestroy kills
 * them. OnNotify recomputes the red badge from GameDataManager mission lists on Start and on each
 * RefreshRedIcon notification. Update polls the mouse every frame for the tap effect and switches
 * the gift button on sign-in and guide progress. The tip badge state is stored as operation data
 * "ShowTipRedIcon", so Open restores it.
 */
using DG.Tweening;
using Coffee.UIExtensions;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class Window_Common : WindowBase
{
  private DG.Tweening.Sequence m_ClickTweener;
  public RectTransform m_ClickEffectTrans;
  public RectTransform m_ZipperTrans;
  public RectTransform m_ButtonTrans;
  public GameObject m_RedIcon;
  public GameObject m_TipRedIcon;
  public UIShiny m_MoreTipShiny;
  /// <summary>
  /// Index 0 is pulsed by the show sequence and index 1 by the close sequence, so the array needs
  /// at least two entries.
  /// </summary>
  public RectTransform[] m_LineTrans;
  /// <summary>
  /// Images whose raycastTarget EndabledTouch switches; ShowGuide turns them off and finishing the
  /// guide turns them back on.
  /// </summary>
  public Image[] m_BtnImage;
  public GameObject m_GiftBtnObj;
  public GameObject m_GuideObj;
  /// <summary>
  /// Guide pages shown one at a time by index; an index at or past the length ends the guide.
  /// </summary>
  public GameObject[] m_GuideObjs;
  public GameObject m_MaskImage;
  private Sequence m_ShowBtnTweener;
  private Sequence m_CloseBtnTweener;

  private void Awake()
  {
    // Registered in Awake and removed in OnDestroy, so badge refreshes run for the component's
    // whole lifetime.
    NotificationCenter.Instance.addObserver(this.OnNotify, this, NotificationName.RefreshRedIcon);
  }

  private void Start()
  {
    // Computes the badge once without waiting for a notification; OnNotify ignores its argument.
    this.OnNotify(null);
  }

  private void OnDestroy()
  {
    NotificationCenter.Instance.RemoveObserver(this);
    this.m_ShowBtnTweener.Kill();
    this.m_CloseBtnTweener.Kill();
    this.m_ClickTweener.Kill();
  }

  public override void Open()
  {
    base.Open();
    // The saved flag decides the tip badge on every open; hiding also writes "0" back.
    if (GameDataManager.GetOperationData("ShowTipRedIcon"))
      this.ShowTipRedIcon();
    else
      this.HideTipRedIcon();
  }

  public void EndabledTouch(bool canTouch)
  {
    if (canTouch)
    {
      for (int index = 0; index < this.m_BtnImage.Length; ++index)
        this.m_BtnImage[index].raycastTarget = true;
    }
    else
    {
      for (int index = 0; index < this.m_BtnImage.Length; ++index)
        this.m_BtnImage[index].raycastTarget = false;
    }
  }

  /// <summary>
  /// Only the clue check can switch the badge off; the role, guess and closable-case checks can
  /// only switch it on, so the badge shows if any list has a new entry or the case can be closed.
  /// For example, no new clues but one new role gives off, then on.
  /// </summary>
  private void OnNotify(object obj)
  {
    bool hasNewClue = false;
    List<Clue> missionClues = GameDataManager.Instance.GetMissionClues();
    for (int index = 0; index < missionClues.Count; ++index)
    {
      if (missionClues[index].isNew)
      {
        hasNewClue = true;
        break;
      }
    }
    if (hasNewClue)
      this.m_RedIcon.SetActive(true);
    else
      this.m_RedIcon.SetActive(false);
    bool hasNewRole = false;
    List<RoleInfo> missionRole = GameDataManager.Instance.GetMissionRole();
    for (int index = 0; index < missionRole.Count; ++index)
    {
      if (missionRole[index].isNew)
      {
        hasNewRole = true;
        break;
      }
    }
    if (hasNewRole)
      this.m_RedIcon.SetActive(true);
    bool hasNewGuess = false;
    List<GuessDataInfo> missionGuess = GameDataManager.Instance.GetMissionGuess();
    for (int index = 0; index < missionGuess.Count; ++index)
    {
      if (missionGuess[index].isNew)
      {
        hasNewGuess = true;
        break;
      }
    }
    if (hasNewGuess)
      this.m_RedIcon.SetActive(true);
    // A closable case lights the badge even when nothing is new.
    if (!GameFactory.CanCloseCase())
      return;
    this.m_RedIcon.SetActive(true);
  }

  public override void Init(WindowName Name)
  {
    base.Init(Name);
    this.m_ShowBtnTweener = DOTween.Sequence().Append(this.m_LineTrans[0].DOSizeDelta(new Vector2(57f, 102f), 0.1f).SetLoops(2, LoopType.Yoyo)).Append(this.m_ZipperTrans.DOAnchorPosY(200f, 0.25f, false)).Insert(0.5f, this.m_ButtonTrans.DOAnchorPosY(0.0f, 0.25f, false)).SetAutoKill(false).Pause();
    this.m_CloseBtnTweener = DOTween.Sequence().Append(this.m_LineTrans[1].DOSizeDelta(new Vector2(57f, 102f), 0.1f).SetLoops(2, LoopType.Yoyo)).Append(this.m_ZipperTrans.DOAnchorPosY(0.0f, 0.25f, false)).Insert(0.5f, this.m_ButtonTrans.DOAnchorPosY(200f, 0.25f, false)).SetAutoKill(false).Pause();
    // The tap effect scales to one and fades to zero alpha together over 0.3 s.
    this.m_ClickTweener = DOTween.Sequence().Insert(0.0f, this.m_ClickEffectTrans.DOScale(Vector3.one, 0.3f)).Insert(0.0f, this.m_ClickEffectTrans.GetComponent<Image>().DOFade(0.0f, 0.3f)).SetAutoKill(false);
    // Jumping to the end leaves the effect at full scale and zero alpha, so nothing shows until
    // the first tap.
    this.m_ClickTweener.Complete();
  }

  /// <summary>
  /// The analysis window gets OpenType 1 here, 2 from Btn_OpenConclusion and 0 from
  /// Btn_OpenRolePanel.
  /// </summary>
  public void Btn_OpenReason()
  {
    WindowManager.Instance.OpenWindow<Window_Analyze>(WindowName.Window_Analyze).OpenType(1);
  }

  public void Btn_OpenConclusion()
  {
    WindowManager.Instance.OpenWindow<Window_Analyze>(WindowName.Window_Analyze).OpenType(2);
  }

  public void Btn_OpenRolePanel()
  {
    WindowManager.Instance.OpenWindow<Window_Analyze>(WindowName.Window_Analyze).OpenType(0);
  }

  public void Btn_ShowButton()
  {
    // Ignored while either bar sequence is running, so the two never drive the same transforms at
    // once.
    if (this.m_ShowBtnTweener.IsPlaying() || this.m_CloseBtnTweener.IsPlaying())
      return;
    SoundManager.Instance.PlayEffect(SoundName.button);
    this.m_ShowBtnTweener.Restart(true, -1f);
  }

  /// <summary>
  /// Snaps to the show sequence's end positions without animating: zipper y 200, button bar y 0, x
  /// unchanged.
  /// </summary>
  public void ShowTop()
  {
    Vector2 anchoredPosition = this.m_ZipperTrans.anchoredPosition;
    anchoredPosition.y = 200f;
    this.m_ZipperTrans.anchoredPosition = anchoredPosition;
    anchoredPosition = this.m_ButtonTrans.anchoredPosition;
    anchoredPosition.y = 0.0f;
    this.m_ButtonTrans.anchoredPosition = anchoredPosition;
  }

  public Transform GetReasonTransform()
  {
    // Searches the whole scene by name, unlike the two lookups below, which search only under this
    // window.
    return GameObject.Find("BtnReason").transform;
  }

  public Transform GetBtnConclusionTransform()
  {
    return this.transform.Find("BtnTrans/BtnConclusion");
  }

  public Transform GetBtnRoleTransform()
  {
    return this.transform.Find("BtnTrans/BtnRole");
  }

  public void Btn_CloseButton()
  {
    if (this.m_ShowBtnTweener.IsPlaying() || this.m_CloseBtnTweener.IsPlaying())
      return;
    SoundManager.Instance.PlayEffect(SoundName.button);
    this.m_CloseBtnTweener.Restart(true, -1f);
  }

  public void Btn_MoreClue()
  {
    SoundManager.PlayClick();
    Window_AlreadyBuyTip.OpenWindow();
    // Opening the bought-tips window clears the tip badge and saves that state.
    this.HideTipRedIcon();
  }

  public void ShowTipRedIcon()
  {
    this.m_TipRedIcon.SetActive(true);
    GameDataManager.SaveOperationData("ShowTipRedIcon", "1");
  }

  private void HideTipRedIcon()
  {
    this.m_TipRedIcon.SetActive(false);
    GameDataManager.SaveOperationData("ShowTipRedIcon", "0");
  }

  public void Btn_Setting()
  {
    SoundManager.PlayClick();
    Window_Setting.OpenWindow();
  }

  public void Btn_Gift()
  {
    SoundManager.PlayClick();
    Window_Gift.OpenWindow();
  }

  private void Update()
  {
    // Any left press tries the tap effect; ShowClickEffect skips it when the press lands on UI.
    if (Input.GetMouseButtonDown(0))
      this.ShowClickEffect();
    // Checked every frame: the gift button shows only if the player signed in today and the
    // GuideStep setting reads true.
    if (GameDataManager.IsSignToday() && GameDataManager.GetSetttingData("GuideStep", false))
      this.m_GiftBtnObj.SetActive(true);
    else
      this.m_GiftBtnObj.SetActive(false);
  }

  public void ShowClickEffect()
  {
    // The weak guide is hidden on every tap, even when the effect is then skipped.
    UIRoot.Instance.HideWeakGuide();
    PointerEventData pointerEventData = new PointerEventData(EventSystem.current);
    pointerEventData.position = Input.mousePosition;
    List<RaycastResult> raycastResultList = new List<RaycastResult>();
    // With no UIRoot or raycaster the result list stays empty, so the effect always plays.
    if (UIRoot.Instance && UIRoot.Instance.m_GraphicRaycast)
      UIRoot.Instance.m_GraphicRaycast.Raycast(pointerEventData, raycastResultList);
    // A hit on any UI graphic suppresses the effect.
    if (raycastResultList.Count > 0)
      return;
    this.m_ClickEffectTrans.position = Camera.main.ScreenToWorldPoint(Input.mousePosition);
    this.m_ClickTweener.Restart(true, -1f);
  }

  public void ShowGuide()
  {
    // Blocks the button images and shows the mask while the guide runs; the final step undoes
    // both.
    this.EndabledTouch(false);
    this.m_MaskImage.SetActive(true);
    this.m_GuideObj.SetActive(true);
    this.ShowGuideStep(0);
  }

  private void ShowGuideStep(int index)
  {
    // Past the last page: hide the guide, restore touch, save GuideStep "1" (which lets Update
    // show the gift button), open the gift window and set analytics user level 3.
    if (index >= this.m_GuideObjs.Length)
    {
      this.m_MaskImage.SetActive(false);
      this.m_GuideObj.SetActive(false);
      this.EndabledTouch(true);
      GameDataManager.SaveSetting("GuideStep", "1");
      Window_Gift.OpenWindow();
      GameAnalysis.SetUserLevel(3);
    }
    else
    {
      // With three pages, index 1 shows page 1 and hides 0 and 2; a negative index hides every
      // page without ending the guide.
      for (int i = 0; i < this.m_GuideObjs.Length; ++i)
      {
        if (index == i)
          this.m_GuideObjs[i].SetActive(true);
        else
          this.m_GuideObjs[i].SetActive(false);
      }
    }
  }

  /// <summary>
  /// Entry point for the guide page buttons; plays a click sound before switching pages.
  /// </summary>
  public void ShowNextStep(int index)
  {
    SoundManager.PlayClick();
    this.ShowGuideStep(index);
  }

  public static Window_Common OpenWindow()
  {
    return WindowManager.Instance.OpenWindow<Window_Common>(WindowName.Window_Common);
  }

  public static void CloseWindow()
  {
    WindowManager.Instance.CloseWindow(WindowName.Window_Common);
  }
}
