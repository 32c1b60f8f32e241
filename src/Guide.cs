/*
 * Tutorial overlay that masks the screen except for a circle, whose centre and radius are pushed
 * into the image material's _Center and _Silder properties, with an animated finger pointing at
 * it. InitClick sets the circle and the step name and shows the overlay. A click inside the circle
 * is forwarded to the first object under it whose GuideStep accepts that step name; in drag mode,
 * a drag starting inside the circle is forwarded to a ScrollRect instead. Either way, Complete
 * saves the step, hides the overlay and runs the finish callback. Init, called from Start, caches
 * components and hides the object, so it must run before InitClick.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
public class Guide : MonoBehaviour ,IPointerClickHandler,IDragHandler,IEndDragHandler,IBeginDragHandler
{
    public static Guide Instance;
    public RectTransform m_FingerTrans;
    public RectTransform mPos;
    internal Image m_FingerImage;
    private RectTransform m_Trans;
    private Material m_Material;
    private float m_TargetRadius = 100;
    private Vector2 m_TargetPos = new Vector2(65, 0);
    public string m_OperationName;
    private System.Action m_FinishCallBack;
    internal Sequence m_Tweener;
    /// <summary>
    /// 0 means click mode; 1 enables drag forwarding in the drag handlers.
    /// </summary>
    private int m_GuideType = 0;
    // Use this for initialization
    void Awake ()
    {
        Instance = this;
    }
    void Start ()
    {
        Init();
    }
    private string m_GuideName;
    private ScrollRect m_Scroll;
    public void Init()
    {
        Image part = this.GetComponent<Image>();
        part.enabled = true;
        m_Material = this.GetComponent<Image>().material;
        m_Trans = this.GetComponent<RectTransform>();
        m_FingerImage = m_FingerTrans.GetComponent<Image>();
        this.gameObject.SetActive(false);
    }
    /// <param name="Pos"></param>
    /// <param name="Radius"></param>
    /// <param name="guideName"></param>
    /// <param name="FinishCallBack"></param>
    /// <param name="GuideType">0正常 1滑动</param>
    public void InitClick(Vector2 Pos, float Radius, string guideName,System.Action FinishCallBack = null, int GuideType = 0)
    {
        // Once a mission has been passed, guides are skipped unless the current mission is
        // Mission1. When MissionManager has no instance, the guide still shows.
        if (GameDataManager.LastMission > 0)
        {
            if (MissionManager.Instance != null && MissionManager.Instance.GetNowMissionName() != MissionName.Mission1)
            {
                return;
            }
        }
        // Stops the previous step's looping finger tween before a new one starts.
        m_FingerTrans.DOKill();
        this.transform.SetAsLastSibling();
        m_OperationName = guideName;
        m_GuideName = guideName;
        m_TargetPos = Pos;
        m_TargetRadius = Radius;
        m_Material.SetVector("_Center",Pos);
        // The radius starts at 1136 and tweens down to Radius over 0.5 s, so the hole shrinks onto
        // the target.
        m_Material.SetFloat("_Silder",1136);
        m_Material.DOFloat(Radius,"_Silder",0.5f);
        m_GuideType = GuideType;
        m_FinishCallBack = FinishCallBack;
        this.gameObject.SetActive(true);
        Vector2 TargetEnd = Pos + new Vector2(10, 10);
        m_FingerImage.color = Color.white;
        // The finger moves to 10 px up and right of the target, then yoyos between there and the
        // target until DOKill stops it.
        m_FingerTrans.DOAnchorPos(TargetEnd, 0.5f).OnComplete(() => 
        {
            m_FingerTrans.DOAnchorPos(Pos, 0.5f).SetLoops(-1, LoopType.Yoyo).SetEase(Ease.Linear);
        });
        Debug.Log("============" + guideName + "===============");
    }

    /// <summary>
    /// Same as InitClick but without the mission check, so the guide shows regardless of progress.
    /// </summary>
    public void InitClick2(Vector2 Pos, float Radius, string guideName, System.Action FinishCallBack = null, int GuideType = 0)
    {
        m_FingerTrans.DOKill();
        this.transform.SetAsLastSibling();
        m_OperationName = guideName;
        m_GuideName = guideName;
        m_TargetPos = Pos;
        m_TargetRadius = Radius;
        m_Material.SetVector("_Center", Pos);
        m_Material.SetFloat("_Silder", 1136);
        m_Material.DOFloat(Radius, "_Silder", 0.5f);
        m_GuideType = GuideType;
        m_FinishCallBack = FinishCallBack;
        this.gameObject.SetActive(true);
        Vector2 TargetEnd = Pos + new Vector2(10, 10);
        m_FingerImage.color = Color.white;
        m_FingerTrans.DOAnchorPos(TargetEnd, 0.5f).OnComplete(() =>
        {
            m_FingerTrans.DOAnchorPos(Pos, 0.5f).SetLoops(-1,LoopType.Yoyo).SetEase(Ease.Linear);
        });
        Debug.Log("============" + guideName + "===============");
    }
    public void InitClick(Transform tra, float Radius, string guideName,System.Action FinishCallBack = null)
    {
        Vector2 pos = GameFactory.UIPointConvert(tra);
        mPos.anchoredPosition = pos;
        InitClick(pos, Radius, guideName, FinishCallBack, 0);

    }
    public void InitClick(Transform tra, string guideName, System.Action FinishCallBack = null)
    {
        Vector2 pos = GameFactory.UIPointConvert(tra);
        float Radius = 30;
        RectTransform rect = (RectTransform)tra;
        Rect r1 = rect.rect;
        // The radius is half the larger side of the target rect; for example, 200×80 gives 100.
        // The cast requires tra to be a RectTransform.
        if (r1.width > r1.height)
        {
            Radius = r1.width / 2;
        }
        else
        {
            Radius = r1.height / 2;
        }
        mPos.anchoredPosition = pos;
        InitClick(pos, Radius, guideName, FinishCallBack, 0);

    }
    /// <summary>
    /// 响应点击
    /// </summary>
    /// <param name="eventData"></param>
    public void OnPointerClick(PointerEventData eventData)
    {
        // Clicks outside the circle are swallowed by the overlay.
        if (ChargeEventIn(eventData.position))
        {
            PassClickEvent(eventData, ExecuteEvents.pointerClickHandler);
        }


    }
    /// <summary>
    /// 开始拖拽
    /// </summary>
    /// <param name="eventData"></param>
    public void OnBeginDrag(PointerEventData eventData)
    {
        if (m_GuideType != 1)
        {
            return;
        }
        if (ChargeEventIn(eventData.position))
        {
            List<RaycastResult> list = new List<RaycastResult>();
            EventSystem.current.RaycastAll(eventData, list);
            // Index 1 is the second hit under the pointer; only a ScrollRect on that object
            // receives the drag.
            m_Scroll = list[1].gameObject.GetComponent<ScrollRect>();
            if (m_Scroll == null)
            {
                return;
            }
            // Calling OnInitializePotentialDrag before OnBeginDrag repeats the order in which the
            // EventSystem sends these events, so the ScrollRect sets up its drag state.
            m_Scroll.OnInitializePotentialDrag(eventData);
            m_Scroll.OnBeginDrag(eventData);
        }
    }

    public void OnDrag(PointerEventData eventData)
    {
        if (m_GuideType != 1)
        {
            return;
        }
        if (m_Scroll != null)
        {
            m_Scroll.OnDrag(eventData);
        }
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        if (m_GuideType != 1)
        {
            return;
        }
        // Only a drag captured in OnBeginDrag completes the step.
        if (m_Scroll != null)
        {
            m_Scroll.OnEndDrag(eventData);
            m_Scroll = null;
            Complete();
        }
    }
    /// <summary>
    /// 判断是否在有效点击区域范围
    /// </summary>
    /// <param name="Pos"></param>
    /// <returns></returns>
    public bool ChargeEventIn(Vector2 Pos)
    {
        Vector2 ChangePoint;
        // Pos is a screen point, mapped with Camera.main into the overlay's local space, the same
        // space as m_TargetPos. With target (65,0) and radius 100, a local point (150,50) lies
        // about 98.6 away and counts as inside; a point exactly on the edge also counts.
        if (RectTransformUtility.ScreenPointToLocalPointInRectangle(m_Trans, Pos, Camera.main, out ChangePoint))
        {
            if (Vector2.Distance(ChangePoint, m_TargetPos) > m_TargetRadius)
            {
                return false;
            }
            else
            {
                return true;
            }
        }
        // A point that cannot be mapped onto the overlay's plane is treated as outside.
        return false;
    }
    /// <summary>
    /// 穿透范围内的点击事件
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <param name="data"></param>
    /// <param name="function"></param>
    public void PassClickEvent<T>(PointerEventData data, ExecuteEvents.EventFunction<T> function) where T : IEventSystemHandler
    {
        List<RaycastResult> list = new List<RaycastResult>();
        EventSystem.current.RaycastAll(data, list);
        // The object the event originally hit is skipped, leaving the objects underneath as
        // candidates.
        GameObject CurrentSelectGameObject = data.pointerCurrentRaycast.gameObject;
        for (int i = 0; i < list.Count; i++)
        {
            if (CurrentSelectGameObject != list[i].gameObject)
            {
                GuideStep guide = list[i].gameObject.GetComponent<GuideStep>();
                if (guide != null)
                {
                    string guideName = this.m_GuideName;
                    bool state = guide.IsHaveStep(guideName);
                    if (state == true)
                    {
                        // Complete runs before the forwarded click, so the step is saved, the
                        // overlay hidden and the callback run before the target handles the click.
                        // The break forwards the click to at most one object.
                        Complete();
                        ExecuteEvents.Execute<T>(list[i].gameObject, data, function);
                        break;
                    }


                }
            }
        }

    }
    public void Complete()
    {
        // Persists the step under m_OperationName, which InitClick sets to the guide name.
        GameDataManager.SaveGuideData(m_OperationName);
        m_FingerTrans.DOKill();
        m_Tweener.Kill();
        this.gameObject.SetActive(false);
        if (m_FinishCallBack != null)
        {
            m_FinishCallBack();
        }
    }
}
