/*
 * The maker's SDK entry: it keeps the root canvas and the purchase backend chosen at start
 * (SDK_Init), and is the object the game's ad code (AdUtil) lives on. Init starts the purchases on
 * that backend: IAPLoading's Init at scene load runs before the backend is chosen.
 */
using UnityEngine;

public class NorvarioSDK : MonoBehaviour
{
    private static NorvarioSDK m_Instance;

    public static NorvarioSDK Instance
    {
        get
        {
            if (m_Instance == null)
            {
                GameObject obj = new GameObject("NorvarioSDK");
                DontDestroyOnLoad(obj);
                m_Instance = obj.AddComponent<NorvarioSDK>();
            }
            return m_Instance;
        }
    }

    public IAPTYPE m_IAPtype;

    public Canvas m_RootCanvas;

    // The only caller passes true, and nothing tells what the flag switches, so it is not used.
    public void Init(Canvas canvas, IAPTYPE iapType, bool b)
    {
        m_RootCanvas = canvas;
        m_IAPtype = iapType;
        IAPManager.Instance.Init();
        AdUtil.Instance.Init();
    }
}
