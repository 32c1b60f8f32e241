/*
 * Displays the gold amount from `GameDataManager.Gold`, refreshed on the `RefreshGlod`
 * notification and whenever the object is enabled. Clicking it, if the object has a `Button`,
 * plays the click sound and opens the store with type 1.
 */
using UnityEngine;
using UnityEngine.UI;

public class GoldItem : NotifBase
{

    public Text m_GlodText;

    private void Awake()
    {
        NotificationCenter.Instance.addObserver(RefreshGlod, this, NotificationName.RefreshGlod);
    }

    void Start()
    {
        Button button = this.gameObject.GetComponent<Button>();
        if (button != null)
        {
            button.onClick.AddListener(delegate ()
            {
                SoundManager.PlayClick();
                Window_Store.OpenWindow().OpenType(1);
            });
        }
    }


    void RefreshGlod(object obj)
    {
        var gold = GameDataManager.Gold;
        m_GlodText.text = gold.ToString();
    }
    void OnEnable()
    {
        RefreshGlod(null);
    }
}
