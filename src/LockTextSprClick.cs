/*
 * A code lock. Each trigger click appends that trigger's index to the text. When the text reaches
 * the key's length, BtnEnter compares the two: a match opens the lock and grants m_GetClueNames,
 * and a mismatch clears the entry. A lock that was already solved shows the key.
 */
using UnityEngine;
using UnityEngine.UI;

public class LockTextSprClick : LockBase
{
    public Text m_Text;
    public string m_Key;
    public string[] m_GetClueNames;

    protected override void OpenInit()
    {
        // A lock solved in an earlier session shows the full key in the text.
        m_Text.text = m_Key;
        base.OpenInit();
    }

    public override void Btn_TriggerClick(int index)
    {
        string str = m_Text.text;
        // The index is appended as decimal text. With key "413", clicks on triggers 4, 1 and 3
        // give "413", whose length is 3, so the check runs. An index of 10 or more would add two
        // characters.
        str += index;
        m_Text.text = str;
        if (m_Key.Length == str.Length)
        {
            BtnEnter();
        }
    }

    public void Btn_Clear()
    {
        m_Text.text = string.Empty;
    }

    public void Btn_Delete()
    {
        string str = m_Text.text;
        // An empty entry stays empty. Otherwise only the last character is dropped.
        if (str.Length > 0)
        {
            str = str.Substring(0, str.Length - 1);
        }
        m_Text.text = str;
    }

    public void BtnEnter()
    {
        string str = m_Text.text;
        // Only an exact string match opens the lock. A wrong code is wiped so the player can start
        // again.
        if (str == m_Key)
        {
            LockOpen();
            GameDataManager.Instance.AddClues(m_GetClueNames);
            UIRoot.Instance.ShowGetClueEffect(m_GetClueNames);
        }
        else
        {
            m_Text.text = string.Empty;
        }
    }
}
