/*
 * On click, plays the configured sound effect at once and, 0.1 s later, requests the configured
 * background music through `PlayBGMAsync`.
 */
using UnityEngine.EventSystems;
using UnityEngine;

public class ClickSound : MonoBehaviour,IPointerClickHandler
{
    public SoundName m_EffectSoundName;
    public SoundName m_BgSoundName;

    public void OnPointerClick(PointerEventData eventData)
    {
        SoundManager.Instance.PlayEffect(m_EffectSoundName);
        CoroutineManager.Instance.DelayStart(0.1f, delegate ()
        {
            SoundManager.Instance.PlayBGMAsync(m_BgSoundName, true);
        });
    }
}
