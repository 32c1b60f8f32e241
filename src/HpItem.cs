/*
 * Shows stamina as "current/max", or "∞" when the `BuyAllHP` setting is on. It also runs a refill
 * countdown that is visible only while stamina is below maximum. The text updates on the
 * `RefreshHP` notification and on enable, and the countdown is rechecked once per second from
 * `Update`. Clicking it, if the object has a `Button`, opens the store with type 0.
 */
using UnityEngine;
using UnityEngine.UI;
using Norvario.SDK;

public class HpItem : NotifBase
{

    public Text m_Text;
    public Text m_TimeText;
    public GameObject m_TimeObj;
    /// <summary>
    /// Tracks whether the countdown object was last shown, so `FunUpdate` toggles it only on a
    /// change.
    /// </summary>
    private bool isShowTime;
    /// <summary>
    /// Seconds until the next `FunUpdate`. It starts at 0, so the first eligible frame runs one
    /// immediately.
    /// </summary>
    private float OnceTimer;


    private void Awake()
    {
        NotificationCenter.Instance.addObserver(RefreshHP, this, NotificationName.RefreshHP);
    }

    void Start()
    {
        Button button = this.gameObject.GetComponent<Button>();
        if (button != null)
        {
            button.onClick.AddListener(delegate ()
            {
                SoundManager.PlayClick();                
                Window_Store.OpenWindow().OpenType(0);
            });
        }
    }


    void RefreshHP(object obj)
    {
        // With unlimited stamina bought, the countdown is hidden and the number is replaced by the
        // infinity sign.
        bool isAllHp = GameDataManager.GetSetttingData("BuyAllHP", false);
        if (isAllHp)
        {
            m_Text.text = "∞";
            if (m_TimeObj != null)
            {
                m_TimeObj.SetActive(false);
            }
            this.isShowTime = false;
        }
        else
        {
            var hp = GameDataManager.HP;
            m_Text.text = hp.ToString() + "/" + GameDataManager.maxHp;
        }
    }
    void OnEnable()
    {
        RefreshHP(null);
    }

    void Update()
    {
        // Without a countdown object, or with unlimited stamina, the countdown is kept hidden and
        // the per-second check does not run.
        if (m_TimeObj == null || GameDataManager.GetSetttingData("BuyAllHP", false))
        {
            if (m_TimeObj != null && m_TimeObj.activeInHierarchy)
            {
                m_TimeObj.SetActive(false);
            }

            return;
        }
        // A count-down throttle: it is clamped at 0, and on reaching 0 it fires `FunUpdate` and is
        // reset to 1 s.
        if (this.OnceTimer > 0f)
        {
            this.OnceTimer -= Time.deltaTime;
        }
        if (this.OnceTimer < 0f)
        {
            this.OnceTimer = 0f;
        }
        if (this.OnceTimer == 0f)
        {
            this.FunUpdate();
            this.OnceTimer = 1f;
        }
    }

    private void FunUpdate()
    {
        if (GameDataManager.HP < GameDataManager.maxHp)
        {
            if (!this.isShowTime && m_TimeObj != null)
            {
                m_TimeObj.SetActive(true);
                this.isShowTime = true;
            }
            if (m_TimeText != null)
            {
                // The remaining time comes from `GameDataManager.Instance.mOverTime`, cut to whole
                // seconds before `Tools.FormatTime`.
                this.m_TimeText.text = Tools.FormatTime((int)GameDataManager.Instance.mOverTime);
            }
        }
        else if (this.isShowTime)
        {
            if (m_TimeObj != null)
            {
                m_TimeObj.SetActive(false);
            }
            this.isShowTime = false;
        }
    }

}
