/*
 * Seven-day sign-in gift window. RefUI clears all seven items, marks the days already signed and
 * highlights today's item when signing is allowed. Btn_GetGift records the sign, grants that day's
 * gift and refreshes. Closing the window the first time sends a local notification, and a saved
 * flag keeps that from happening again.
 */
using UnityEngine;
using UnityEngine.UI;

public class Window_Gift : WindowBase {
	public DayGiftItem[] mItems;
	public Image m_GetBtnObj;

	void Start() {
	}

	public override void Close() {
		base.Close();
		if (!GameDataManager.GetSetttingData("FirstGiftWindowClose", false)) {
			GameManager.Instance.SendLocalNotification();
			GameDataManager.SaveSetting("FirstGiftWindowClose", "1");
		}
	}

	public override void Open() {
		base.Open();
		if (GameDataManager.IsSignToday()) {
			GameFactory.ChangeImageSprite(m_GetBtnObj, "GitfGet");
		} else {
			GameFactory.ChangeImageSprite(m_GetBtnObj, "GetGray");
		}

		RefUI();
	}

	public void Btn_GetGift() {
		SoundManager.PlayClick();

		if (GameDataManager.IsSignToday()) {

			int day = GameDataManager.SignDay;
			// There is no item past index 6, so nothing is granted or recorded.
			if (day > 6) {
				return;
			}

			GameDataManager.UpdateLastSignTime();
			mItems[day].GetSignGift();
			GameFactory.ChangeImageSprite(m_GetBtnObj, "GetGray");
			RefUI();

		} else {
			UIRoot.Instance.ShowFloatingText(LanguageManager.GetText("SYS1095"));
		}
	}

	void RefUI() {

		for (int i = 0; i < 7; i++) {
			mItems[i].Clear();
		}

		int day = GameDataManager.SignDay;
		// SignDay -1 hides the get button and leaves every item cleared.
		if (day == -1) {
			this.m_GetBtnObj.SetActive(false);
			return;
		}

		bool isCanSignToday = GameDataManager.IsSignToday();
		// SignDay 0 with no sign possible today is shown as all seven days signed; mItems[7] is
		// never reached, because that branch needs isCanSignToday false.
		if (day == 0 && !isCanSignToday) {
			day = 7;
		}

		for (int i = 0; i < day; i++) {
			mItems[i].ShowAlreadySign();
		}

		if (isCanSignToday) {
			mItems[day].ShowCanGet();
		}

	}

	public static Window_Gift OpenWindow() {
		return WindowManager.Instance.OpenWindow<Window_Gift>(WindowName.Window_Gift);
	}
}
