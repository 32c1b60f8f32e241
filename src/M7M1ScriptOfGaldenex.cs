/*
 * Mission seven's scene scripts: a button that plays chat S8012 once and then S8013, a panel that
 * opens the main panel after closing until chat S8008 has been watched, and a tile-swap lock. In
 * the lock, CloseInit wires every SwapItem's click to the pop-up, and clicks pair up tiles to swap
 * their positions and slot indices. Once each tile's m_PosIndex equals its m_RightPosIndex, the
 * lock opens, clicks are unhooked and chat S8014 starts.
 */
using UnityEngine;
using UnityEngine.UI;
using Norvario.SDK;
using DG.Tweening;

public class M7MimaSay : MonoBehaviour {

    public void Btn_TextSay() {

        // An unwatched S8012 plays first and S8013 starts from its end callback, so both play in
        // order; later presses go straight to S8013.
        if (!GameDataManager.GetWatchChatData("S8012")) {
            GameFactory.StartChat("S8012", (string cid) =>
                GameFactory.StartChat("S8013", null, true), true);
        }
        else {
            GameFactory.StartChat("S8013", null, true);
        }
    }
}

public class M7PrayerRoomPanel : M7PanelBase {

    public override void Btn_Close() {
        base.Btn_Close();
        // The main panel is opened half a second after closing, and only while chat S8008 is still
        // unwatched.
        if (!GameDataManager.GetWatchChatData("S8008")) {
            CoroutineManager.Instance.DelayStart(0.5f, ()=>{
                PanelBase panel = MissionManager.Instance.GetPanelByName("MainPanel");
                panel.Open();
            });
        }
    }
}

public class M7SBagPanel : M7PanelBase {


}

public class M7StartAnimPanel : M7PanelBase {

}


public class M7TentLeftPanel : M7PanelBase
{

}

public class M7TentRightPanel : M7PanelBase
{

}
public class Mission7 : MissionBase {


    public override void AnalyzeOk(string ClueID) {
        base.AnalyzeOk(ClueID);
    }
}

public class SwapItem : MonoBehaviour {

    public Image m_SelImage;

    public int m_RightPosIndex = 0;

    /// <summary>
    /// Current slot index. It is swapped along with the anchored position so CheckOk can compare it
    /// to m_RightPosIndex.
    /// </summary>
    public int m_PosIndex;

    public System.Action<SwapItem> m_Action;

    public void Btn_ClickImage() {

        if (m_Action != null) {
            m_Action(this);
        }
    }

    public void Select() {

        if (m_SelImage != null)
            m_SelImage.Visiable();
    }

    public void Clear() {
        if (m_SelImage != null)
            m_SelImage.InVisiable();
    }
}

public class SwapOperationPop : LockBase {

    public SwapItem[] m_SwapImages;

    public Vector2[] m_Poss;

    SwapItem m_SelItem;

    /// <summary>
    /// Places every tile at m_Poss[m_RightPosIndex], which is the solved layout, without touching
    /// m_PosIndex; m_Poss needs an entry for every right index.
    /// </summary>
    protected override void OpenInit() {

        for (int i = 0; i < m_SwapImages.Length; i++) {
            m_SwapImages[i].gameObject.GetRectTransform().anchoredPosition = m_Poss[m_SwapImages[i].m_RightPosIndex];
        }
        base.OpenInit();
    }

    protected override void CloseInit() {
        base.CloseInit();

        for (int i = 0; i < m_SwapImages.Length; i++) {
            m_SwapImages[i].m_Action = Btn_ClickImage;
        }
    }

    /// <summary>
    /// The first click selects a tile. A click on a second tile swaps both positions and slot
    /// indices, so tiles at slots 0 and 2 end at 2 and 0, and then drops the selection. Clicking
    /// the selected tile again only deselects it.
    /// </summary>
    public void Btn_ClickImage(SwapItem swapItem) {
        if (m_SelItem == null) {
            m_SelItem = swapItem;
            m_SelItem.Select();
        }
        else {
            if (m_SelItem != swapItem) {
                swapItem.Clear();
                m_SelItem.Clear();

                Vector2 selPosition = m_SelItem.gameObject.GetRectTransform().anchoredPosition;
                Vector2 swapPosition = swapItem.gameObject.GetRectTransform().anchoredPosition;
                m_SelItem.gameObject.GetRectTransform().anchoredPosition = swapPosition;
                swapItem.gameObject.GetRectTransform().anchoredPosition = selPosition;

                int temp = m_SelItem.m_PosIndex;
                m_SelItem.m_PosIndex = swapItem.m_PosIndex;
                swapItem.m_PosIndex = temp;

                if (CheckOk()) {
                }

                m_SelItem = null;
            }
            else {
                swapItem.Clear();
                m_SelItem = null;
            }
        }
    }

    bool CheckOk() {
        for (int i = 0; i < m_SwapImages.Length; i++) {
            if (m_SwapImages[i].m_PosIndex != m_SwapImages[i].m_RightPosIndex) {
                return false;
            }
        }
        
        // Unhooking every action after the lock opens stops further clicks from moving tiles in a
        // solved puzzle.
        LockOpen();
        for (int i = 0; i < m_SwapImages.Length; i++) {
            m_SwapImages[i].m_Action = null;
        }
        GameFactory.StartChat("S8014", null, true);
        return true;
    }

}
