/*
 * Access to the running Android activity for the Java bridges (GDT_AD_Android, TTAD_Android).
 */
using UnityEngine;

public class AndroidJavaClassMgr
{
    private static AndroidJavaClassMgr m_Instance;

    public static AndroidJavaClassMgr Instance
    {
        get
        {
            if (m_Instance == null)
            {
                m_Instance = new AndroidJavaClassMgr();
            }
            return m_Instance;
        }
    }

    public AndroidJavaObject GetCurrentActivity()
    {
        return new AndroidJavaClass("com.unity3d.player.UnityPlayer").GetStatic<AndroidJavaObject>("currentActivity");
    }
}
