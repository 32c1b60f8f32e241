/*
 * Base of every window that WindowManager opens. m_Depth picks the layer of UIRoot.m_WindowPanels
 * the window is put under; Open shows it on top of that layer and Close only hides it.
 */
using UnityEngine;

public class WindowBase : MonoBehaviour
{
    public Depth m_Depth;

    public bool IsOpen { get; private set; }

    protected WindowName m_WindowName;

    public virtual void Init(WindowName Name)
    {
        m_WindowName = Name;
    }

    public virtual void Open()
    {
        IsOpen = true;
        gameObject.SetActive(true);
        transform.SetAsLastSibling();
    }

    public virtual void Close()
    {
        IsOpen = false;
        gameObject.SetActive(false);
    }

    public void Btn_CloseWindow()
    {
        WindowManager.Instance.CloseWindow(m_WindowName);
    }

    public void DestroyWindow()
    {
        WindowManager.Instance.DestroyWindow(m_WindowName);
    }
}
