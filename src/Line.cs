/*
 * Draws a connector made of prefab segments under this object: a row of `width` horizontal pieces,
 * then a column of `height` vertical pieces at the row's right end, stacked up or down by
 * `heightdirection`. `Start` draws it dotted. `ShowLine` can be called again to redraw it dotted
 * or solid, and it destroys the previously created pieces first.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Line : MonoBehaviour
{
    public int width;
    public int height;
    public LineHeightDirection heightdirection;
    List<GameObject> lines = new List<GameObject>();
    private bool m_isDottedLine = true;
    void Start()
    {
        ShowLine(m_isDottedLine);
    }

    /// <summary>
    /// Every piece is 88.86 units long. For example, with width 3 the horizontal pieces sit at x 0,
    /// 88.86 and 177.72, and the vertical column then starts at x 266.58.
    /// </summary>
    public void ShowLine(bool isDottedLine = true)
    {
        for (int i = 0; i < lines.Count; i++)
        {
            GameObject.Destroy(lines[i]);
        }
        lines.Clear();
        this.m_isDottedLine = isDottedLine;
        // Horizontal pieces are anchored and pivoted at their left-middle, so `localPosition.x` is
        // each piece's left edge.
        var widthPrefab = AssetBundleManager.Instance.LoadAsset<GameObject>(AssetBundleNames.prefabs, "linewidth");
        float lastX = 0;
        for (int i = 0; i < width; i++)
        {
            Vector3 local = Vector3.zero;
            local.x += i * 88.86f;
            var obj = GameObject.Instantiate(widthPrefab, transform, false);
            var rectf = (RectTransform)obj.transform;
            rectf.anchorMax = new Vector2(0, 0.5f);
            rectf.anchorMin = new Vector2(0, 0.5f);
            rectf.pivot = new Vector2(0, 0.5f);
            obj.transform.localPosition = local;
            // Each piece is moved to the first sibling so it draws behind any other children of
            // this object.
            obj.transform.SetAsFirstSibling();
            lastX = local.x;
            lines.Add(obj);
            // Dotted mode swaps the prefab's sprite for the dotted one. Otherwise the prefab's own
            // sprite stays.
            if (isDottedLine)
            {
                var image = obj.GetComponent<Image>();
                image.sprite = AssetBundleManager.Instance.LoadAsset<Sprite>(AssetBundleNames.textures, "dottedline");
            }
        }

        // `lastX` becomes the right end of the horizontal row. With width 0 it stays 0, so the
        // vertical pieces start at the origin.
        if (width > 0)
        {
            lastX = lastX + 88.86f;
        }

        var heightPrefab = AssetBundleManager.Instance.LoadAsset<GameObject>(AssetBundleNames.prefabs, "lineheight");
        for (int i = 0; i < height; i++)
        {
            Vector3 local = Vector3.zero;
            var obj = GameObject.Instantiate(heightPrefab, transform, false);
            local.x = lastX;
            // Up anchors each piece at its bottom-right and stacks it upward from y 0. Down
            // anchors it at its top-right and stacks it downward. Any other direction value leaves
            // all vertical pieces at y 0.
            if (heightdirection == LineHeightDirection.Top)
            {
                RectTransform rectf = (RectTransform)obj.transform;
                rectf.anchorMax = new Vector2(1, 0);
                rectf.anchorMin = new Vector2(1, 0);
                rectf.pivot = new Vector2(1, 0);
                local.y += i * 88.86f;
            }
            else if (heightdirection == LineHeightDirection.Down)
            {
                var rectf = (RectTransform)obj.transform;
                rectf.anchorMax = new Vector2(1, 1);
                rectf.anchorMin = new Vector2(1, 1);
                rectf.pivot = new Vector2(1, 1);
                local.y -= i * 88.86f;
            }
            obj.transform.localPosition = local;
            obj.transform.SetAsFirstSibling();
            lines.Add(obj);

            if (isDottedLine)
            {
                var image = obj.GetComponent<Image>();
                image.sprite = AssetBundleManager.Instance.LoadAsset<Sprite>(AssetBundleNames.textures, "dottedlineH");
            }
        }
    }
}
