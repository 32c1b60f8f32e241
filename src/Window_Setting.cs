/*
 * Settings window opened from the in-mission HUD (Window_Common.Btn_Setting): sound on/off, the
 * language (cycling the three LanguageManager reads: 1 Chinese, 2 English, 6 Japanese) and the way
 * back to the title.
 */
using UnityEngine.UI;

public class Window_Setting : WindowBase
{
    public Text m_TitleText;
    public Text m_SoundTitleText;
    public Text m_SoundText;
    public Text m_LanguageTitleText;
    public Text m_LanguageText;
    public Text m_BackToStartText;

    public override void Open()
    {
        base.Open();
        RefreshText();
    }

    void RefreshText()
    {
        m_TitleText.SetText(TextID.SettingTitle);
        m_SoundTitleText.SetText(TextID.SoundTitle);
        m_SoundText.SetText(GameDataManager.IsOpenSound ? TextID.SoundNo : TextID.SoundOFF);
        m_LanguageTitleText.SetText(TextID.LanguageTitle);
        m_LanguageText.SetText(TextID.Language);
        m_BackToStartText.SetText(TextID.BtnBackToStart);
    }

    public void Btn_Sound()
    {
        SoundManager.PlayClick();
        // Same switch as the title's sound button: the saved flag and the background music change
        // together.
        if (GameDataManager.IsOpenSound)
        {
            GameDataManager.IsOpenSound = false;
            SoundManager.Instance.PauseBGM();
        }
        else
        {
            GameDataManager.IsOpenSound = true;
            SoundManager.Instance.PlayBGM();
        }
        RefreshText();
    }

    public void Btn_Language()
    {
        SoundManager.PlayClick();
        int language = GameDataManager.Language;
        GameDataManager.Language = language == GameLanguageType.CN ? 2 : language == 2 ? GameLanguageType.JP : GameLanguageType.CN;
        LanguageManager.Instance.GetLanguageInfo();
        RefreshText();
        NotificationCenter.Instance.DoNotificationCenter(NotificationName.RefreshLanguage);
    }

    public void Btn_BackToStart()
    {
        SoundManager.PlayClick();
        Btn_CloseWindow();
        GameManager.Instance.BackToStart();
    }

    public void Btn_Close()
    {
        SoundManager.PlayClick();
        Btn_CloseWindow();
    }

    public static Window_Setting OpenWindow()
    {
        return WindowManager.Instance.OpenWindow<Window_Setting>(WindowName.Window_Setting);
    }
}
