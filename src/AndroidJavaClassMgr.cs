/*
 * Access to the running Android activity for the Java bridges (GDT_AD_Android, TTAD_Android).
 */
using UnityEngine;

public class AndroidJavaClassMgr : CSharpSingletion<AndroidJavaClassMgr>
{
    public AndroidJavaObject GetCurrentActivity()
    {
        return new AndroidJavaClass("com.unity3d.player.UnityPlayer").GetStatic<AndroidJavaObject>("currentActivity");
    }
}
