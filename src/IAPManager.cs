/*
 * Sends in-app purchases to one of two backends, chosen by NorvarioSDK's m_IAPtype: Unity_IAP for
 * GoogleAndIos and AiBei_IAP for AiBei. Init loads a saved string dictionary of settings, reads
 * the item list from a Resources JSON asset, starts the chosen backend and records the install
 * time. BuyProduct stores the caller's callback, and both backends report back through BuyResult.
 * BuyResult clears m_IsPurchasing and then either invokes that callback with an IAPResult or, when
 * no callback is set, pushes successful IDs onto buyRetStack. Price and quantity lookups choose
 * between the store fields and the CN_ fields by the same type.
 */
using Norvario.SDK;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;

public class IAPManager
{
    private static IAPManager m_Instance;

    /// <summary>
    /// Set only when a backend was started. For any other m_IAPtype it stays false, so BuyProduct
    /// and the GoogleAndIos price path keep calling Init again.
    /// </summary>
    private bool m_Inited = false;

    /// <summary>
    /// True from the start of a purchase or restore until BuyResult or the restore callback clears
    /// it.
    /// </summary>
    internal bool m_IsPurchasing = false;

    public Action<bool, IAPResult> OnPaySuccess;


    IAPConfig IAP_Config;

    public IAPTYPE m_IAPtype;
    int BuyID;

    public bool IsReset;

    public IAPManager() { }

    public static IAPManager Instance
    {
        get
        {
            if (m_Instance == null)
            {
                m_Instance = new IAPManager();
            }
            return m_Instance;
        }
    }


    /// <summary>
    /// Static and null until Init assigns it, so GetIAPSettting, GetIAPSetttingData and
    /// SaveIAPSetting need Init to have run first.
    /// </summary>
    static Dictionary<string, string> m_IAPSettingDic { get; set; }

    public void Init()
    {
        //读取购买记录
       
        m_IAPtype = NorvarioSDK.Instance.m_IAPtype;

        Dictionary<string, string> tmpConfig = null;
        try
        {
            // Any exception while reading or parsing is logged and leaves tmpConfig null, and the
            // code below then falls back to an empty dictionary.
            tmpConfig = JsonUtility.FromJson<Dictionary<string, string>>(FileManager.ReadFile("IAPSetting"));
        }
        catch (System.Exception e)
        {
            Debug.LogError("存档损坏！" + e.ToString());
        }
        if (tmpConfig == null)
        {
            m_IAPSettingDic = new Dictionary<string, string>();
        }
        else
        {
            m_IAPSettingDic = tmpConfig;
        }



        //读取配置
        if (IAP_Config == null)
        {
            // The item list is loaded only once and reused by later Init calls. A missing asset
            // only logs an error and setup continues. A parse that yields null makes Init return
            // before any backend starts.
            TextAsset textAsset = Resources.Load<TextAsset>("NorvarioSdk/IAPConfig");
            if (textAsset == null)
            {
                Debug.LogError("===========没有内购配置文件!===================");
            }
            else
            {
                IAP_Config = JsonUtility.FromJson<IAPConfig>(textAsset.text);

                if (IAP_Config == null)
                {
                    Debug.LogError("=============内购配置文件错误!=================");
                    return;
                }
                Debug.Log("=============内购配置初始成功=================");
            }
        }


        //Google和IOS
        if (m_IAPtype == IAPTYPE.GoogleAndIos)
        {
            // This is assigned before the backend starts. Unity_IAP.BuyProduct and this class's
            // RestoreTransaction later replace it with their own callbacks.
            Unity_IAP.Instance.OnPaySuccess = BuyResult;
            Unity_IAP.Instance.Init(IAP_Config);
            m_Inited = true;
        }//爱贝
        else if (m_IAPtype==IAPTYPE.AiBei)
        {
            AiBei_IAP.init(AdConst.APP_ID, AdConst.APPV_KEY, AdConst.PLATP_KEY, string.Empty);
            m_Inited = true;
        }

        //保存首次安装记录
        if (string.IsNullOrEmpty(GetIAPSetttingData("InstallTime")))
        {
            // Written only when no InstallTime is stored yet, so the first run's timestamp is
            // kept.
            long time = Norvario.SDK.Tools.Timestamp();
            SaveIAPSetting("InstallTime", time.ToString());
        }

    }

    /// <summary>
    /// 获取配置存储值
    /// </summary>
    /// <param name="Key"></param>
    /// <returns></returns>
    public static bool GetIAPSettting(string Key, bool DefaultValue = false)
    {
        string Value;
        if (m_IAPSettingDic.TryGetValue(Key, out Value))
        {
            // Only the exact string "1" counts as true. Any other stored value gives false, and a
            // missing key gives DefaultValue.
            return Value == "1" ? true : false;
        }
        else
        {
            return DefaultValue;
        }
    }


    /// <summary>
    /// 获取配置存储值
    /// </summary>
    /// <param name="Key"></param>
    /// <returns></returns>
    public static string GetIAPSetttingData(string Key)
    {
        string Value;
        if (m_IAPSettingDic.TryGetValue(Key, out Value))
        {
            return Value;
        }
        else
        {
            return string.Empty;
        }
    }
    public static void SaveIAPSetting(string Key, string Value)
    {
        if (m_IAPSettingDic.ContainsKey(Key))
        {
            m_IAPSettingDic[Key] = Value;
        }
        else
        {
            m_IAPSettingDic.Add(Key, Value);
        }
        // Every save rewrites the whole dictionary to the IAPSetting file.
        string JsonString = JsonUtility.ToJson(m_IAPSettingDic);
        FileManager.WriteFile("IAPSetting", JsonString);
    }



    /// <summary>
    /// 封装购买引擎
    /// </summary>
    /// <param name="ID"></param>
    /// <param name="paySuccess"></param>
    public void BuyProduct(int ID, Action<bool, IAPResult> paySuccess)
    {
        // This replaces any earlier callback, so only the latest caller hears results.
        OnPaySuccess = paySuccess;
        BuyID = ID;
        BuyProduct(ID);
    }

    void BuyProduct(int ID)
    {
       
        IAPItem iapitem = IAP_Config.GetIAPItemByID(ID);

        if (!m_Inited)
        {
            Debug.Log("-----------------内购还未初始化-----------");
            // When the backend is not initialised, Init runs and the request is dropped without
            // any callback. The caller has to buy again.
            Init();
            return;
        }


        if (iapitem != null)
        {
            //开启购买过程
            m_IsPurchasing = true;

            if (m_IAPtype == IAPTYPE.GoogleAndIos)
            {
                // The id the store reports is ignored; the result is always reported for the
                // requested item's ID.
                Unity_IAP.Instance.BuyProduct(iapitem, (isSuss, pid) =>
                {
                    BuyResult(isSuss, iapitem.ID);
                    
                });
            }
            else if (m_IAPtype == IAPTYPE.AiBei)
            {
                int productContentId = iapitem.ID;

                AiBei_IAP.BuyProduct(productContentId, (isSuss, pid) =>
                {
                    BuyResult(isSuss, iapitem.ID);

                });
            }
            else
            {
                Debug.LogError("IAPManager--未知类型");
            }
        }

    }

    /// <summary>
    /// 购买结果
    /// </summary>
    /// <param name="IsSucc"></param>
    private void BuyResult(bool IsSucc, int ID)
    {
        m_IsPurchasing = false;
        var IAP = IAP_Config.GetIAPItemByID(ID);

        // When a callback is set, it hears every outcome. Otherwise only successes are kept, on
        // buyRetStack.
        if (OnPaySuccess != null)
        {
            OnPaySuccess.Invoke(IsSucc, new IAPResult().Create(IAP));
        }else if (IsSucc)
        {          
            buyRetStack.Push(ID);            
        }

    }


    public Stack<int> buyRetStack = new Stack<int>();

    /// <summary>
    /// 恢复购买
    /// </summary>
    public void RestoreTransaction()
    {
        //开启购买过程
        m_IsPurchasing = true;

        // Restore results also go through BuyResult. When the restore finishes, m_IsPurchasing is
        // cleared and the spinner stops whatever the outcome. A restore that did not succeed is
        // reported as a failed purchase of item ID 1.
        Unity_IAP.Instance.OnPaySuccess = (isSuss, id) => { BuyResult(isSuss, id); };
        Unity_IAP.Instance.RestoreTransaction((iresult) =>
        {
            if (!iresult)
            {
                //如果未恢复回调成功，则默认是失败购买
                BuyResult(false, 1);
            }
            m_IsPurchasing = false;
            IAPLoading.Instance.StopLoading();
        });
    }



    /// <summary>
    /// Returns the store's localized price string for GoogleAndIos, or CN_Price as text for AiBei
    /// (for example 6 becomes "6"). It returns an empty string when the config is missing, the ID
    /// is unknown, Init had to run, the store is not ready, or the type is neither backend.
    /// </summary>
    public string GetProdectPrice(int ID)
    {
        Debug.Log("GetProdectPrice 1:" + ID);
        if (IAP_Config != null)
        {
            Debug.Log("GetProdectPrice 2" + ID);
            IAPItem iapitem = IAP_Config.GetIAPItemByID(ID);
            if (iapitem == null)
            {
                Debug.LogError("----------------- 获取商品价格错误!");
                return string.Empty;
            }

            //Google和IOS
            if (m_IAPtype == IAPTYPE.GoogleAndIos)
            {
                string ProdectPrice = string.Empty;


                if (!m_Inited)
                {
                    Debug.Log("----------------- 内购还未初始化-----------");
                    Init();
                    return string.Empty;
                }
                else
                {
                    return Unity_IAP.Instance.GetProdectPrice(iapitem.Product_ID);
                }
            }
            else if (m_IAPtype == IAPTYPE.AiBei)
            {
                return iapitem.CN_Price + string.Empty;
            }

        }

        return string.Empty;
    }

    /// <summary>
    /// Uses the same branches as GetProdectPrice, except that GoogleAndIos returns the configured
    /// Price text instead of asking the store.
    /// </summary>
    public string GetProdectPrice2(int ID)
    {
        IAPItem iapitem = IAP_Config.GetIAPItemByID(ID);
        if (iapitem == null)
        {
            Debug.LogError("----------------- 获取商品价格错误!");
            return string.Empty;
        }

        //Google和IOS
        if (m_IAPtype == IAPTYPE.GoogleAndIos)
        {
            string ProdectPrice = string.Empty;


            if (!m_Inited)
            {
                Debug.Log("----------------- 内购还未初始化-----------");
                Init();
                return string.Empty;
            }
            else
            {
                return iapitem.Price;
            }
        }
        else if (m_IAPtype == IAPTYPE.AiBei)
        {
            return iapitem.CN_Price + string.Empty;
        }
        return string.Empty;
    }

    /// <summary>
    /// For the first item with this ID, returns CN_BuyNum on AiBei and BuyNum otherwise. Returns -1
    /// when no item has the ID.
    /// </summary>
    public int GetBuyNumByID(int ID)
    {
       
        for (int i = 0; i < IAP_Config.iAPConfig.Length; i++)
        {
            var iapItem = IAP_Config.iAPConfig[i];
            if (iapItem.ID == ID)
            {
                if (m_IAPtype == IAPTYPE.GoogleAndIos)
                {
                    return iapItem.BuyNum;
                }else if(m_IAPtype == IAPTYPE.AiBei)
                {
                    return iapItem.CN_BuyNum;
                }
                else
                {
                    return iapItem.BuyNum;
                }
            }
        }

        Debug.LogError("没有对应的ID_" + ID);
        return -1;
    }

    public IAPItem GetIAPItemByID(int ID)
    {
        return IAP_Config.GetIAPItemByID(ID);
    }
}
