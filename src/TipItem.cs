/*
 * Displays the hint count from `GameDataManager.TipNum`, refreshed on the `RefreshTipNum`
 * notification and on enable. It shows "∞" instead when the `BuyAllTip` setting is on. Clicking
 * it, if the object has a `Button`, opens the store with type 2.
 */
using UnityEngine;
using UnityEngine.UI;

public class TipItem : NotifBase
{

    public Text m_TipNumText;

    private void Awake()
    {
        NotificationCenter.Instance.addObserver(RefreshTip, this, NotificationName.RefreshTipNum);
    }

    void Start()
    {
        Button button = this.gameObject.GetComponent<Button>();
        if (button != null)
        {
            button.onClick.AddListener(delegate ()
            {
                SoundManager.PlayClick();
                Window_Store.OpenWindow().OpenType(2);
            });
        }
    }


    void RefreshTip(object obj)
    {
        var tipNum = GameDataManager.TipNum;
        if (GameDataManager.GetSetttingData("BuyAllTip", false))
        {
            m_TipNumText.text = "∞";
        }
        else
        {
            m_TipNumText.text = tipNum.ToString();
        }
    }
    void OnEnable()
    {
        RefreshTip(null);
    }
}
