/*
 * A selectable character portrait. `Refresh` loads the sprite named by the role ID plus
 * "HeadIcon", stores the ID text as `m_ChacaterName` and shows the item. `Clear` hides it again.
 * `Select` tints the icon to 58% grey and `UnSelect` restores white.
 */
using UnityEngine;
using UnityEngine.UI;

public class HeadItem : MonoBehaviour
{
    public Image m_Icon;

    public RoleInfo chInfo;
    public string m_ChacaterName { get; private set; }

    public void Refresh(RoleInfo character)
    {
        this.chInfo = character;
        m_Icon.sprite = AssetBundleManager.Instance.LoadAsset<Sprite>(AssetBundleNames.textures, this.chInfo.ID + "HeadIcon");
        m_ChacaterName = this.chInfo.ID.ToString();
        gameObject.SetActive(true);
    }

    public void Clear()
    {
        m_Icon.sprite = null;
        m_ChacaterName = string.Empty;
        gameObject.SetActive(false);
    }

    public void Select()
    {
        m_Icon.color = new Color(0.58f, 0.58f, 0.58f);
    }

    public void UnSelect()
    {
        m_Icon.color = Color.white;
    }

    public void Btn_ItemClick()
    {
        SoundManager.Instance.PlayEffect(SoundName.button);

    }
}
