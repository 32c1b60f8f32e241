/*
 * Creates, caches and routes UI windows keyed by the WindowName enum. Init starts one async
 * asset-bundle load per enum name and caches each prefab under its asset name. OpenWindow falls
 * back to a synchronous load when a prefab is not cached yet. It instantiates the window once
 * under the UI panel that matches its depth and reuses that instance afterwards. CloseWindow only
 * hides a cached window, while DestroyWindow removes it from the cache so the next OpenWindow
 * builds a fresh one.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class WindowManager : MonoBehaviour
{
    private static WindowManager m_Instance;
    /// <summary>
    /// Live window instances, one per WindowName. An entry exists from the first OpenWindow until
    /// DestroyWindow.
    /// </summary>
    private Dictionary<WindowName, WindowBase> m_WindowDic = new Dictionary<WindowName, WindowBase>();
    /// <summary>
    /// Prefabs keyed by asset name. That name must equal the WindowName string, or OpenWindow's
    /// lookup misses and loads the prefab again.
    /// </summary>
    private Dictionary<string, GameObject> m_WindowPrefabDic = new Dictionary<string, GameObject>();

    public static WindowManager Instance
    {
        get
        {
            // The manager is created lazily on first access by attaching it to the GameManager
            // object, so GameManager.Instance must already exist.
            if (m_Instance == null)
            {
                m_Instance = GameManager.Instance.gameObject.AddComponent<WindowManager>();
            }
            return m_Instance;
        }
    }

    //预加载所有窗口
    public void Init()
    {
        LoadFinishCallBack onLoaded = asset =>
        {
            lock (m_WindowPrefabDic)
            {
                // Skips a name that is already cached, for example when OpenWindow loaded it
                // synchronously before the async load finished. Without this check, Add would
                // throw on the duplicate key.
                if (m_WindowPrefabDic.ContainsKey(asset.name))
                    return;

                m_WindowPrefabDic.Add(asset.name, asset as GameObject);
            }
        };

        string[] names = Enum.GetNames(typeof(WindowName));
        for (int i = 0; i < names.Length; i++)
        {
            StartCoroutine(AssetBundleManager.Instance.LoadAssetAsync<GameObject>(AssetBundleNames.prefabs, names[i], onLoaded));
        }
    }

    public T OpenWindow<T>(WindowName Name) where T : WindowBase
    {
        WindowBase window;
        if (!m_WindowDic.TryGetValue(Name, out window))
        {
            GameObject prefab;
            lock (m_WindowPrefabDic)
            {
                if (!m_WindowPrefabDic.TryGetValue(Name.ToString(), out prefab))
                {
                    prefab = AssetBundleManager.Instance.LoadAsset<GameObject>(AssetBundleNames.prefabs, Name.ToString());
                    m_WindowPrefabDic.Add(Name.ToString(), prefab);
                }
            }

            // The parent panel comes from the window's own m_Depth, used as an index into
            // UIRoot.m_WindowPanels. Passing false keeps the prefab's local layout.
            window = Instantiate(prefab).GetComponent<WindowBase>();
            window.transform.SetParent(UIRoot.Instance.m_WindowPanels[(int)window.m_Depth], false);
            m_WindowDic.Add(Name, window);
            window.Init(Name);
        }

        // Open runs on every call, including when the window is reused. The cast throws if T does
        // not match the window's component type.
        window.Open();
        return (T)window;
    }

    public void CloseWindow(WindowName Name)
    {
        WindowBase window;
        if (!m_WindowDic.TryGetValue(Name, out window))
        {
            Debug.LogWarning("不存在可关闭窗口：" + Name.ToString());
            return;
        }

        window.Close();
    }

    public void DestroyWindow(WindowName Name)
    {
        WindowBase window;
        if (!m_WindowDic.TryGetValue(Name, out window))
        {
            Debug.LogWarning("不存在可关闭窗口：" + Name.ToString());
            return;
        }

        m_WindowDic.Remove(Name);
        Destroy(window.gameObject);
    }

    public void CloseAllWindow()
    {
        foreach (KeyValuePair<WindowName, WindowBase> item in m_WindowDic)
        {
            CloseWindow(item.Key);
        }
    }

    public T GetWindow<T>(WindowName Name) where T : WindowBase
    {
        WindowBase window;
        if (!m_WindowDic.TryGetValue(Name, out window))
        {
            Debug.LogWarning("不存在已打开窗口：" + Name.ToString());
            return null;
        }

        return (T)window;
    }
}
