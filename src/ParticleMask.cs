/*
 * Copies the world-space corners of this RectTransform into the _MinX, _MinY, _MaxX and _MaxY
 * floats of m_Material. Init must be called once, and it runs again whenever the rect's dimensions
 * change.
 */
using UnityEngine;

/// <summary>
/// 粒子遮罩
/// </summary>
public class ParticleMask : MonoBehaviour
{
    public Material m_Material;
    // Use this for initialization
    public void Init()
    {
        Vector3[] corners = new Vector3[4];
        ((RectTransform)transform).GetWorldCorners(corners);
        //corners[0]表示当前左下角世界坐标 corners[1]表示当前左上角世界坐标 corners[2]表示当前右上角世界坐标 corners[3]表示当前右下角世界坐标
        float left = corners[0].x;
        // The bottom-left corner supplies both minimum values and the top-right corner both
        // maximum values.
        float bottom = corners[0].y;
        float right = corners[2].x;
        float top = corners[2].y;
        m_Material.SetFloat("_MinX", left);
        m_Material.SetFloat("_MinY", bottom);
        m_Material.SetFloat("_MaxX", right);
        m_Material.SetFloat("_MaxY", top);
    }

    /// <summary>
    /// 坐标重新变化
    /// </summary>
    void OnRectTransformDimensionsChange()
    {
        Init();
    }
}
