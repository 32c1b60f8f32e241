/*
 * Carousel of nine other games. Every three seconds NextGame cross-fades to the next image and
 * slides the cursor. Btn_Select jumps to a chosen game, killing running tweens and restarting the
 * timer. Clicking the background opens the link for the current game, taken from m_TapTapUrls or
 * m_AndroidUrls depending on the SDK's payment type.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class Window_MoreGame : WindowBase {
	public Image m_BgImage1;
	public Image m_BgImage2;
	public RectTransform m_CursorTran;
	public Image m_DownImage;

	/// <summary>
	/// 1-based game number; NextGame keeps it from 1 to 9, and the link arrays are read at m_Index
	/// - 1.
	/// </summary>
	int m_Index = 1;

	public string[] m_IOSUrls;
	public string[] m_AndroidUrls;
	public string[] m_TapTapUrls;
	public bool IsTapTap = false;


	void Start() {
		// Each change reschedules the next one from its fade's completion, so changes come 3.5s
		// apart after the first.
		Invoke("NextGame", 3f);
		if (GameDataManager.Language == GameLanguageType.CN) {
			GameFactory.ChangeImageSprite(m_DownImage, "gm_free_cn");
		} else if (GameDataManager.Language == GameLanguageType.JP) {
			GameFactory.ChangeImageSprite(m_DownImage, "gm_free_jp");
		} else {
			GameFactory.ChangeImageSprite(m_DownImage, "gm_free_en");
		}

		GameAnalysis.OpenMoreGame();
	}

	void NextGame() {
		m_Index++;
		if (m_Index > 9) {
			m_Index = 1;
		}

		string game = "game" + m_Index;
		GameFactory.ChangeImageSprite(m_BgImage1, game);
		// The new image starts transparent over the old one; once it is opaque the back image
		// takes the same sprite, ready for the next swap.
		m_BgImage1.SetAlpha(0);
		m_BgImage2.DOFade(0f, 0.5f);
		m_BgImage1.DOFade(1f, 0.5f).OnComplete(() => {
			GameFactory.ChangeImageSprite(m_BgImage2, game);
			Invoke("NextGame", 3f);
		});
		float StartPosY = 222.5263f;
		// Each entry sits 64 units lower; m_Index 3 puts the cursor at 222.5263 - 128 = 94.5263.
		var pos = StartPosY - ((m_Index - 1) * 64);
		m_CursorTran.DOAnchorPosY(pos, 0.5f);
	}

	public void Btn_Select(int index) {
		SoundManager.PlayClick();
		// The pending call is cancelled and the tweens are killed without completing, so the old
		// fade's OnComplete cannot schedule a second NextGame.
		CancelInvoke("NextGame");
		m_Index = index;
		m_BgImage2.DOKill();
		m_BgImage1.DOKill();
		m_CursorTran.DOKill();
		string game = "game" + m_Index;
		GameFactory.ChangeImageSprite(m_BgImage1, game);
		m_BgImage1.SetAlpha(0);
		m_BgImage2.DOFade(0f, 0.5f);
		m_BgImage1.DOFade(1f, 0.5f).OnComplete(() => {
			GameFactory.ChangeImageSprite(m_BgImage2, game);
			Invoke("NextGame", 3f);
		});
		float StartPosY = 222.5263f;
		var pos = StartPosY - ((m_Index - 1) * 64);
		m_CursorTran.DOAnchorPosY(pos, 0.5f);
	}

	public void Btn_BGClick() {
		SoundManager.PlayClick();
		string url = string.Empty;
		if (NorvarioSDK.Instance.m_IAPtype == IAPTYPE.AiBei) {
			// When the index is past the end of the array, url stays empty.
			if (m_Index - 1 < m_TapTapUrls.Length) {
				url = m_TapTapUrls[m_Index - 1];
				Debug.Log(url);
			}
		} else {
			if (m_Index - 1 < m_AndroidUrls.Length) {
				url = m_AndroidUrls[m_Index - 1];
				Debug.Log(url);
			}
		}

		GameAnalysis.ClickMoreGame(m_Index);
		Application.OpenURL(url);
	}

	public void Btn_Close() {
		SoundManager.PlayClick();
		WindowManager.Instance.DestroyWindow(WindowName.Window_MoreGame);
	}

	public static Window_MoreGame OpenWindow() {
		return WindowManager.Instance.OpenWindow<Window_MoreGame>(WindowName.Window_MoreGame);
	}
}
