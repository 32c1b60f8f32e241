/*
 * A selectable node that hides its own Image on start, shows that Image and passes itself to
 * OnClickAction when clicked, and hides it again on UnSelect; when no callback is set, a click
 * only plays a sound.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class ReasonNodeLv2 : MonoBehaviour
{
    public string ID;
    public Action<ReasonNodeLv2> OnClickAction;
    Image m_SelImage;
    // Start is called before the first frame update
    void Start()
    {
        gameObject.GetComponent<Button>().onClick.AddListener(Btn_Click);
        m_SelImage = gameObject.GetComponent<Image>();
        m_SelImage.InVisiable();
    }

    void Btn_Click()
    {
        SoundManager.PlayClick();
        if (OnClickAction != null)
        {
            m_SelImage.Visiable();
            OnClickAction(this);
        }
    }

    public void UnSelect()
    {
        m_SelImage.InVisiable();
    }
}
