/*
 * Fetches a URL with Unity's WWW inside a coroutine run by a singleton component created lazily on
 * the GameManager's object. Request only starts RequestCoroutine, which polls once per frame until
 * the download completes, reports an error or runs past 10 seconds. It then passes the response
 * text to the callback; on failure it logs, and calls back with the error only when
 * FailedDefaultInit is set.
 */
using UnityEngine;
using System.Collections;

public class HttpRequestManager : MonoBehaviour
{
    private static HttpRequestManager m_Instance;

    public static HttpRequestManager Instance
    {
        get 
        {
            if (m_Instance == null)
            {
                m_Instance = GameManager.Instance.gameObject.AddComponent<HttpRequestManager>();
            }
            return m_Instance;
        }
    }
    public void Request(string URL, System.Action<string> FinishCallBack = null, bool FailedDefaultInit = false, bool FailedRequest = false)
    {
        StartCoroutine(RequestCoroutine(URL, FinishCallBack, FailedDefaultInit, FailedRequest));
    }

    IEnumerator RequestCoroutine(string url, System.Action<string> finishCallBack, bool FailedDefaultInit, bool FailedRequest)
    {
        float timer = 0;
        
        string error = string.Empty;
        WWW request = new WWW(url);
        while (true)
        {
            error = request.error;
            timer += Time.deltaTime;
            if (request.isDone || !string.IsNullOrEmpty(error))
            {
                break;
            }
            // The 10-second limit adds up Time.deltaTime between polls, so it follows game time.
            if (timer > 10f)
            {
                error = "OverTime!";
                break;
            }
            yield return 0;
        }
        if (request.isDone && string.IsNullOrEmpty(error))
        {
            if (finishCallBack != null)
            {
                finishCallBack(request.text);
            }
        }
        else
        {
            Debug.Log(url);
            Debug.Log("Request Server Failled : " + error);

            // With FailedDefaultInit the callback receives the error text, such as OverTime!, in
            // place of a body; otherwise a failure only logs.
            if (FailedDefaultInit)
            {
                if (finishCallBack != null)
                {
                    finishCallBack(error);
                }
            }
        }
    }
}
