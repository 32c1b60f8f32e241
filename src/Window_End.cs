/*
 * End window. On screens wider than 1.8:1 it stretches itself to fill the width, and it shows the
 * end title image for Chinese or Japanese, otherwise English.
 */
using UnityEngine;
using UnityEngine.UI;

public class Window_End : WindowBase {
	public Image m_ImageName;

	public override void Open() {
		base.Open();
		if (UIRoot.Instance.m_ScreenAspect > 1.8f) {
			// Scales the 1136x640 layout by height. For a 2436x1125 screen h is about 1.758 and w
			// about 1.22, so the width becomes about 1386 plus 1.
			var h = Screen.height / 640f;
			var w = Screen.width / (1136f * h);
			var tr =(RectTransform) this.transform.gameObject.transform;
			tr.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, 1136f*w+1f);
			
		}
		
		if (GameDataManager.Language == GameLanguageType.CN) {
			GameFactory.ChangeImageSprite(m_ImageName, "end_text_cn");
		} else if (GameDataManager.Language == GameLanguageType.JP) {
			GameFactory.ChangeImageSprite(m_ImageName, "end_text_jp");
		} else {
			GameFactory.ChangeImageSprite(m_ImageName, "end_text_en");
		}
	}

	public void Btn_Close() {
		WindowManager.Instance.DestroyWindow(WindowName.Window_End);
	}

	public void Btn_ShowAd() {
		AdManager.Instance.ShowRewardAd2(false);
	}

	public void Btn_Taptap() {
		Application.OpenURL("https://games.example/developer/studio");
	}

	public void Btn_Weibo() {
		Application.OpenURL("https://social.example/studio/");
	}

	public void Btn_Link() {
		GameFactory.OpenLink();
	}

	public static Window_End OpenWindow() {
		return WindowManager.Instance.OpenWindow<Window_End>(WindowName.Window_End);
	}
}
