/*
 * Runs coroutines for code that is not a MonoBehaviour by hosting them on the GameManager object.
 * Named coroutines are kept in a dictionary, so starting one under a name already in use stops the
 * old one first. DelayStart runs an action after a wait without tracking it, so it cannot be
 * stopped by name.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 携程管理类
/// </summary>
public class CoroutineManager : MonoBehaviour
{
    private static CoroutineManager m_Instance;

    private Dictionary<string, Coroutine> m_Coroutines = new Dictionary<string, Coroutine>();

    public static CoroutineManager Instance
    {
        get
        {
            if (m_Instance == null)
            {
                // Added to GameManager's object on first use, so GameManager.Instance must already
                // be set. These coroutines stop if that object is destroyed or deactivated.
                m_Instance = GameManager.Instance.gameObject.AddComponent<CoroutineManager>();
            }

            return m_Instance;
        }
    }

    /// <summary>
    /// 增加一个携程
    /// </summary>
    /// <param name="name"></param>
    /// <param name="action"></param>
    public void AddCoroutine(string name, IEnumerator action)
    {
        RemoveCoroutine(name);

        Coroutine coroutine = StartCoroutine(action);

        // A finished coroutine stays in the dictionary until it is removed or replaced by name.
        m_Coroutines.Add(name, coroutine);
    }

    /// <summary>
    /// 删除一个携程
    /// </summary>
    /// <param name="name"></param>
    public void RemoveCoroutine(string name)
    {
        Coroutine coroutine = null;
        if (m_Coroutines.TryGetValue(name, out coroutine))
        {
            StopCoroutine(coroutine);
            m_Coroutines.Remove(name);
        }
    }

    /// <summary>
    /// 按顺序执行
    /// </summary>
    public void DelayStart(int Frame, System.Action Action)
    {
        StartCoroutine(Delay(Frame,Action));
    }
    public void DelayStart(float Time, System.Action Action)
    {
        StartCoroutine(Delay(Time,Action));
    }
    IEnumerator Delay(int Frame, System.Action Action)
    {
        for (int i = 0; i < Frame; i++)
            yield return null;
        Action.Invoke();
    }
    IEnumerator Delay(float Time, System.Action Action)
    {
        // Uses scaled time, so GameTimeScale stretches or shrinks this delay.
        yield return new WaitForSeconds(Time);
        Action.Invoke();
    }
}
