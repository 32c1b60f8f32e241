/*
 * Full-screen loading overlay. ShowLoading fades it in, blocks input and shows a random tip, then
 * Update runs a three-second countdown that drives the progress bar and a car image along it. The
 * begin callback fires once when under 15% of the time remains. At zero, HideLoading fades the
 * overlay out, unblocks input and fires the end callback once.
 */
using DG.Tweening;
using System;
using UnityEngine;
using UnityEngine.UI;
public class GameLoading:MonoBehaviour
{
    public static GameLoading Instance
    { get; private set; }
    private float m_TotalLoadingTime = 3.0f;
    private ProgressBar m_ProgressBar;
    public Image m_Car;
    private float m_NowLoadingTime;
    private bool m_IsLoading = false;
    private CanvasGroup m_CanvasGroup;
    private Action m_BeginCall;
    private Action m_EndCall;
    private Text m_TextPoint;
    private void Awake()
    {
        Instance = this;
    }
    // Use this for initialization
    void Start ()
    {
        m_CanvasGroup = this.gameObject.GetComponent<CanvasGroup>();
        m_ProgressBar = this.transform.Find("ProgressBar").gameObject.GetComponent<ProgressBar>();
        m_TextPoint = this.transform.Find("Text").gameObject.GetComponent<Text>();
    }
    public void ShowLoading(Action Begin,Action End = null)
    {
        m_ProgressBar.Value = 0;
        m_BeginCall = Begin;
        m_EndCall = End;
        m_CanvasGroup.blocksRaycasts = true;
        string[] TextFile = { "Tips1001", "Tips1002", "Tips1003", "Tips1004", "Tips1005" };
        // Integer Random.Range excludes its upper bound, so the index runs from 0 to 4, matching
        // the five entries.
        int Point = UnityEngine.Random.Range(0, 5);
        m_TextPoint.SetText(TextFile[Point]);
        m_CanvasGroup.DOFade(1, 0.5f).OnComplete(()=> 
        {
            m_IsLoading = true;
            m_NowLoadingTime = m_TotalLoadingTime;
            m_ProgressBar.SetActive(true);
        });
    }
    // Update is called once per frame
    void Update ()
    {
        if (m_IsLoading == true)
        {
            if(m_NowLoadingTime > 0)
            {
                m_NowLoadingTime -= Time.deltaTime;
                // With a 3 s total the threshold is 0.45 s, reached after 2.55 s. The check
                // follows the decrement, so a frame that overshoots below zero still fires the
                // begin callback before the hide.
                if(m_NowLoadingTime < m_TotalLoadingTime * 0.15f && m_BeginCall != null)
                {
                    m_BeginCall();
                    m_BeginCall = null;
                }
            }
            if(m_NowLoadingTime < 0)
            {
                m_NowLoadingTime = 0;
            }
            if (m_NowLoadingTime == 0)
            {
                m_IsLoading = false;
                HideLoading();
            }
            // A remaining time of 1.5 of 3 gives 0.5. UpdateCar maps 0..1 to x from -200 to 200,
            // so 0.5 puts the car at x 0.
            m_ProgressBar.Value = 1 - (m_NowLoadingTime / m_TotalLoadingTime);
            UpdateCar();
        }
       
    }
    void UpdateCar()
    {
        m_Car.rectTransform.anchoredPosition = new Vector2(m_ProgressBar.Value * 400 - 200, 33.1997f);
    }

    void HideLoading()
    {
        m_CanvasGroup.DOFade(0, 0.3f).OnComplete(() =>
        {
            m_CanvasGroup.blocksRaycasts = false;
            if(m_EndCall != null)
            {
                m_EndCall();
                m_EndCall = null;
            }
        });
    }
}
