/*
 * Unlock prompt for mission 6. Start sets only m_TitleImage per language and leaves m_TitleImage2
 * as it is. Btn_Unlock opens the not-enough window below three tickets. Otherwise it saves
 * Mission6Unlock, takes three tickets and runs OnOpenAction when set.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class Window_M6UnlockTip : WindowBase {
	public Image m_TitleImage;
	public Image m_TitleImage2;
	public Text m_BtnText;
	public Action OnOpenAction;
	void Start() {
		if (GameDataManager.Language == GameLanguageType.CN) {
			GameFactory.ChangeImageSprite(m_TitleImage, "M6_UlkCN");
		} else if (GameDataManager.Language == GameLanguageType.JP) {
			GameFactory.ChangeImageSprite(m_TitleImage, "M6_UlkJP");
		} else {
			GameFactory.ChangeImageSprite(m_TitleImage, "M6_UlkEN");
		}

		m_BtnText.SetText("129");
	}

	public void Btn_Unlock() {
		if (GameDataManager.Tickets < 3) {
			Window_CW.OpenWindow().ShowTicketsNotEnough();
			return;
		}

		string unlockkey = "Mission6Unlock";
		// With 4 tickets this leaves 1.
		GameDataManager.SaveSetting(unlockkey, "1");
		GameDataManager.Tickets -= 3;
		if (OnOpenAction != null) {
			OnOpenAction();
		}
	}

	public static Window_M6UnlockTip OpenWindow() {
		return WindowManager.Instance.OpenWindow<Window_M6UnlockTip>(WindowName.Window_M6UnlockTip);
	}

	public static void CloseWindow() {
		WindowManager.Instance.DestroyWindow(WindowName.Window_M6UnlockTip);
	}
}
