/*
 * Loads Unity AssetBundles from a per-platform folder under StreamingAssets, then loads assets and
 * scenes once their bundle is present. AssetBundleManager keeps two maps keyed by bundle name, one
 * for pending async create requests and one for finished bundles, and Update moves each finished
 * request from the first to the second every frame. Init must run before any load, because it sets
 * the folder path that every load appends the bundle name to. The operation classes wrap Unity's
 * async requests as IEnumerator so a coroutine can yield on them; IsDown both reports completion
 * and fires the optional callback.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;


// 加载资源的委托
public delegate void LoadFinishCallBack(UnityEngine.Object Object);
/// <summary>
/// MoveNext returns true while not done, so a coroutine yielding this object resumes each frame
/// until IsDown turns true; Current exposes the progress as a boxed float.
/// </summary>
public abstract class LoadOperationBase : IEnumerator
{
	public abstract bool IsDown ();
	public abstract float GetPrograss ();

	public object Current {
		get {
			return GetPrograss ();
		}
	}

	public virtual bool MoveNext ()
	{
		return !IsDown ();
	}

	public virtual void Reset ()
	{
		
	}
}

public abstract class LoadAssetOperationBase : LoadOperationBase
{
	public abstract T GetAsset<T> () where T : UnityEngine.Object;
}

public class LoadAssetOperation : LoadAssetOperationBase
{
	protected AssetBundleRequest m_Request;
	protected LoadFinishCallBack m_CallBack;

	public LoadAssetOperation (AssetBundleRequest Request)
	{
		m_Request = Request;
	}

	public LoadAssetOperation (AssetBundleRequest Request, LoadFinishCallBack CallBack)
	{
		m_Request = Request;
		m_CallBack = CallBack;
	}

	public override float GetPrograss ()
	{
		return m_Request.progress;
	}

	/// <summary>
	/// The callback runs on every call that finds the request done, not just once; a coroutine
	/// stops after the first true, but any further polling triggers it again.
	/// </summary>
	public override bool IsDown ()
	{
		if (m_Request.isDone) {
			if (m_CallBack != null) {
				m_CallBack (m_Request.asset);
			}
			return true;
		}
		return false;
	}

	/// <summary>
	/// Uses an as-cast, so an asset of a type other than T yields null.
	/// </summary>
	public override T GetAsset<T> ()
	{
		return m_Request.asset as T;
	}
}

// 加载场景的异步操作
public class LoadLevelOperation : LoadOperationBase
{
	protected AsyncOperation m_Request;
	protected Action m_CallBack;

	/// <summary>
	/// The scene load starts here in the constructor, not when the operation is first polled.
	/// </summary>
	public LoadLevelOperation (string LevelName, LoadSceneMode LoadMode, Action CallBack)
	{
		m_Request = SceneManager.LoadSceneAsync (LevelName, LoadMode);
		m_CallBack = CallBack;
	}

	public override float GetPrograss ()
	{
		return m_Request.progress;
	}

	public override bool IsDown ()
	{
		if (m_Request.isDone) {
			if (m_CallBack != null) {
				m_CallBack ();
			}
			return true;
		}
		return false;
	}
}

/// <summary>
/// AssetBundle 的一些类
/// </summary>
public class LoadedAssetBundle
{
	public AssetBundle m_AssetBundle{ get; set; }

	public LoadedAssetBundle (AssetBundle AssetBundle)
	{
		m_AssetBundle = AssetBundle;
	}
}

/// <summary>
/// AssetBundle的管理器
/// </summary>
public class AssetBundleManager : MonoBehaviour
{
	private static AssetBundleManager m_Instance;
	/// <summary>
	/// Created lazily by adding the component to GameManager's game object, which is also where its
	/// Update runs.
	/// </summary>
	public static AssetBundleManager Instance {
		get {
			if (m_Instance == null) {
				m_Instance = GameManager.Instance.gameObject.AddComponent<AssetBundleManager> ();
			}
			return m_Instance;
		}
	}

	/// <summary>
	/// True while any async bundle request has not yet been moved into the loaded map by Update.
	/// </summary>
	public bool IsLoadAseetBundle{ get { return m_AssetBundleRequests.Count > 0; } }

	public const string AssetBundlesFodlerName = "AssetBundles";
	private string m_LoadingAssetPath;
	private AssetBundleManifest m_AssetBundleManifest;

	private Dictionary<AssetBundleNames, LoadedAssetBundle> m_LoadedAssetBundles = new Dictionary<AssetBundleNames, LoadedAssetBundle> ();

	/// <summary>
	/// A name sits here only while its request is pending; Update adds it to m_LoadedAssetBundles
	/// and then removes it from here.
	/// </summary>
	private Dictionary<AssetBundleNames, AssetBundleCreateRequest> m_AssetBundleRequests = new Dictionary<AssetBundleNames, AssetBundleCreateRequest> ();

    /// <summary>
    /// Gives both the folder name and the manifest name for the running player; any other platform,
    /// including the editor, gets null.
    /// </summary>
    public static string GetPlatformName()
    {
        switch (Application.platform)
        {
            case RuntimePlatform.Android:
                return "Android";
            case RuntimePlatform.IPhonePlayer:
                return "iOS";
            case RuntimePlatform.WebGLPlayer:
                return "WebGL";
            case RuntimePlatform.WindowsPlayer:
                return "Windows";
            case RuntimePlatform.OSXPlayer:
                return "OSX";
            default:
                break;
        }
        return null;
    }



    public bool GetLoadedAssetBundle(AssetBundleNames AssetBundleName, out LoadedAssetBundle LoadedAssetBundle)
	{
		LoadedAssetBundle = null;
		if (m_LoadedAssetBundles.TryGetValue(AssetBundleName, out LoadedAssetBundle) == false)
			return false;

		return true;
	}

	// 初始化
	public void Init()
	{
		//文件夹路径
		m_LoadingAssetPath = Path.Combine(Application.streamingAssetsPath, AssetBundlesFodlerName);
		//平台文件路径
		m_LoadingAssetPath = Path.Combine(m_LoadingAssetPath, GetPlatformName()) + "/";
		// The manifest bundle sits in the platform folder and is named after the platform, so on
		// Android the path ends in AssetBundles/Android/Android; its main asset is cast to
		// AssetBundleManifest.
		m_AssetBundleManifest = AssetBundle.LoadFromFile(m_LoadingAssetPath + GetPlatformName()).mainAsset as AssetBundleManifest;
	}

	/// <summary>
	/// Returns null when the bundle is already loaded and the existing request when one is pending,
	/// so repeated calls start at most one load per name.
	/// </summary>
	public AssetBundleCreateRequest LoadAssetBundleAsync(AssetBundleNames assetBundleName)
	{
        //已经加载则不需要加载
        if (m_LoadedAssetBundles.ContainsKey(assetBundleName))
        {
            return null;
        }

        AssetBundleCreateRequest request;
        //如果正在加载中则返回当前的请求
        if (m_AssetBundleRequests.TryGetValue(assetBundleName, out request))
        {
            return request;
        }

        //异步
        request = AssetBundle.LoadFromFileAsync(m_LoadingAssetPath + assetBundleName);
        // The path is the folder set by Init plus the name's string form; Update later moves the
        // finished request into the loaded map.
        m_AssetBundleRequests.Add (assetBundleName, request);

        return request;
    }

	//加载 AssetBundle
	public void LoadAssetBundle(AssetBundleNames assetBundleName)
	{
        //已经加载则不需要加载
        if (m_LoadedAssetBundles.ContainsKey(assetBundleName))
        {
            return;
        }

        //如果正在加载中则返回
        AssetBundleCreateRequest request;
        // If an async request is pending this returns without loading, so the bundle can't be used
        // until Update has moved it.
        if (m_AssetBundleRequests.TryGetValue(assetBundleName, out request))
        {
            return;
        }

        //同步
        AssetBundle bundle = AssetBundle.LoadFromFile(m_LoadingAssetPath + assetBundleName);
        m_LoadedAssetBundles.Add(assetBundleName, new LoadedAssetBundle(bundle));
    }

	/// <summary>
	/// Finished keys are gathered first and removed after the loop, because removing from a
	/// Dictionary while enumerating it throws.
	/// </summary>
	private void Update()
	{
		//异步中的处理
		var keys = new List<AssetBundleNames>();
		foreach (var request in m_AssetBundleRequests)
		{
			if (request.Value.isDone)
			{
				//加载异步
                m_LoadedAssetBundles.Add(request.Key, new LoadedAssetBundle(request.Value.assetBundle));

                keys.Add(request.Key);
			}
		}

        //已经加载的请求移除
        for (int Ind = 0; Ind < keys.Count; Ind++)
		{
			m_AssetBundleRequests.Remove(keys[Ind]);
		}
    }

	//同步加载
	public T LoadAsset<T>(AssetBundleNames AssetBundleName, string AssetName) where T : UnityEngine.Object
	{
		LoadedAssetBundle assetBundle;
		// Logs and returns null only when the bundle isn't in the loaded map; a bundle still
		// pending counts as missing.
		if (GetLoadedAssetBundle (AssetBundleName, out assetBundle)) {
			return assetBundle.m_AssetBundle.LoadAsset<T> (AssetName);
		}
		Debug.LogError ("There is no asset with name \"" + AssetName + "\" in loadedAssetBundle " + AssetBundleName);
		return default(T);
	}

	//异步加载
	public LoadAssetOperationBase LoadAssetAsync<T>(AssetBundleNames AssetBundleName, string AssetName, LoadFinishCallBack CallBack = null) where T : UnityEngine.Object
	{
		// Stays null, with nothing logged, when the bundle isn't loaded, so callers must check it
		// before yielding on the result.
		LoadAssetOperationBase loadOperation = null;

		LoadedAssetBundle assetBundle;
		if (GetLoadedAssetBundle (AssetBundleName, out assetBundle)) {
			loadOperation = new LoadAssetOperation (assetBundle.m_AssetBundle.LoadAssetAsync<T> (AssetName), CallBack);
		}

		return loadOperation;
	}

	//加载场景
	public void LoadLevel(AssetBundleNames AssetBundleName, string LevelName, LoadSceneMode LoadMode = LoadSceneMode.Single)
	{
		// The bundle check only gates the call; the scene itself is loaded by name through
		// SceneManager.
		if (m_LoadedAssetBundles.ContainsKey (AssetBundleName)) {
			SceneManager.LoadScene (LevelName, LoadMode);
		} else {
			Debug.LogError("There is no AssetBundle with name \"" + AssetBundleName);
		}
	}

	//异步加载场景
	public LoadOperationBase LoadLevelAsync(AssetBundleNames AssetBundleName, string LevelName, LoadSceneMode LoadMode = LoadSceneMode.Single, Action CallBack = null)
	{
		LoadOperationBase loadOperation = null;

		if (m_LoadedAssetBundles.ContainsKey (AssetBundleName)) {
			loadOperation = new LoadLevelOperation (LevelName, LoadMode, CallBack);
		} else {
			Debug.LogError ("There is no AssetBundle with name \"" + AssetBundleName);
		}

		return loadOperation;
	}
}
