/*
 * A fill-based progress bar. Value is clamped to the range 0 to 1 and written to the bar image's
 * fillAmount. The mask image (child "Mask") and the background image (this object) are looked up
 * on every access. SetActive switches the bar, and switches the mask and background only when a
 * mask child exists.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class ProgressBar : MonoBehaviour
{
    public Image m_BarImage;

    Image m_MaskImage
    {
        get
        {
            // Searched anew each time the property is read. The result is null when there is no
            // child named "Mask".
            Transform tf = transform.Find("Mask");
            if (tf != null)
            {
                return tf.gameObject.GetComponent<Image>();
            }
            return null;
        }
    }
    Image m_BgImage
    {
        get
        {
            return gameObject.GetComponent<Image>();
        }
    }

    float m_Value;
    /// <summary>
    /// Clamped before use: 1.3 is stored as 1, and -0.2 as 0.
    /// </summary>
    public float Value
    {
        set
        {
            m_Value = value;
            if (m_Value > 1)
            {
                m_Value = 1;
            }
            if (m_Value < 0)
            {
                m_Value = 0;
            }
            UpdateImageFill();
        }
        get
        {
            return m_Value;
        }
    }

    void UpdateImageFill()
    {
        m_BarImage.fillAmount = m_Value;
    }

    public void SetActive(bool flag)
    {
        ExtendClass.SetActive(m_BarImage, flag);
        // The background is switched only when a mask exists.
        if (m_MaskImage != null)
        {
            ExtendClass.SetActive(m_MaskImage, flag);
            ExtendClass.SetActive(m_BgImage, flag);
        }
    }
}
