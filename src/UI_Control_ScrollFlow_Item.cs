/*
 * Each carousel item keeps a scalar position v. Drag adds to it, and Refresh asks the parent
 * UI_Control_ScrollFlow to map v to an x position, a brightness value and a scale. Init must run
 * first, because Refresh uses the cached RectTransform, parent and base colour.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
/// <summary>
/// 整章分布
/// </summary>
public class UI_Control_ScrollFlow_Item : MonoBehaviour
{
    private UI_Control_ScrollFlow parent;
    /// <summary>
    /// 自身的RectTransform
    /// </summary>
	[HideInInspector]
    public RectTransform rect;
    public Image img;
    public List<Image> imgList;
    public List<Text> txtList;
	[HideInInspector]
    public int index;
    public float v;
    /// <summary>
    /// 留存一份坐标，减少垃圾分配
    /// </summary>
    private Vector3 p;
    /// <summary>
    /// 缩放值
    /// </summary>
    private Vector3 s;
    public float sv;
    /// <summary>
    /// 颜色值
    /// </summary>
	private Color color;
    /// <summary>
    /// 初始化
    /// </summary>
	public void Init(UI_Control_ScrollFlow _parent)
    {
        rect = GetComponent<RectTransform>();
        parent = _parent;
        if (img != null)
        {
            color = img.color;
        }
    }
    /// <summary>
    /// 拖动
    /// </summary>
	public void Drag(float value)
    {
        v += value;
        Refresh();
    }

    public void Refresh()
    {
        p = rect.localPosition;
        p.x =  parent.GetPosition(v);
        rect.localPosition = p;
        // Below 0.2 the item becomes fully transparent. At or above it, the main image is tinted
        // grey by the value; for example, 0.6 gives RGB 0.6 with alpha 1.
        float apa = parent.GetApa(v);
        if (apa < 0.2f)
        {
            //不显示
            color.a = 0;
        }
        else
        {
            color.a = 1;
        }
        color.r = apa;
        color.g = apa;
        color.b = apa;
        if (img != null)
        {
            img.color = color;
        }

        // Child images and texts keep their own colours and take only the alpha, so they vanish
        // together with the item.
        for (int i = 0; i < imgList.Count; i++)
        {
            imgList[i].color = new Color(imgList[i].color.r, imgList[i].color.g, imgList[i].color.b, color.a);
        }
        for (int i = 0; i < txtList.Count; i++)
        {
            txtList[i].color = new Color(txtList[i].color.r, txtList[i].color.g, txtList[i].color.b, color.a);
        }

        sv = parent.GetScale(v);
        s.x = sv;
        s.y = sv;
        s.z = 1;
        rect.localScale = s;
    }
}
