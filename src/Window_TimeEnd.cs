/*
 * Shown by Window_Start.StartGame when a time-limited build is past its end date. It covers the
 * title and offers nothing that would start the game.
 */
public class Window_TimeEnd : WindowBase
{
    public static Window_TimeEnd OpenWindow()
    {
        return WindowManager.Instance.OpenWindow<Window_TimeEnd>(WindowName.Window_TimeEnd);
    }
}
