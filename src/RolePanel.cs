/*
 * A panel that lists the mission's roles as head icons and shows the chosen role's model and
 * details. Open stores the role list, shows one head per role up to the number of head images,
 * marks new roles with a red icon, and switches to placeholder texts when there are no roles or
 * none is selected. Btn_Click tints the pressed head, hides its red icon and calls ShowRole.
 * ShowRole clears the role's new flag, replaces the model with the role's prefab, fills the texts
 * and slides the info panel. Clear drops the selection and the model.
 */
using DG.Tweening;
using Norvario.SDK;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class RolePanel : MonoBehaviour
{
    public Image[] m_RoleHeadImages;
    public Transform m_RoleTran;

    public Text m_NoRoleText;
    public Text m_NoSelRoleText;

    public Text m_NameText;
    public Text m_SexText;
    public Text m_ProfessionText;
    public Text m_DesText;

    public RectTransform m_InfoTran;
    public Image m_RoleInfoBtn;

    private RoleInfo m_NowSelRole;

    private List<RoleInfo> m_RoleInfoList;

    private int m_RoleIndex = 0;

    private void Start()
    {
    }

    public void Open()
    {
        List<RoleInfo> roleList = GameDataManager.Instance.GetMissionRole();
        m_RoleInfoList = roleList;
        // Head i shows role i. Extra images are hidden and extra roles get no head; for example, 5
        // images and 3 roles leave images 3 and 4 hidden.
        for (int i = 0; i < m_RoleHeadImages.Length; i++)
        {
            Image image = m_RoleHeadImages[i];
            if (i < roleList.Count)
            {
                // The head sprite name is the role ID followed by "Head".
                GameFactory.ChangeImageSprite(image, roleList[i].ID + "Head");
                image.SetActive(true);
                // The red marker is the head's "RedIcon" child and follows the role's isNew flag.
                Image redIcon = image.transform.GetComponent<Image>("RedIcon");
                if (roleList[i].isNew)
                {
                    redIcon.SetActive(true);
                }
                else
                {
                    redIcon.SetActive(false);
                }
            }
            else
            {
                image.SetActive(false);
            }
        }

        if (roleList.Count <= 0)
        {
            m_NoRoleText.SetActive(true);
            m_NoSelRoleText.SetActive(true);
           
            m_RoleTran.gameObject.SetActive(false);
            m_RoleInfoBtn.SetActive(false);
        }
        else
        {
            m_NoRoleText.SetActive(false);
            // m_NowSelRole survives between Open calls until Clear, so reopening keeps the last
            // role's model and details visible.
            if (m_NowSelRole == null)
            {
                m_NoSelRoleText.SetActive(true);
                
                m_RoleTran.gameObject.SetActive(false);
                m_RoleInfoBtn.SetActive(false);
            }
            else
            {
                m_NoSelRoleText.SetActive(false);
             
                m_RoleTran.gameObject.SetActive(true);
                m_RoleInfoBtn.SetActive(true);
            }
        }
    }

    void UpdateInfo()
    {
        List<RoleInfo> roleList = GameDataManager.Instance.GetMissionRole();
        m_RoleInfoList = roleList;
    }

    public void Btn_Click(int index)
    {
        SoundManager.PlayClick();
        for (int i = 0; i < m_RoleHeadImages.Length; i++)
        {
            m_RoleHeadImages[i].color = Color.white;
        }
        // Every head is reset to white first, then the pressed one is tinted grey (150,150,150).
        m_RoleHeadImages[index].color = Tools.GetColor(150, 150, 150, 255);
        Image redIcon = m_RoleHeadImages[index].transform.GetComponent<Image>("RedIcon");
        redIcon.SetActive(false);
        ShowRole(index);
    }

    void ShowRole(int index)
    {
        // index serves as both the head index and the list index, so Open must have filled
        // m_RoleInfoList first.
        RoleInfo roleInfo = m_RoleInfoList[index];

        // The cleared flag is saved and RefreshRedIcon is posted only for a role that was new, so
        // red markers elsewhere update as well.
        if (roleInfo.isNew)
        {
            roleInfo.isNew = false;
            GameDataManager.Instance.SaveMissionCharacter();
            NotificationCenter.Instance.DoNotificationCenter(NotificationName.RefreshRedIcon);
        }

        string rID = roleInfo.ID;
        // Destroy takes effect at the end of the frame, so childCount stays the same during this
        // loop and each existing child is removed.
        for (int i = 0; i < m_RoleTran.childCount; i++)
        {
            Destroy(m_RoleTran.GetChild(i).gameObject);
        }
        // The model prefab is loaded from the prefabs bundle under the role ID and placed under
        // m_RoleTran.
        GameObject roleObj = AssetBundleManager.Instance.LoadAsset<GameObject>(AssetBundleNames.prefabs, rID);
        Instantiate(roleObj, m_RoleTran);

        m_NowSelRole = roleInfo;
        m_RoleTran.gameObject.SetActive(true);
        m_NoSelRoleText.SetActive(false);
        m_RoleInfoBtn.SetActive(true);

        // Name, job and description go through SetText, while Age is assigned to m_SexText as it
        // stands.
        m_NameText.SetText(roleInfo.NameID);
        m_SexText.text = roleInfo.Age;
        m_ProfessionText.SetText(roleInfo.Job);
        m_DesText.SetText(roleInfo.Description);
        // Slides the info panel to x 316, the same position Btn_HideRoleInfo uses, so a new role
        // starts with its details collapsed.
        m_InfoTran.DOAnchorPos(new Vector2(316, -13), 0.3f);
        GameDataManager.Instance.SaveMissionCharacter();
    }

    public void Clear()
    {
        m_NowSelRole = null;
        m_NameText.text = string.Empty;
        m_SexText.text = string.Empty;
        m_ProfessionText.text = string.Empty;
        m_DesText.text = string.Empty;
        // The list is not reloaded here; the next Open refreshes it.
        for (int i = 0; i < m_RoleTran.childCount; i++)
        {
            Destroy(m_RoleTran.GetChild(i).gameObject);
        }
    }

    public void Btn_ShowRoleInfo()
    {
        SoundManager.PlayClick();
        // x 11 is the shown position and x 316 the hidden one; y stays at -13 in both.
        m_InfoTran.DOAnchorPos(new Vector2(11, -13), 0.3f);
    }

    public void Btn_HideRoleInfo()
    {
        SoundManager.PlayClick();
        m_InfoTran.DOAnchorPos(new Vector2(316, -13), 0.3f);
    }
}
