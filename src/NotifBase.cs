/*
 * When destroyed, removes every NotificationCenter registration made with this component as the
 * owner.
 */
using UnityEngine;

public class NotifBase : MonoBehaviour
{
    //在嵌套结构中 需要在 onDestroy中调用该方法,否则会取消不掉 
    private void OnDestroy()
    {
        NotificationCenter.Instance.RemoveObserver(this);
    }
}
