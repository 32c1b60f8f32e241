/*
 * Flying icon effect. The object follows mouse clicks until an effect starts. Each effect loads a
 * sprite by id and runs a DOTween sequence that grows, moves and shrinks the icon while fading it,
 * then destroys its own GameObject when the fade finishes. Each Play method sets IsAnim first,
 * which freezes click-following for the rest of the object's life. PlayGetGuessEffect picks a
 * different destination while the analyze window is open.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class GetClueEffect : MonoBehaviour
{
    Vector2 m_TouchPos;
    bool IsAnim;
    // Update is called once per frame
    void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {
            ShowClickEffect();
        }
    }

    void ShowClickEffect()
    {
        Vector2 localPos = Vector2.one;
        // Converts the click's screen point into the local space of the UI root canvas's
        // RectTransform, using the canvas camera.
        RectTransformUtility.ScreenPointToLocalPointInRectangle(UIRoot.Instance.m_Canvas.transform as RectTransform, Input.mousePosition, UIRoot.Instance.m_Canvas.worldCamera, out localPos);
        m_TouchPos = localPos;

        // Once an effect is playing, the position is left to the tweens.
        if (!IsAnim)
        {
            RectTransform part = (RectTransform)transform;
            part.anchoredPosition = m_TouchPos;
        }
    }
    public void PlayClueEffect(string clueID)
    {
        IsAnim = true;

        Image part = gameObject.GetComponent<Image>();
        part.Visiable();
        part.sprite = AssetBundleManager.Instance.LoadAsset<UnityEngine.Sprite>(AssetBundleNames.textures, clueID);

        // Built paused so every step can be placed on the timeline before PlayForward starts it;
        // auto-kill frees the sequence when it completes.
        Sequence tweener = DOTween.Sequence().SetAutoKill(true).Pause();

        RectTransform part_rect = (RectTransform)transform;

       
        // Starting from zero size makes the first 0.3 s read as the icon popping in.
        part_rect.sizeDelta = new Vector2(0, 0);
        
        // Timeline: from 0 to 0.3 s the icon grows to 150 while moving to (0,0); from 0.5 to 1.3 s
        // it moves to (568,320) and shrinks to 50; the fade to 0.3 alpha runs from 0.6 to 1.1 s,
        // and its completion destroys the object.
        tweener.Append(part_rect.DOSizeDelta(new Vector2(150, 150), 0.3f));
        tweener.Insert(0, part_rect.DOAnchorPos(new Vector2(0, 0), 0.3f));
        tweener.Insert(0.5f, part_rect.DOAnchorPos(new Vector2(568, 320), 0.8f));
        tweener.Insert(0.5f, part_rect.DOSizeDelta(new Vector2(50, 50), 0.8f));
        tweener.Insert(0.6f, part.DOFade(0.3f, 0.5f).OnComplete(() =>
        {
            GameObject.Destroy(gameObject);
        }));
        tweener.PlayForward();
    }
    public void PlayClueEffect(string clueID,Vector2 pos)
    {
        IsAnim = true;

        Image part = gameObject.GetComponent<Image>();
        part.Visiable();
        RectTransform part_rect = (RectTransform)gameObject.transform;
       
        // Unlike the first overload, the pop-in starts from the given position and travels from
        // there to (0,0).
        part_rect.anchoredPosition = pos;
        part.sprite = AssetBundleManager.Instance.LoadAsset<UnityEngine.Sprite>(AssetBundleNames.textures, clueID);

        Sequence tweener = DOTween.Sequence().SetAutoKill(true).Pause();

        RectTransform prt_rect = (RectTransform)transform;
        prt_rect.sizeDelta = new Vector2(0, 0);

        tweener.Append(prt_rect.DOSizeDelta(new Vector2(150, 150), 0.3f));
        tweener.Insert(0, prt_rect.DOAnchorPos(new Vector2(0, 0), 0.3f));
        tweener.Insert(0.5f, prt_rect.DOAnchorPos(new Vector2(568, 320), 0.8f));
        tweener.Insert(0.5f, prt_rect.DOSizeDelta(new Vector2(50, 50), 0.8f));
        tweener.Insert(0.6f, part.DOFade(0.3f, 0.5f).OnComplete(() =>
        {
            GameObject.Destroy(gameObject);
        }));
        tweener.PlayForward();
    }

    public void PlayGetGuessEffect(string GuessID)
    {
        Window_Analyze analyzeWindow = WindowManager.Instance.GetWindow<Window_Analyze>(WindowName.Window_Analyze);
        if (analyzeWindow && analyzeWindow.IsOpen)
        {
            IsAnim = true;
            Image part = gameObject.GetComponent<Image>();
            part.Visiable();
            gameObject.transform.localPosition = new Vector2(0, 0);
            part.sprite = AssetBundleManager.Instance.LoadAsset<UnityEngine.Sprite>(AssetBundleNames.textures, GuessID);

            Sequence tweener = DOTween.Sequence().SetAutoKill(true).Pause();

            RectTransform part_rect = (RectTransform)transform;
            // Size is set to 150 before a tween to that same size is appended, so the first 0.3 s
            // only holds the icon in place at full size.
            part_rect.sizeDelta = new Vector2(150, 150);

            tweener.Append(part_rect.DOSizeDelta(new Vector2(150, 150), 0.3f));

            // From 0.3 s the icon travels to the lower-left point over 0.8 s; the fade runs from
            // 0.4 to 0.9 s and then destroys the object.
            tweener.Insert(0.3f, part_rect.DOAnchorPos(new Vector2(-497, -205f), 0.8f));
            tweener.Insert(0.3f, part_rect.DOSizeDelta(new Vector2(50, 50), 0.8f));
            tweener.Insert(0.4f, part.DOFade(0.3f, 0.5f).OnComplete(() =>
            {
                GameObject.Destroy(gameObject);
            }));
            tweener.PlayForward();
        }
        else
        {
            IsAnim = true;
            Image part = gameObject.GetComponent<Image>();
            part.Visiable();
            gameObject.transform.localPosition = new Vector2(0, 0);
            part.sprite = AssetBundleManager.Instance.LoadAsset<UnityEngine.Sprite>(AssetBundleNames.textures, GuessID);

            Sequence tweener = DOTween.Sequence().SetAutoKill(true).Pause();

            RectTransform part_rect = (RectTransform)transform;
            part_rect.sizeDelta = new Vector2(150, 150);

            tweener.Append(part_rect.DOSizeDelta(new Vector2(150, 150), 0.3f));
            // When the analyze window is missing or closed, the destination is the same
            // upper-right point that the clue effects use.
            tweener.Insert(0.3f, part_rect.DOAnchorPos(new Vector2(568, 320), 0.8f));
            tweener.Insert(0.3f, part_rect.DOSizeDelta(new Vector2(50, 50), 0.8f));
            tweener.Insert(0.4f, part.DOFade(0.3f, 0.5f).OnComplete(() =>
            {
                GameObject.Destroy(gameObject);
            }));
            tweener.PlayForward();
        }
    }
}
