/*
 * Window whose buttons open the game link through GameFactory or open external pages with
 * Application.OpenURL.
 */
using UnityEngine;

public class Window_Link : WindowBase
{
    public void Btn_Link()
    {
        GameFactory.OpenLink();
    }

    public void Btn_TapTap()
    {
        Application.OpenURL("https://games.example/developer/studio");
    }

    public void Btn_Weibo()
    {
        Application.OpenURL("https://social.example/studio/home");
    }

    public static Window_Link OpenWindow()
    {
        return WindowManager.Instance.OpenWindow<Window_Link>(WindowName.Window_Link);
    }
}
