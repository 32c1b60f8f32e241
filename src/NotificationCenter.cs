/*
 * Routes named events from senders to registered callbacks without either side referencing the
 * other. A listener registers a callback with an owner object under a NotificationName, and the
 * enum member's name becomes the key. DoNotificationCenter calls every callback under that key in
 * registration order, passing one object argument. Owners must call RemoveObserver, as NotifBase
 * does on destroy, or their callbacks stay in the lists and keep being called.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

/// <summary>
/// 消息监听
/// </summary>
public class NotificationCenter
{
    /// <summary>
    /// Static and created lazily, so registrations outlive scene changes until they are removed.
    /// </summary>
    private static NotificationCenter m_Instance;
    //1,消息监听队列
    private Dictionary<string, List<NotCenterStruct>> notifyDic = new Dictionary<string, List<NotCenterStruct>>();

    /// <summary>
    /// 单例 NotificationCenter
    /// </summary>
    public static NotificationCenter Instance
    {
        get
        {
            if (m_Instance == null)
            {
                m_Instance = new NotificationCenter();
            }
            return m_Instance;
        }
    }

    /// <summary>
    /// 绑定监听 action回调的参数类型：object 
    /// </summary>
    /// <param name="action"></param>
    /// <param name="regTaget"></param>
    /// <param name="enumName"></param>
    public void addObserver(Action<object> action, object regTaget, NotificationName enumName)
    {
        string RegNotifyName = enumName.ToString();
        //1,构造实例
        NotCenterStruct ndStruct;
        // Duplicates are not checked, so a callback registered twice runs twice on each broadcast.
        ndStruct.regTaget = regTaget;
        ndStruct.action = action;
        //2,注册的广播已经存在    
        if (notifyDic.ContainsKey(RegNotifyName))
        {
            notifyDic[RegNotifyName].Add(ndStruct);
        }
        else
        {
            //2,添加新的广播注册
            List<NotCenterStruct> itemList = new List<NotCenterStruct>();
            itemList.Add(ndStruct);
            notifyDic.Add(RegNotifyName, itemList);
        }

    }

    /// <summary>
    /// 取消某个对象的监听
    /// </summary>
    /// <param name="regTaget"></param>
    public void RemoveObserver(object regTaget)
    {
        // Owners are compared by reference, so only entries registered with this exact object are
        // removed. Lists that become empty, and their keys, are kept.
        foreach (var item in notifyDic)
        {
            List<NotCenterStruct> items = item.Value;
            // Walks backward so that RemoveAt does not skip the entry that follows a removed one.
            for (int i = items.Count - 1; i >= 0; i--)
            {
                if (items[i].regTaget == regTaget)
                {
                    items.RemoveAt(i);
                }
            }
        }
    }

    /// <summary>
    /// 广播通知观察者
    /// </summary>
    /// <param name="enumName"></param>
    /// <param name="args"></param>
    public void DoNotificationCenter(NotificationName enumName,object args = null)
    {
        string RegNotifyName = enumName.ToString();
        //1,注册的广播已经存在
        if (notifyDic.ContainsKey(RegNotifyName))
        {
            // Walks a copy taken at the start, so observers removed or added during the broadcast
            // neither make it skip a listener nor join this broadcast.
            List<NotCenterStruct> listeners = new List<NotCenterStruct>(notifyDic[RegNotifyName]);
            for (int i = 0; i < listeners.Count; i++)
            {
                NotCenterStruct ndStruct = listeners[i];
                // Entries with a null owner stay in the list but are never called.
                if (ndStruct.regTaget != null)
                {
                    ndStruct.action(args);
                }
            }
        }
    }

}
