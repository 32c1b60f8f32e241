/*
 * Lets objects subscribe callbacks to named events and broadcasts an optional argument to them.
 * Subscriptions are kept per event, keyed by the NotificationName member's string form. Each one
 * is tagged with the registering object, so RemoveObserver can drop all of one object's callbacks
 * at once.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Norvario.SDK
{
    public class NotificationCenter
    {

        private static NotificationCenter m_Instance;
        /// <summary>
        /// Keyed by enumName.ToString(), for example "RefreshGlod"; lists emptied by RemoveObserver
        /// stay in the map.
        /// </summary>
        Dictionary<string, List<NotCenterStruct>> notifyDic = new Dictionary<string, List<NotCenterStruct>>();

        /// <summary>
        /// 消息中心管理器
        /// </summary>
        public NotificationCenter()
        {
        }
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
        /// 注册通知
        /// </summary>
        /// <param name="action">委托</param>
        /// <param name="regTaget">通知类</param>
        /// <param name="enumName">通知名称</param>
        public void addObserver(Action<object> action, object regTaget, NotificationName enumName)
        {
            string notifyName = enumName.ToString();
            NotCenterStruct notCenter;
            notCenter.regTaget = regTaget;
            notCenter.action = action;
            // There is no duplicate check: registering the same action twice makes it run twice
            // per broadcast.
            if (notifyDic.ContainsKey(notifyName))
            {
                notifyDic[notifyName].Add(notCenter);
            }
            else
            {
                List<NotCenterStruct> tempList = new List<NotCenterStruct>();
                tempList.Add(notCenter);
                notifyDic.Add(notifyName, tempList);
            }
        }
        /// <summary>
        /// 移除通知
        /// </summary>
        /// <param name="regTaget"></param>
        public void RemoveObserver(object regTaget)
        {
            foreach (var item in notifyDic)
            {
                List<NotCenterStruct> actionList = item.Value;
                // Walks backwards so RemoveAt doesn't shift an unvisited entry into the current
                // index; regTaget is matched by reference, across every event name.
                for (int i = actionList.Count - 1; i >= 0; i--)
                {
                    if (actionList[i].regTaget == regTaget)
                    {
                        actionList.RemoveAt(i);
                    }
                }
            }
        }
        /// <summary>
        /// 触发通知
        /// </summary>
        /// <param name="enumName">通知名称</param>
        public void DoNotificationCenter(NotificationName enumName, object args = null)
        {
            string notifyName = enumName.ToString();
            if (notifyDic.ContainsKey(notifyName))
            {
                // Iterates a copy, so a listener that adds or removes observers during the
                // broadcast doesn't disturb this loop; a name with no entry does nothing.
                new List<NotCenterStruct>(notifyDic[notifyName]).ForEach(listener => { listener.action(args); });
            }
        }

    }

    public enum NotificationName
    {
        RefreshGlod,
        RefreshLanguage
    }

    public struct NotCenterStruct
    {
        public object regTaget;
        public Action<object> action;
    }
}
