/*
 * A three-second progress overlay. ShowAinmation shows it, empties the bar, starts the timer and
 * stores a callback. Update counts the timer down and fills the bar; when time runs out it calls
 * the callback once and hides itself. Init sets the static Instance and starts hidden.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class VerifyAnimation : MonoBehaviour
{
    float attackTimer;
    public static VerifyAnimation Instance;
    public ProgressBar m_ProgressBar;
    public Text m_Text;

    Action m_EndCall;
    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

        if (attackTimer > 0)
        {
            attackTimer -= Time.deltaTime;
            // The bar fills as 1 minus the remaining time over 3; with 1.5 seconds left it shows
            // 0.5.
            m_ProgressBar.Value = 1 - attackTimer / 3;
        }
        else
        {
            // The callback is cleared after it runs, so it fires only once. If the overlay is
            // enabled without ShowAinmation, the timer is 0 and it hides on its first Update.
            if (m_EndCall != null)
            {
                m_EndCall();
                m_EndCall = null;
            }
            gameObject.SetActive(false);
        }
    }

    public void Init()
    {
        // Instance is set here, not in Start, so Init must run before any code uses
        // VerifyAnimation.Instance.
        Instance = this;
        gameObject.SetActive(false);
    }

    public void ShowAinmation(Action endCall)
    {
        gameObject.SetActive(true);
        attackTimer = 3;
        m_ProgressBar.Value = 0;
        m_EndCall = endCall;
    }
}
