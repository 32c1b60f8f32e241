/*
 * Lets the player drag a flashlight image over the canvas and collects a clue when a check area
 * fully covers a blood mark. Start caches the RectTransforms and OnPointerDown stores the grab
 * offset. OnDrag then moves the image, an optional second image and the check area together, and
 * calls CheckGet. Btn_ShowFlashLight toggles the tool and restores the collected state from saved
 * operation data. isGet stops this instance from granting the clue twice, and the saved GetClue
 * flag carries that state across sessions.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
public class M6Flashlight : MonoBehaviour, IDragHandler, IEndDragHandler
{
    public GameObject m_rootObj;
    private RectTransform canvas;//获取Canvas的RectTransform
    private RectTransform imgRect;//获取移动物体的RectTransform
    public RectTransform image2;
    public RectTransform img;
    public RectTransform m_Blood;
    public RectTransform m_Lens;
    public RectTransform m_checkImage;
    public string m_ClueId;
    public string m_ChatID;

    //记录点击的点与UI坐标的偏离值
    private Vector2 offset = new Vector2();
    Vector3 imgReduceScale = new Vector3(0.8f, 0.8f, 1);
    Vector3 imgNormalScale = new Vector3(1,1,1);
    private bool isGet;
    //在开始的时候进行初始赋值
    void Start()
    {
        imgRect = GetComponent<RectTransform>();
        canvas = (RectTransform)(UIRoot.Instance.m_Canvas.transform);
    }
    //拖动开始的时候，获取点下去的点坐标，与UI点做比较得出偏移量
    public void OnPointerDown(PointerEventData eventData)
    {
      
        Vector2 screenPosition = eventData.position;
        //canvas是UI画布的坐标，screenPosition：当前屏幕坐标，eventCamera：摄像机，localPosition：输出的坐标
        Vector2 localPosition = new Vector2();
        // Stores how far the image's anchor sits from the pointer in canvas space. OnDrag adds it
        // back, so the image keeps the same grab point instead of snapping its anchor to the
        // pointer.
        bool isLocal = RectTransformUtility.ScreenPointToLocalPointInRectangle(canvas, screenPosition, eventData.enterEventCamera, out localPosition);
        if (isLocal)
        {
            offset = imgRect.anchoredPosition - localPosition;
        }
    }
    //拖动中
    public void OnDrag(PointerEventData eventData)
    {
        Vector2 screenPosition = eventData.position;
        Vector2 localPosition = new Vector2();
        bool isLocal = RectTransformUtility.ScreenPointToLocalPointInRectangle(canvas, screenPosition, eventData.enterEventCamera, out localPosition);

        // Shifts canvas-local coordinates by half of 1136×640, so the accepted area becomes 0–1136
        // by 0–640. For example, a local x of 600 gives 1168, and that move is ignored.
        Vector2 minUnitPoint = localPosition + new Vector2(568, 320);
        float offX = (Screen.width - 1136) / 2f;
        if (minUnitPoint.x < 0 || minUnitPoint.x > 1136)
        { 
            return;
        }
        float offY = (Screen.height - 640) / 2f;
        if (minUnitPoint.y < 0 || minUnitPoint.y > 640)
        { 
            return;
        }

        if (isLocal)
        {
            imgRect.anchoredPosition = offset + localPosition; 

            // The second image pair is optional. The pointer is also converted into image2's local
            // space, and img is moved by the same offset.
            if (image2 != null)
            { 
                isLocal = RectTransformUtility.ScreenPointToLocalPointInRectangle(image2, screenPosition, eventData.enterEventCamera, out localPosition);
                img.anchoredPosition = offset + localPosition; 
            }

            // The check area trails the image at a fixed offset of (-141, 69) and is tested after
            // each accepted move.
            m_checkImage.anchoredPosition = imgRect.anchoredPosition + new Vector2(-141, 69);
            CheckGet();
        }
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        // Clearing the offset means the next drag starts from a fresh grab point.
        offset = Vector2.zero;
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        offset = Vector2.zero;
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        // Shrinks the image to 0.8 while it is hovered; OnPointerExit restores full size.
        imgRect.localScale = imgReduceScale;
    }

    public void OnPointerExit(PointerEventData eventData)
    { 
        imgRect.localScale = imgNormalScale;
    }

    public void Btn_ShowFlashLight()
    {
        // Works as a toggle. Hiding also clears the corner hint, and showing resets the image to
        // (426, -235).
        if (m_rootObj.activeInHierarchy)
        {
            m_rootObj.SetActive(false);
            UIRoot.Instance.HideRightBottomText();
        } 
        else
        {
            m_rootObj.SetActive(true);
            // imgRect is fetched here in case Start has not run yet.
            if (imgRect == null)
            {
                imgRect = GetComponent<RectTransform>(); 
            }
            imgRect.anchoredPosition = new Vector2(426, -235);

            if (m_Blood != null)
            {
                // If the clue was collected earlier, the blood mark is hidden and isGet is set, so
                // CheckGet cannot grant the clue again.
                if (GameDataManager.GetOperationData("GetClue" + m_ClueId))
                {
                    m_Blood.gameObject.SetActive(false);
                    isGet = true;
                }
            }
        } 
    }
    private void CheckGet()
    {
        if (m_Blood == null)
        {
            return;
        }
        // Lower-left corners are derived as the anchored position minus half the size, which
        // relies on centred pivots.
        Vector2 bloodImgVertex = new Vector2(m_Blood.anchoredPosition.x - m_Blood.rect.width / 2,
            m_Blood.anchoredPosition.y - m_Blood.rect.height / 2);

        Vector2 checkImgVertex = new Vector2(m_checkImage.anchoredPosition.x - m_checkImage.rect.width / 2,
            m_checkImage.anchoredPosition.y - m_checkImage.rect.height / 2);

        bool checkVertex1 = checkImgVertex.x < bloodImgVertex.x; 
        bool checkVertex2 = checkImgVertex.y < bloodImgVertex.y;

        Rect bloodRect = m_Blood.rect;
        bloodRect.x = bloodImgVertex.x;
        bloodRect.y = bloodImgVertex.y;

        Rect lensRect = m_Lens.rect; 

        // The blood rect must lie strictly inside a box that starts at the check image's corner
        // and has the lens's size. Example: blood at (0,0), 40×40, has corner (-20,-20); a check
        // image at (0,0), 100×100, has corner (-50,-50). With a 100×100 lens, -50 < -20 and -20 +
        // 40 = 20 < -50 + 100 = 50 on both axes, so the clue is granted.
        bool checkVertex3 = bloodImgVertex.x + bloodRect.width < checkImgVertex.x + lensRect.width;
        bool checkVertex4 = bloodImgVertex.y + bloodRect.height < checkImgVertex.y + lensRect.height;
       
        if (checkVertex1 && checkVertex2 && checkVertex3 && checkVertex4 && !isGet)
        {
            // Adds the clue and plays the effect at the check area. It then persists the GetClue
            // flag that Btn_ShowFlashLight reads, and offers the follow-up chat when m_ChatID is
            // set.
            GameDataManager.Instance.AddClue(m_ClueId, true); 
            UIRoot.Instance.ShowGetReasonEffect(m_ClueId, m_checkImage.anchoredPosition);
            GameDataManager.SaveOperationData("GetClue" + m_ClueId, "1");
            isGet = true;
            UIRoot.Instance.HideRightBottomText();
            if (!m_ChatID.IsNull())
            {
                GameFactory.CanStartChat(m_ChatID);
            }
        }
    }
}
