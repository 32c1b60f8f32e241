/*
 * Gift-key window, opened from the title (Btn_Gift, and ten taps on a hidden spot). Nothing in the
 * game defines keys or what they grant, so it only opens and closes.
 */
public class Window_GiftKey : WindowBase
{
    public static Window_GiftKey OpenWindow()
    {
        return WindowManager.Instance.OpenWindow<Window_GiftKey>(WindowName.Window_GiftKey);
    }
}
