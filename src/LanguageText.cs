/*
 * Keeps a Text label in the chosen language, resetting its key on enable, on start and on each
 * RefreshLanguage notice.
 */
using UnityEngine;

using UnityEngine.UI;

public class LanguageText : MonoBehaviour {

    public string m_LanguageKey;

    Text m_Text;
	// Use this for initialization
	void Start () {
        NotificationCenter.Instance.addObserver(Refresh, this, NotificationName.RefreshLanguage);
        m_Text = gameObject.GetComponent<Text>();
        Refresh(null);
    }

    void OnEnable()
    {
        Refresh(null);
    }

    void OnDestroy()
    {
        NotificationCenter.Instance.RemoveObserver(this);
    }

    void Refresh(object obj)
    {
        // The first OnEnable runs before Start, while m_Text is still null.
        if (m_Text != null)
        {
            m_Text.SetText(m_LanguageKey);
        }
    }
}
