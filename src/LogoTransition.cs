/*
 * The first window UIRoot.Init opens: the logo stays for a moment, then the title opens.
 * Window_Start.Start destroys this window once the title is set up.
 */
public class LogoTransition : WindowBase
{
    public override void Open()
    {
        base.Open();
        Invoke("OpenStart", 1f);
    }

    void OpenStart()
    {
        WindowManager.Instance.OpenWindow<Window_Start>(WindowName.Window_Start);
    }
}
