/*
 * Shows how many analysis slots are free as "free/max", refreshing whenever RefreshAnalyzeQueue is
 * posted; Start fills it once.
 */
using UnityEngine;
using UnityEngine.UI;

public class AnalyzeQueueItem : MonoBehaviour {

    Text m_Text;
    Button m_Btn;
    void Awake()
    {
		NotificationCenter.Instance.addObserver(OnNotify,this,NotificationName.RefreshAnalyzeQueue);
    }

    void OnDestroy()
    {
        NotificationCenter.Instance.RemoveObserver(this);
    }

    void Start () {
        m_Text = ExtendClass.GetComponent<Text>(transform, "Text");
        m_Btn = gameObject.GetComponent<Button>();
        m_Btn.onClick.AddListener(Btn_OnClick);
		OnNotify (null);
    }

    void OnNotify(object obj)
    {
        // Free slots are a fixed 2 minus the clues being analyzed, e.g. one running clue shows 1
        // over MaxAnalyzeQueue.
        int mAnalyzeCou = 2 - GameDataManager.Instance.GetAnalyzeingCount();
        m_Text.text = mAnalyzeCou + "/" + GameDataManager.MaxAnalyzeQueue;
    }

    void Btn_OnClick()
    {
    }
}
