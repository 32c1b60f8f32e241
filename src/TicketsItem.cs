/*
 * Displays the ticket count from `GameDataManager.Tickets`, refreshed on the `RefreshTicketNum`
 * notification and on enable. The observer is removed when the object is destroyed. Clicking it,
 * if the object has a `Button`, opens the store with type 3.
 */
using UnityEngine;
using UnityEngine.UI;


public class TicketsItem : MonoBehaviour
{
    public Text m_TipNumText;
    private void Awake()
    {
        NotificationCenter.Instance.addObserver(RefreshTickets, this, NotificationName.RefreshTicketNum);
    }

    private void OnDestroy()
    {
        NotificationCenter.Instance.RemoveObserver(this);
    }


    void Start()
    {
        Button button = this.gameObject.GetComponent<Button>();
        if (button != null)
        {
            button.onClick.AddListener(delegate ()
            {
                SoundManager.PlayClick();
                Window_Store.OpenWindow().OpenType(3);
            });
        }
    }


    void RefreshTickets(object obj)
    {
        var num = GameDataManager.Tickets;
        m_TipNumText.text = num.ToString();
    }
    void OnEnable()
    {
        RefreshTickets(null);
    }

}
