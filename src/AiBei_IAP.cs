/*
 * Bridges payments to an Android plugin. A static constructor creates a persistent AiBeiIAP
 * GameObject carrying this component. BuyProduct stores the product ID and a single callback, then
 * starts the plugin payment. onPayResultSuccess and onPayResultFail pass true or false, with the
 * result string, to that callback and log the string.
 */
using UnityEngine;

public class AiBei_IAP : MonoBehaviour
{
    static System.Action<bool, string> onPaySuccess;
    
    static int m_productID = -1;
	static AiBei_IAP ()
	{
		try
		{
			GameObject gameObject = new GameObject("AiBeiIAP");
			gameObject.AddComponent<AiBei_IAP>();
            DontDestroyOnLoad(gameObject);
		}
		catch(UnityException)
		{
			Debug.LogWarning("It looks like you have the AiBeiIAP on a GameObject in your scene. Please remove the script from your scene.");
		}
	}
	
	
	public static void init(string appId, string privateKey, string publicKey, string acid="")
	{
		AiBei_IAP_Android.init(appId,privateKey,publicKey,acid);
	}

    private void onPayResultSuccess(string resultInfo)
    {
        if (onPaySuccess != null)
        {
            onPaySuccess(true, resultInfo);
        }
        Debug.Log(resultInfo);
    }


    private void onPayResultFail(string resultInfo)
    {

        if (onPaySuccess != null)
        {
            onPaySuccess(false, resultInfo);
        }

        Debug.Log(resultInfo);

    }



    public static void BuyProduct(int productID,System.Action<bool,string> paySuccess){
        
        m_productID = productID;
        // Only one callback is held, so a new purchase replaces the previous one before any
        // earlier result arrives.
        onPaySuccess = paySuccess;

        AiBei_IAP_Android.startPayAiBeiIAP(productID);

    }
}
