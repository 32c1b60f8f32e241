/*
 * Plays background music on one AudioSource and one-shot effects on another, caching clips from
 * the sounds asset bundle in two dictionaries keyed by name. The Instance getter adds the
 * component to GameManager's object on first use. Init must run before any playback, because it
 * creates the listener and the sources. Every play method returns early while
 * GameDataManager.IsOpenSound is false, so nothing is loaded or played while sound is off.
 */
using System.Collections.Generic;
using UnityEngine;
using Norvario.SDKAsset;

public class SoundManager : MonoBehaviour
{
    private static SoundManager m_Instance;
    public static SoundManager Instance
    {
        get
        {
            if (m_Instance == null)
                m_Instance = GameManager.Instance.gameObject.AddComponent<SoundManager>();
            return m_Instance;
        }
    }
    public AudioListener m_AudioListener;
    public AudioSource m_ASBGM;
    public AudioSource m_ASBGM2;
    public AudioSource m_ASEffect;

    string m_NowPlayBgName;

    /// <summary>
    /// The music clip cache, filled by the async loaders and by synchronous loads on a cache miss.
    /// m_ACEffectDic does the same for effects.
    /// </summary>
    Dictionary<string, AudioClip> m_ACDic = new Dictionary<string, AudioClip>();
    Dictionary<string, AudioClip> m_ACEffectDic = new Dictionary<string, AudioClip>();
    /// <summary>
    /// The current track number, 1 to 5, in the detective rotation.
    /// </summary>
    int detectiveIndex;

    #region Unity2023写法
    public void Init()
    {
        m_AudioListener = gameObject.AddComponent<AudioListener>();
        m_ASBGM = gameObject.AddComponent<AudioSource>();
        m_ASBGM2 = gameObject.AddComponent<AudioSource>();
        m_ASBGM2.loop = true;

        m_ASEffect = gameObject.AddComponent<AudioSource>();
        m_ASBGM.loop = true;
        // playOnAwake is turned off on all three sources so nothing sounds before an explicit Play
        // call.
        m_ASBGM2.playOnAwake = m_ASEffect.playOnAwake = m_ASBGM.playOnAwake = false;

        // Init only preloads dierole_s, asynchronously, and caches it under the loaded asset's
        // name.
        LoadFinishCallBack loadFinishCall = delegate (Object asset)
        {
            lock (m_ACDic)
            {
                if (!m_ACDic.ContainsKey(asset.name))
                {
                    m_ACDic.Add(asset.name, asset as AudioClip);
                }
            }
        };
        StartCoroutine(
          AssetBundleManager.Instance.LoadAssetAsync<AudioClip>(
              AssetBundleNames.sounds, "dierole_s", loadFinishCall
              )
          );


    }

    public void PlayBGM(SoundName SoundName, bool isLoop = true)
    {
        if (!GameDataManager.IsOpenSound)
            return;

        AudioClip asset;
        // On a cache miss the clip loads synchronously from the bundle and is cached under the
        // enum value's name.
        if (!m_ACDic.TryGetValue(SoundName.ToString(), out asset))
        {
            asset = AssetBundleManager.Instance.LoadAsset<AudioClip>(AssetBundleNames.sounds, SoundName.ToString());
            m_ACDic.Add(SoundName.ToString(), asset);
        }
        if (m_ASBGM.isPlaying)
        {
            // If the same clip and name are already playing, nothing restarts, so repeated calls
            // keep the track's position.
            if (m_ASBGM.clip == asset && m_NowPlayBgName == SoundName.ToString())
            {
                return;
            }
            m_ASBGM.clip = asset;
            m_ASBGM.Stop();
            m_ASBGM.Play();
            m_ASBGM.loop = isLoop;
            m_NowPlayBgName = SoundName.ToString();
        }
        else
        {
            if (!GameDataManager.IsOpenSound)
            {
                if (m_NowPlayBgName == SoundName.ToString())
                {
                    return;
                }
            }
            m_ASBGM.clip = asset;
            m_NowPlayBgName = SoundName.ToString();
            m_ASBGM.Stop();
            m_ASBGM.Play();
            m_ASBGM.loop = isLoop;
        }
    }

    /// <summary>
    /// 异步播放音效
    /// </summary>
    /// <param name="soundName"></param>
    public void PlayBGMAsync(SoundName soundName, bool isLoop = true)
    {
        if (!GameDataManager.IsOpenSound) return;
        if (soundName == SoundName.none)
            return;


        AudioClip clip;
        // The callback caches the loaded clip under the asset's own name and plays it through the
        // string overload while holding the lock. That overload checks IsOpenSound again, so a
        // clip that arrives after sound was turned off stays silent.
        LoadFinishCallBack loadFinishCall = delegate (Object asset)
        {
            lock (m_ACDic)
            {
                if (!m_ACDic.ContainsKey(asset.name))
                {
                    m_ACDic.Add(asset.name, asset as AudioClip);
                }
                PlayBGM(asset.name, isLoop);
            }
        };
        // On a cache hit the track plays at once. On a miss it plays only after the async load
        // finishes.
        if (!m_ACDic.TryGetValue(soundName.ToString(), out clip))
        {
            StartCoroutine(
              AssetBundleManager.Instance.LoadAssetAsync<AudioClip>(
                  AssetBundleNames.sounds, soundName.ToString(), loadFinishCall
                  )
                  );
        }
        else
        {
            PlayBGM(soundName, isLoop);
        }
    }

    public void PlayBGM(string SoundName, bool isLoop = true)
    {
        if (!GameDataManager.IsOpenSound)
            return;

        AudioClip asset;
        if (!m_ACDic.TryGetValue(SoundName, out asset))
        {
            asset = AssetBundleManager.Instance.LoadAsset<AudioClip>(AssetBundleNames.sounds, SoundName);
            m_ACDic.Add(SoundName, asset);
        }
        if (m_ASBGM.isPlaying)
        {
            if (m_ASBGM.clip == asset && m_NowPlayBgName == SoundName.ToString())
            {
                return;
            }
            m_ASBGM.clip = asset;
            m_NowPlayBgName = SoundName.ToString();
            m_ASBGM.Stop();
            m_ASBGM.Play();
            m_ASBGM.loop = isLoop;
        }
        else
        {
            m_ASBGM.clip = asset;
            if (!GameDataManager.IsOpenSound)
            {
                if (m_NowPlayBgName == SoundName.ToString())
                {
                    return;
                }
            }
            m_NowPlayBgName = SoundName.ToString();
            m_ASBGM.Stop();
            m_ASBGM.Play();
            m_ASBGM.loop = isLoop;
        }
    }


    public void PlayDetectiveBGM()
    {
        // The integer form of Random.Range excludes the upper bound, so index is 1 to 5, which
        // matches the wrap in PlayNextDetectiveBGM.
        int index = UnityEngine.Random.Range(1, 6);
        PlayBGM("zhentanshi" + index);
        StopBGM2();
        detectiveIndex = index;
    }

    public void PlayNextDetectiveBGM()
    {
        // Steps through the rotation and wraps after 5, for example 4 to 5 to 1.
        detectiveIndex++;
        if (detectiveIndex > 5)
        {
            detectiveIndex = 1;
        }

        PlayBGM("zhentanshi" + detectiveIndex);

        StopBGM2();
    }

    public void LoadDetectiveBGM()
    {
        // Must run before any of zhentanshi1 to zhentanshi5 is cached, because Dictionary.Add
        // throws on a duplicate key.
        for (int i = 1; i < 6; i++)
        {
            string aName = "zhentanshi" + i;

            AudioClip asset = AssetBundleManager.Instance.LoadAsset<AudioClip>(AssetBundleNames.sounds, aName);
            m_ACDic.Add(aName, asset);
        }
    }

    public void PlayEffect(SoundName SoundName)
    {
        if (!GameDataManager.IsOpenSound)
            return;


        AudioClip asset;
        if (!m_ACEffectDic.TryGetValue(SoundName.ToString(), out asset))
        {
            asset = AssetBundleManager.Instance.LoadAsset<AudioClip>(AssetBundleNames.sounds, SoundName.ToString());
            m_ACEffectDic.Add(SoundName.ToString(), asset);
        }
        // PlayOneShot lets effects overlap on the shared source without changing its clip.
        m_ASEffect.PlayOneShot(asset);
    }

    public void PlayEffect(string SoundName)
    {
        if (!GameDataManager.IsOpenSound)
            return;

        AudioClip asset;
        if (!m_ACEffectDic.TryGetValue(SoundName, out asset))
        {
            asset = AssetBundleManager.Instance.LoadAsset<AudioClip>(AssetBundleNames.sounds, SoundName);
            m_ACEffectDic.Add(SoundName, asset);
        }
        m_ASEffect.PlayOneShot(asset);
    }

    public void PlayClickEffect()
    {
        if (!GameDataManager.IsOpenSound)
            return;


        AudioClip asset;
        if (!m_ACEffectDic.TryGetValue(SoundName.button.ToString(), out asset))
        {
            asset = AssetBundleManager.Instance.LoadAsset<AudioClip>(AssetBundleNames.sounds, SoundName.button.ToString());
            m_ACEffectDic.Add(SoundName.button.ToString(), asset);
        }
        m_ASEffect.PlayOneShot(asset);
    }

    /// <summary>
    /// Plays whatever clip m_ASBGM already holds; it does not choose a track.
    /// </summary>
    public void PlayBGM()
    {
        if (!GameDataManager.IsOpenSound)
            return;
        if (m_ASBGM != null)
        {
            m_ASBGM.Play();
        }
    }

    public void PlayBGM2Async(SoundName soundName)
    {
    }

    public void PlayBGM2(string SoundName)
    {
    }

    public void PauseBGM()
    {
        if (m_ASBGM != null)
        {
            m_ASBGM.Pause();
        }
    }

    public void StopBGM()
    {
        if (m_ASBGM != null)
        {
            m_ASBGM.Stop();
        }
    }

    public void PauseBGM2()
    {
    }

    public void StopBGM2()
    {
    }

    public void PlayBGM2()
    {
    }
    #endregion
    /// <summary>
    /// A static shortcut. Instance creates the component if needed, but Init must already have run
    /// so that m_ASEffect exists.
    /// </summary>
    public static void PlayClick()
    {
        Instance.PlayClickEffect();

    }

}
