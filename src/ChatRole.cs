/*
 * Shows one character portrait under this transform. ShowRole loads the role's prefab from the
 * prefabs asset bundle, keeps its RoleFace, and then sets the colour and expression; GreyRole dims
 * the portrait and ClearObj removes it. A repeat call with the same role ID reuses the loaded
 * portrait instead of reloading it.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using Norvario.SDK;

public class ChatRole : MonoBehaviour {

    public string m_RoleId;

    RoleFace m_RoleFace;

    public void ShowRole(string roleID, string faceType = "1", bool isFlipX = false) {
        // An empty role ID clears the portrait instead of loading one.
        if (roleID.Length>0) {
            if (m_RoleId != roleID) {
                // Destroy is deferred to the end of the frame, so childCount stays the same during
                // the loop and indexing reaches every child.
                for (int i = 0; i < transform.childCount; i++) {
                    Destroy(transform.GetChild(i).gameObject);
                }

                GameObject obj = AssetBundleManager.Instance.LoadAsset<GameObject>(AssetBundleNames.prefabs, roleID);

                if (obj != null) {
                    var roleObj = Instantiate(obj, transform) as GameObject;

                    m_RoleFace = roleObj.GetComponent<RoleFace>();
                    // A negative X scale mirrors the portrait. On the same-role path with a face
                    // already loaded, the flip is not applied again.
                    if (isFlipX) {
                        RectTransform rectTransform = (RectTransform)m_RoleFace.transform;
                        rectTransform.localScale = new Vector3(-1, 1, 1);
                    }
                }
                else {
                    m_RoleFace = null;
                }
                m_RoleId = roleID;
            }
            else {// 同一个roleID
                // Same role but no RoleFace, for example because the prefab failed to load
                // earlier, so a new load is tried.
                if (m_RoleFace == null) { //判空
                    for (int i = 0; i < transform.childCount; i++) {
                        Destroy(transform.GetChild(i).gameObject);
                    }

                    GameObject obj = AssetBundleManager.Instance.LoadAsset<GameObject>(AssetBundleNames.prefabs, roleID);

                    if (obj != null) {
                        var roleObj = Instantiate(obj, transform) as GameObject;

                        m_RoleFace = roleObj.GetComponent<RoleFace>();
                        if (isFlipX) {
                            RectTransform rectTransform = (RectTransform)m_RoleFace.transform;
                            rectTransform.localScale = new Vector3(-1, 1, 1);
                        }
                    }
                    else {
                        m_RoleFace = null;
                    }
                    m_RoleId = roleID;
                }
                
            }
            
            if (m_RoleFace != null) {
                // Setting white restores the portrait after a GreyRole call.
                m_RoleFace.SetRoleColor(Color.white);

                // int.TryParse writes 0 on a non-numeric string, so the preset 1 is put back: "2"
                // shows face 2 and "x" shows face 1.
                int faceTypeInt = 1;
                if (!int.TryParse(faceType, out faceTypeInt)) faceTypeInt = 1;
                m_RoleFace.ShowFace(faceTypeInt);
            }

            m_RoleId = roleID;

        }
        else {
            ClearObj();
        }
    }

    public void GreyRole() {
        if (m_RoleFace != null) {
            // Every channel at 0.2 with full alpha darkens the portrait to a fifth of its
            // brightness.
            float n = 0.2f;
            Color color = new Color() { r = n, g = n, b = n, a = 1 };
            m_RoleFace.SetRoleColor(color);
        }
    }

    public void ClearObj() {
        for (int i = 0; i < transform.childCount; i++) {
            Destroy(transform.GetChild(i).gameObject);
        }
        m_RoleId = null;
        m_RoleFace = null;
    }
}
