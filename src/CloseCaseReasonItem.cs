/*
 * Shows one reason's icon in a clickable list item. SetReason stores the reason and loads its icon
 * sprite. Start attaches a click handler that currently does nothing.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class CloseCaseReasonItem : MonoBehaviour
{

    public Image m_IconImage;
    private Reason m_Reason;

	// Use this for initialization
	void Start () {
	
        gameObject.GetComponent<Button>().onClick.AddListener(Btn_ItemClick);

	}

    void Btn_ItemClick()
    {

        
    }

    public void SetReason(Reason reason)
    {
        this.m_Reason = reason;

        // The sprite is looked up in the textures bundle by the reason's numeric ID turned into a
        // string.
        m_IconImage.sprite = AssetBundleManager.Instance.LoadAsset<Sprite>(AssetBundleNames.textures, reason.ID + "");

        m_IconImage.gameObject.SetActive(true);

    }

}
