/*
 * Lets the player step through recordings. Only the mPeoples image at m_index is active. The
 * progress bar shows the position, and the label shows the record number counting from 1. Both
 * directions wrap around.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class M5CameraPanel : M5PanelBase
{
    public Image[] mPeoples;
    public Text m_VideoNameText;
    public ProgressBar m_ProgressBar;

    /// <summary>
    /// Open never resets this, so the panel reopens on the last record viewed. Open needs mPeoples
    /// to have at least one entry.
    /// </summary>
    int m_index;
    public override void Open()
    {
        base.Open();
        ShowTipRedIcon();
        for (int i = 0; i < mPeoples.Length; i++)
        {
            ExtendClass.SetActive(mPeoples[i], false);
        }
        ExtendClass.SetActive(mPeoples[m_index], true);
        // With 4 images and m_index 1, the bar is 0.25 × 2 = 0.5 and the label reads "[RECORD 2]".
        m_ProgressBar.Value = 1F / mPeoples.Length * (m_index + 1);
        m_VideoNameText.text = "[RECORD "+(m_index+1)+"]";
    }

    public void Btn_Next()
    {
        // Wraps forward: from the last index, (3 + 1) % 4 gives 0.
        m_index = (m_index + 1) % mPeoples.Length;
        for (int i = 0; i < mPeoples.Length; i++)
        {
            ExtendClass.SetActive(mPeoples[i], false);
        }
        ExtendClass.SetActive(mPeoples[m_index], true);
        m_ProgressBar.Value = 1F / mPeoples.Length * (m_index + 1);
        m_VideoNameText.text = "[RECORD " + (m_index + 1) + "]";
    }

    public void Btn_Prev()
    {
        m_index--;
        // Wraps backward from index 0 to the last image.
        if (m_index < 0)
        {
            m_index = mPeoples.Length - 1;
        }
        for (int i = 0; i < mPeoples.Length; i++)
        {
            ExtendClass.SetActive(mPeoples[i], false);
        }
        ExtendClass.SetActive(mPeoples[m_index], true);
        m_ProgressBar.Value = 1F / mPeoples.Length * (m_index + 1);
        m_VideoNameText.text = "[RECORD " + (m_index + 1) + "]";
    }
}
