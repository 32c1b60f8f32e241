/*
 * Unlock prompt for mission 4. Start sets the title images for Chinese, Japanese or otherwise
 * English, and sets the button text. Btn_Unlock spends three tickets and saves the Mission4Unlock
 * flag. With fewer than three tickets it opens the not-enough window instead. On success
 * OnOpenAction runs if set, and this window does not close itself.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class Window_M4UnlockTip : WindowBase {
	public Image m_TitleImage;
	public Image m_TitleImage2;
	public Text m_BtnText;
	public Action OnOpenAction;
	void Start() {
		if (GameDataManager.Language == GameLanguageType.CN) {
			GameFactory.ChangeImageSprite(m_TitleImage, "Unlock4CNTitle");
			GameFactory.ChangeImageSprite(m_TitleImage2, "Unlock4CNText");
		} else if (GameDataManager.Language == GameLanguageType.JP) {
			GameFactory.ChangeImageSprite(m_TitleImage, "Unlock4JPTitle");
			GameFactory.ChangeImageSprite(m_TitleImage2, "Unlock4JPText");
		} else {
			GameFactory.ChangeImageSprite(m_TitleImage, "Unlock4ENTitle");
			GameFactory.ChangeImageSprite(m_TitleImage2, "Unlock4ENText");
		}

		m_BtnText.SetText("129");
	}

	public void Btn_Unlock() {
		if (GameDataManager.Tickets < 3) {
			Window_CW.OpenWindow().ShowTicketsNotEnough();
			return;
		}

		string unlockkey = "Mission4Unlock";
		// The flag is saved before the tickets are taken; 5 tickets leave 2.
		GameDataManager.SaveSetting(unlockkey, "1");
		GameDataManager.Tickets -= 3;
		if (OnOpenAction != null) {
			OnOpenAction();
		}
	}

	public static Window_M4UnlockTip OpenWindow() {
		return WindowManager.Instance.OpenWindow<Window_M4UnlockTip>(WindowName.Window_M4UnlockTip);
	}

	public static void CloseWindow() {
		WindowManager.Instance.DestroyWindow(WindowName.Window_M4UnlockTip);
	}
}
