/*
 * Unlock prompt for mission 5, built like the other unlock tips. Start picks logo and text images
 * by language, with English as the fallback. Btn_Unlock needs at least three tickets, then saves
 * Mission5Unlock, subtracts three and runs OnOpenAction if it is set. Short of tickets it opens
 * the not-enough window and changes nothing.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class Window_M5UnlockTip : WindowBase {
	public Image m_TitleImage;
	public Image m_TitleImage2;
	public Text m_BtnText;
	public Action OnOpenAction;

	void Start() {
		if (GameDataManager.Language == GameLanguageType.CN) {
			GameFactory.ChangeImageSprite(m_TitleImage, "Unlock5CNLogo");
			GameFactory.ChangeImageSprite(m_TitleImage2, "Unlock5CNText");
		} else if (GameDataManager.Language == GameLanguageType.JP) {
			GameFactory.ChangeImageSprite(m_TitleImage, "Unlock5JPLogo");
			GameFactory.ChangeImageSprite(m_TitleImage2, "Unlock5JPText");
		} else {
			GameFactory.ChangeImageSprite(m_TitleImage, "Unlock5ENLogo");
			GameFactory.ChangeImageSprite(m_TitleImage2, "Unlock5ENText");
		}

		m_BtnText.SetText("129");
	}

	public void Btn_Unlock() {
		if (GameDataManager.Tickets < 3) {
			Window_CW.OpenWindow().ShowTicketsNotEnough();
			return;
		}

		string unlockkey = "Mission5Unlock";
		// Exactly 3 tickets are enough and leave 0.
		GameDataManager.SaveSetting(unlockkey, "1");
		GameDataManager.Tickets -= 3;
		if (OnOpenAction != null) {
			OnOpenAction();
		}
	}

	public static Window_M5UnlockTip OpenWindow() {
		return WindowManager.Instance.OpenWindow<Window_M5UnlockTip>(WindowName.Window_M5UnlockTip);
	}

	public static void CloseWindow() {
		WindowManager.Instance.DestroyWindow(WindowName.Window_M5UnlockTip);
	}
}
