/*
 * Singleton canvas controller for shared overlays: loading and black screens, floating and top
 * messages, clue effects, pop-up scaling, screen shake and a weak guide marker. Update waits until
 * GameManager reports its asset bundles loaded, then runs Init once, which starts the other
 * managers, derives the full-screen scale from the screen aspect and builds reusable DOTween
 * tweens. Most Show and Hide methods restart, pause or rewind those tweens, while one-off fades
 * are created with SetAutoKill. m_LoadingBg is shared by the loading spinner and the black-screen
 * methods, which complete its pending close fade before changing its color.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using DG.Tweening;
using System.Collections.Generic;
using Norvario.SDK;



public class UIRoot : MonoBehaviour
{
	public RectTransform m_RegionResolutionTran;
	public Image m_LoadingBg;
	public Image m_LoadingImageEx;
	public Image m_LoadingSign;
	public Image m_FloatingBg;
	public Image m_TopMaskBg;
	public Text m_FloatingText;
	public Text m_TopText;
	public Text m_RightBottomText;
	public RectTransform m_MissionPanel;
	public RectTransform[] m_WindowPanels;

	public GraphicRaycaster m_GraphicRaycast;

	public Guide m_Guide; 

	public Image m_GetClueEffect;

	public Text m_DebugText;

	public Text m_LoadText;

	public Image m_PopCloseMask;
	public RectTransform m_PopPanel;
	public RectTransform m_PopScaleTrans;

	public RectMask2D m_GameRectMask2D;
	public RectMask2D m_UIRectMask2D;

	public Image m_AllMaskImage;
	public Canvas m_SonwCanvas;

	public GameObject m_WeakGuide;

    /// <summary>
    /// Screen width divided by height, set in Init.
    /// </summary>
    [HideInInspector]
    public float m_ScreenAspect=1.0f;


	#region internal use

	private RectTransform m_FloatingTrans;

	public static UIRoot Instance { get; private set; }

	public Canvas m_Canvas{ get; private set; }

	/// <summary>
	/// Built in Init with SetAutoKill(false) so they survive finishing and can be restarted or
	/// paused repeatedly.
	/// </summary>
	private Tweener m_LoadingSignTweener;
	private Tweener m_CloseLoadingTweener;
	private Tweener m_CloseBlackTweener;

	private Tweener m_PopScaleTweener;
	private Sequence m_FloatingTweener;

	private Tweener m_TextFadeTweener;

	/// <summary>
	/// 全屏缩放比
	/// </summary>
	internal Vector3 m_FullScreenScale;

	/// <summary>
	/// 全屏大小
	/// </summary>
	internal Vector2 m_FullScreenSize;

	[HideInInspector]
	public bool m_IsShowAllImage = false;   //是否显示全背景

	private bool isInit;
	/// <summary>
	/// True when the reference aspect exceeds the screen aspect; SetUIRectMask2DEnabled then keeps
	/// the UI mask on.
	/// </summary>
	private bool IsPad = false;

	#endregion

	private void Awake ()
	{
		Instance = this;
	}

	// Use this for initialization
	void Start ()
	{
		
		SDK_Init.SDKInit (GetComponent<Canvas>());
	}

	// Update is called once per frame
	void Update ()
	{
		// Init loads text through the asset bundles, so it waits until GameManager reports them
		// loaded; isInit keeps it to a single call.
		if (GameManager.Instance != null && GameManager.Instance.LoadAssetBundlOk && !isInit) {
			isInit = true;
			Init ();
		}
	}

	public void Init ()
	{
		// LanguageManager is filled here, before LogoTransition opens at the end of Init.
		WindowManager.Instance.Init ();
		MissionManager.Instance.Init ();
		SoundManager.Instance.Init ();
		LanguageManager.Instance.Init ();

		m_Canvas = GetComponent<Canvas>();
		m_FloatingTrans = m_FloatingBg.rectTransform;
		CanvasScaler mScale = GetComponent<CanvasScaler> ();
        Debug.Log("屏幕宽度:"+Screen.width);
        Debug.Log("屏幕高度:"+Screen.height);
        float referenceAspect = mScale.referenceResolution.x/mScale.referenceResolution.y;
        float screenAspect = (float)Screen.width/(float)Screen.height;

        m_ScreenAspect = screenAspect;
        Debug.Log("屏幕宽高比:"+screenAspect);
	    
        // A screen narrower than the reference matches width, keeps the reference size as the
        // full-screen size and turns the UI mask on.
        if (referenceAspect > screenAspect)
        {
			//高比 大约是1.6 的就到这里s
			mScale.matchWidthOrHeight = 0f;
            m_FullScreenScale = Vector3.one;
            m_FullScreenSize = mScale.referenceResolution;
            m_UIRectMask2D.enabled = true;
			IsPad = true;
        }
        else
        {
			//宽高比 大约1.8 的 就到这里
            mScale.matchWidthOrHeight = 1f;

			// finalScale reduces to the screen aspect divided by 1136/640: for 2340x1080,
			// HeightScale is 1.6875 and finalScale is 2340/1917, about 1.22, giving a full size of
			// about 1387x781.
			float WidthScale = Screen.width/1136f; 
			float HeightScale = Screen.height/640f;
			float finalScale = Screen.width/(1136*HeightScale);
			m_FullScreenScale = new Vector3 (finalScale, finalScale, 1);
			m_FullScreenSize = new Vector2(1136 * finalScale,640 * finalScale);
			m_IsShowAllImage = false;
        }
        // Checked after the branch above, so above an aspect of 1.8 the UI mask is turned off even
        // when IsPad was set.
        if (screenAspect > 1.8)
        {
            m_IsShowAllImage = true;
            m_UIRectMask2D.enabled = false;
        }
        else
        {
            m_UIRectMask2D.enabled = true;
        }

		// Spins the sign once every 2 seconds without easing; OnPlay and OnPause toggle its Image
		// so the sign is visible only while spinning.
		m_LoadingSignTweener = m_LoadingSign.rectTransform.DORotate (new Vector3 (0, 0, -360), 2, RotateMode.FastBeyond360).SetEase (Ease.Linear).SetAutoKill(false).OnPlay(()=>{m_LoadingSign.enabled = true;}).OnPause(()=>{m_LoadingSign.enabled = false;}).Pause();
		// The floating message rises 200 units while background and text fade out together over 3
		// seconds.
		m_FloatingTweener = DOTween.Sequence()
			.Append(m_FloatingTrans.DOLocalMoveY(200, 3, false))
			.Insert(0, m_FloatingBg.DOFade(0, 3))
			.Insert(0, m_FloatingText.DOFade(0, 3))
			.SetAutoKill(false)
			.Pause();
		m_CloseLoadingTweener = m_LoadingBg.DOFade(0, 2).SetAutoKill(false).Pause();
		// Completing this fade at once leaves the loading background at alpha 0, and enabling it
		// afterwards keeps it ready for the loading and black-screen methods.
		m_CloseBlackTweener = m_LoadingBg.DOFade(0, 0.5f).SetAutoKill(false);
		m_CloseBlackTweener.Complete();
		m_LoadingBg.enabled = true;
		m_PopScaleTweener = m_PopScaleTrans.DOScale(Vector3.one, 0.3f).SetEase(Ease.OutBack).SetAutoKill(false).Pause();
		// Makes the loading background cover the full-screen size computed above.
		m_LoadingBg.rectTransform.sizeDelta = m_FullScreenSize;
		WindowManager.Instance.OpenWindow<LogoTransition> (WindowName.LogoTransition);
	}



	public void SetUIRectMask2DEnabled(bool flag)
	{
		if (IsPad) {
			Instance.m_UIRectMask2D.enabled = true;
		} else {
			Instance.m_UIRectMask2D.enabled = flag;
		}
	}

	public void ShowFloatingText (TextID ID)
	{
		m_FloatingText.SetText (ID);
		// The background is sized to the text's preferred size plus 50 units on each axis before
		// the animation restarts from its start.
		m_FloatingTrans.sizeDelta = new Vector2 (m_FloatingText.preferredWidth + 50, m_FloatingText.preferredHeight + 50);
		m_FloatingTweener.Restart (true, -1);
	}

	public void ShowFloatingText (string Text)
	{
		m_FloatingText.text = Text;
		m_FloatingTrans.sizeDelta = new Vector2 (m_FloatingText.preferredWidth + 50, m_FloatingText.preferredHeight + 50);
		m_FloatingTweener.Restart (true, -1);
	}

	public void ShowTopText (string Text)
	{
		// Removing the pending hide first gives each new message its own full 3 seconds; otherwise
		// an earlier timer could hide it early.
		CoroutineManager.Instance.RemoveCoroutine ("HideTopText");
		m_TopText.text = Text;
		m_TopText.enabled = m_TopMaskBg.enabled = true;
		CoroutineManager.Instance.AddCoroutine ("HideTopText", DelayHideTopText ());
	}

	IEnumerator DelayHideTopText ()
	{
		yield return new WaitForSeconds (3);

		m_TopText.enabled = m_TopMaskBg.enabled = false;
	}

	public void ShowTransLoading()
	{
		// Black at 40% alpha that blocks raycasts while the sign spins.
		m_LoadingBg.color = new Color(0,0,0,0.4f);
		m_LoadingBg.raycastTarget = true;
		m_LoadingSignTweener.Restart(true,-1);
	}

	public void CloseLoading(bool Fade = false)
	{
		m_LoadingSignTweener.Pause();
		m_LoadingBg.raycastTarget = false;
		// With Fade the background turns transparent over 2 seconds, otherwise at once; raycasts
		// are released immediately in both cases.
		if( Fade == true)
		{
			m_CloseLoadingTweener.Restart(true,-1);
		}
		else
		{
			m_LoadingBg.color = Color.clear;
		}
	}

	public void ShowBlack( bool RightNow,TweenCallback FinishCallBack = null )
	{
		// Completing the 2-second close fade stops it from changing alpha further; the color is
		// then reset before showing black.
		m_CloseLoadingTweener.Complete();
		m_LoadingBg.color = Color.clear;
		m_LoadingBg.raycastTarget = true;
		if (RightNow) {
			m_LoadingBg.color = Color.black;
			if (FinishCallBack != null) {
				FinishCallBack ();
			}
		} else {
			// Color.clear is black with alpha 0, so fading alpha to 1 over 0.5 seconds ends on
			// opaque black.
			m_LoadingBg.DOFade (1, 0.5f).SetAutoKill().OnComplete (FinishCallBack);
		}
	}

	public void ShowLoadText(string str,float t = 0.1f, TweenCallback FinishCallBack = null )
	{
		m_LoadText.text = str;
		m_LoadText.SetActive (true);
		// The color is reset with an alpha argument of 0, then the text fades in over t seconds
		// and the callback runs when that fade ends.
		m_LoadText.color = Tools.GetColor(255,255,255,0);
		m_LoadText.DOFade(1,t).SetAutoKill().OnComplete (FinishCallBack);      
	}

	public void HideLoadText(float t = 0.1f, TweenCallback FinishCallBack = null)
	{
		m_LoadText.DOFade(0,t).SetAutoKill().OnComplete(() => {
			m_LoadText.text = string.Empty;
			m_LoadText.SetActive (false);
			m_LoadText.color = Tools.GetColor(255,255,255,0);
			if (FinishCallBack != null) {
				FinishCallBack ();
			}
		});  
	}

	public void HideBlack( bool RightNow, TweenCallback FinishCallBack = null )
	{
		m_CloseLoadingTweener.Complete();
		// On the faded path raycasts stay blocked until the fade finishes, so input is held until
		// the screen is clear.
		if (RightNow) {
			m_LoadingBg.color = Color.clear;
			m_LoadingBg.raycastTarget = false;
			if (FinishCallBack != null) {
				FinishCallBack ();
			}
		} else {
			m_LoadingBg.DOFade (0, 0.5f).SetAutoKill().OnComplete (() => {
				m_LoadingBg.raycastTarget = false;
				if (FinishCallBack != null) {
					FinishCallBack ();
				}
			});
		}
	}

	public void ShowBlackEx(float t = 0.1f, TweenCallback FinishCallBack = null)
	{
		m_LoadingImageEx.raycastTarget = true;
		m_LoadText.SetActive (true);
		m_LoadText.color = Tools.GetColor(255,255,255,0);
		
		// This text fade starts before the t check, so it runs even when the image is set at once.
		m_LoadText.DOFade(1,t).SetAutoKill ();      
		// With t of 0 or less the image turns solid black immediately and the callback runs
		// synchronously before returning.
		if (t <= 0) {
			m_LoadingImageEx.color = Tools.GetColor(0,0,0,255);
			if (FinishCallBack != null) {
				FinishCallBack ();
			}
			return;
		}
		m_LoadingImageEx.DOFade(1,t).SetEase(Ease.Linear).SetAutoKill().OnComplete(() => {
			m_LoadingImageEx.color = Tools.GetColor(0,0,0,255);
				if (FinishCallBack != null) {
					FinishCallBack ();
				}
		});  
	}

	public void HideBlackEx (float t = 1f,TweenCallback FinishCallBack = null)
	{
		// Text and image fade in parallel; only the image fade calls FinishCallBack, and raycasts
		// are released only after it ends.
		m_LoadText.DOFade(0,t).SetAutoKill().OnComplete(() => {
			m_LoadText.text = string.Empty;
			m_LoadText.SetActive (false);
			m_LoadText.color = Tools.GetColor(255,255,255,0);
		});  
		
		m_LoadingImageEx.DOFade(0,t).SetEase(Ease.Linear).SetAutoKill().OnComplete(() => {
			m_LoadingImageEx.raycastTarget = false;
			if (FinishCallBack != null) {
				FinishCallBack ();
			}
		});  
	}


	public void ShowRightBottomText(string str)
	{
		// A previous looping fade is completed and killed so two loops never drive the same text.
		if(m_TextFadeTweener != null)
		{
			m_TextFadeTweener.Complete();
			m_TextFadeTweener.Kill();
		}
		m_RightBottomText.gameObject.SetActive(true);
		// SYS1074 stays as the text when ExtendClass.IsNull reports str; otherwise str replaces
		// it.
		m_RightBottomText.SetText("SYS1074");

		if (!ExtendClass.IsNull (str)) {
			m_RightBottomText.SetText (str);
		}
		Color c = Color.white;
		c.a = 0;
		m_RightBottomText.color = c;
		// Loops forever, pulsing alpha between 0 and 1 every 0.8 seconds until HideRightBottomText
		// kills it.
		m_TextFadeTweener = m_RightBottomText.DOFade(1,0.8f).SetLoops(-1,LoopType.Yoyo);
	}

	public void ShowGetClueEffect(params string[] Values)
	{
		// Each value gets its own clone of m_GetClueEffect under the template's parent.
		Transform Root = m_GetClueEffect.transform.parent;
		int j = 0;
		List<GetClueEffect> mList = new List<GetClueEffect> ();

		for (int i = 0; i < Values.Length; i++) {

			var Go = Instantiate (m_GetClueEffect.gameObject,Root);
			var mGetCuleEffect = Go.GetComponent<GetClueEffect>();
			mList.Add (mGetCuleEffect);
			Sequence sq = DOTween.Sequence().SetAutoKill(true).Pause();
			// Callbacks fire 0.15 seconds apart and the shared counter j picks the entry in firing
			// order: three values play values[0], [1] and [2] at 0, 0.15 and 0.3 seconds.
			sq.InsertCallback (0.15f*i,()=>{
				mList[j].PlayClueEffect(Values[j]);
				j++;
			});
			sq.PlayForward();
		}
	}

	public void ShowGetClueEffect(List<Clue> clueList)
	{
		Transform Root = m_GetClueEffect.transform.parent;
		int j = 0;
		List<GetClueEffect> mList = new List<GetClueEffect> ();
		
		for (int i = 0; i < clueList.Count; i++) {
			
			var Go = Instantiate (m_GetClueEffect.gameObject,Root);
			var mGetCuleEffect = Go.GetComponent<GetClueEffect>();
			mList.Add (mGetCuleEffect);
			Sequence sq = DOTween.Sequence().SetAutoKill(true).Pause();
			// Same staggering as the string overload but 0.3 seconds apart, each effect at
			// position (0,0).
			sq.InsertCallback (0.3f*i,()=>{
				mList[j].PlayClueEffect(clueList[j].ID, new Vector2(0,0));
				// Each call replaces the previous top text, so with several clues the last name
				// stays for the full 3 seconds.
				UIRoot.Instance.ShowTopText(LanguageManager.GetText("SYS1021") + LanguageManager.GetText(clueList[j].NameID));
				j++;
			});
			sq.PlayForward();
		}
	}

	public void ShowGetReasonEffect(string id,Vector2 pos)
	{
		Transform Root = m_GetClueEffect.transform.parent;
		// A single clone played at once at the given position, with no delay.
		var Go = Instantiate (m_GetClueEffect.gameObject,Root);
		var mGetCuleEffect = Go.GetComponent<GetClueEffect>();
		mGetCuleEffect.PlayClueEffect(id, pos);
	}

	public void ShowGetGuessEffect(string id)
	{
		Transform Root = m_GetClueEffect.transform.parent;
		var Go = Instantiate (m_GetClueEffect.gameObject, Root);
		var mGetCuleEffect = Go.GetComponent<GetClueEffect>();
		mGetCuleEffect.PlayGetGuessEffect(id);
		SoundManager.Instance.PlayEffect(SoundName.getGuess_e);
	}

	public void HideRightBottomText()
	{
		// Expects ShowRightBottomText to have created m_TextFadeTweener.
		m_TextFadeTweener.Complete();
		m_TextFadeTweener.Kill();
		m_RightBottomText.gameObject.SetActive(false);
		Debug.Log("============HideRightBottomText===============");
	}

	public void ShowPops()
	{
		m_PopScaleTweener.Restart(true, -1);
		m_PopCloseMask.enabled = true;
	}

	public void HidePops()
	{
		// Rewind returns the pop-up to the scale it had when the tween was built in Init.
		m_PopScaleTweener.Rewind(true);
		m_PopCloseMask.enabled = false;
	}

	public void Btn_ClosePop()
	{
		SoundManager.Instance.PlayEffect (SoundName.button);

		MissionManager.Instance.ClosePop();
	}

	public void DoShake()
	{
		SoundManager.Instance.PlayEffect (SoundName.shake_e);
		// Shakes horizontally only, strength 8 over 0.5 seconds, then puts the anchored position
		// back at zero.
		m_RegionResolutionTran.DOShakeAnchorPos (0.5f, new Vector2 (8, 0), 50, 180, false, false).SetEase (Ease.Linear).SetAutoKill().OnComplete (() => {m_RegionResolutionTran.anchoredPosition = Vector2.zero;});
	}

	private Tweener shakeTweener;
	public void DoShakeLoop()
	{
		// Loops without end, so its OnComplete does not reset the position; StopShake does that
		// itself.
		shakeTweener = m_RegionResolutionTran.DOShakeAnchorPos (0.5f, new Vector2 (8, 0), 50, 180, false, false).SetEase (Ease.Linear).SetLoops(-1).SetAutoKill().OnComplete (() => {m_RegionResolutionTran.anchoredPosition = Vector2.zero;}); 
	}

	public void StopShake()
	{
		// Expects DoShakeLoop to have run; clearing the field lets a later loop start fresh.
		shakeTweener.Pause ().Complete ();
		shakeTweener.Kill ();
		shakeTweener = null;
		m_RegionResolutionTran.anchoredPosition = Vector2.zero;
	}
		
	/// <summary>
	/// Shows the weak guide.
	/// </summary>
	/// <param name="tra">Target transform.</param>
	public void ShowWeakGuide(Transform tra )
	{
		Vector2 Pos = GameFactory.UIPointConvert(tra);   //获取元素的UI坐标
		ShowWeakGuide (Pos);
	}

	public void ShowWeakGuide(Vector2 Pos )
	{
		var rectTran = m_WeakGuide.GetComponent<RectTransform> ();
		// Pos is applied as the guide's anchoredPosition before it is shown.
		rectTran.anchoredPosition = Pos;

		m_WeakGuide.SetActive (true);
	}

	public void HideWeakGuide()
	{
		m_WeakGuide.SetActive (false);
	}


}
