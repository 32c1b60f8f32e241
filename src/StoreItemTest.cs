/*
 * Drives one store button. It fills the title and price labels from IAPManager and hides itself
 * when a promotion flag is set or its countdown runs out. On click it starts a purchase whose
 * outcome goes to OnBuyCallBack.
 */
using Norvario.SDK;
using UnityEngine;
using UnityEngine.UI;

public class StoreItemTest : MonoBehaviour
{
    public int m_ID;
	private Text mTitle;
	private Text mPrice;
    private Text mTimeText;
	private float m_TimeLeft;
	[HideInInspector]
	public IAPItem iapItem;

    /// <summary>
	/// 是否购买成功的回调(参数 IsSuss, iapItem)
	/// </summary>
	public System.Action<bool, StoreItemTest> OnBuyCallBack;

	void Start()
	{
		// Expects a TitleText or NumText child and a MoneyText child, since LanguageTitle and
		// RefreshPrice write to those labels without checking them.
		if (transform.Find ("TitleText") != null) {
			mTitle = transform.Find ("TitleText").gameObject.GetComponent<Text> ();
		} else if (transform.Find ("NumText") != null) {
			mTitle = transform.Find ("NumText").gameObject.GetComponent<Text> ();			
		}
		if (transform.Find ("MoneyText") != null) {
			mPrice = transform.Find ("MoneyText").gameObject.GetComponent<Text> ();
		}
		//剩余时间
		Transform TimeText = transform.Find ("TimeText");	
		if(TimeText!=null){
			mTimeText=TimeText.gameObject.GetComponent<Text>();
			long Now = Tools.Timestamp ();
			string str = IAPManager.GetIAPSetttingData ("InstallTime");
			long InstallTime = long.Parse (str);
			// Remaining time is 14400 minus the time elapsed since InstallTime, so a difference of
			// 400 gives 14000. Deactivating the object here doesn't end Start, which still sets up
			// the labels and the click listener.
			m_TimeLeft = 14400- (Now - InstallTime);
            if ((m_TimeLeft<0)||IAPManager.GetIAPSettting ("BuyPromotion", false)) {
				gameObject.SetActive (false);
			}
		}
		if (IAPManager.GetIAPSettting ("BuyPromotion2", false)) {
			gameObject.SetActive (false);
		}

		gameObject.GetComponent<Button> ().onClick.AddListener (BuyProduct);
        LanguageTitle();
		RefreshPrice (null);
		iapItem = IAPManager.Instance.GetIAPItemByID (m_ID);
	}
    void OnDestroy()
	{
	}

    void RefreshLanganger(object obj)
	{
        LanguageTitle();
	}

    //刷新语言
    void LanguageTitle()
	{
		string str = "购买[num]个金币";		
		int num = IAPManager.Instance.GetBuyNumByID (m_ID);
		mTitle.text = str.Replace ("[num]", num.ToString ());
    }

	//刷新价格
	public void RefreshPrice(object obj)
	{
		mPrice.text = IAPManager.Instance.GetProdectPrice (m_ID)+"元";
	}

    private void FixedUpdate()
    {
		if (mTimeText!=null&&gameObject.activeInHierarchy) {
			// Truncates to whole seconds: an m_TimeLeft of 14000 at realtimeSinceStartup 100.7
			// gives 13899, shown as 03:51:39.
			int second=(int)(m_TimeLeft - Time.realtimeSinceStartup );
			if (m_TimeLeft > 0&&second>0) {		
				System.TimeSpan ts=new System.TimeSpan (0, 0, 0,second);
				mTimeText.text = string.Format ("{0:hh\\:mm\\:ss}", ts);
			} else {
				gameObject.SetActive (false);
			}
		}			
    }

	void BuyProduct()
    {
	    IAPManager.Instance.BuyProduct(m_ID, delegate (bool IsSuss, IAPResult iapItem) {
			BuyResult(m_ID, IsSuss, iapItem);
        });
    }

	void BuyResult(int ID, bool IsSuss, IAPResult m_iapItem)
	{	
		if (OnBuyCallBack != null)
        {
            // The callback gets the success flag and this component; the IAPResult is not passed
            // on.
            OnBuyCallBack(IsSuss, this);
        }
        else
        {
			Debug.LogError("-----------请设置 OnBuyCallBack 回调!---------------");
		}
	}
}
