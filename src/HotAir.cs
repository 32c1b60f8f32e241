/*
 * Animates distortion properties on the Image's material. On enable, both scroll values reset to
 * zero and loop linearly to the offsets over m_Time, with m_Power as the strength.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class HotAir : MonoBehaviour
{
    [Range(-1, 1)]
    public float m_XOffset;

    [Range(-1, 1)]
    public float m_YOffset;

    [Range(0, 3.402823E+38F)]
    public float m_Time;

    [Range(0, int.MaxValue)]
    public float m_Power;

    private Material m_Material;

    #region Unity标准方法

    private void Awake()
    {
        Image image = GetComponent<Image>();
        m_Material = image.material;
    }

    private void OnEnable()
    {
        m_Material.SetFloat("_DistortionScrollY", 0);
        m_Material.SetFloat("_DistortionScrollX", 0);
        m_Material.SetFloat("_DistortionPower", m_Power);
        m_Material.DOFloat(m_YOffset, "_DistortionScrollY", m_Time).SetLoops(-1).SetEase(Ease.Linear);
        m_Material.DOFloat(m_XOffset, "_DistortionScrollX", m_Time).SetLoops(-1).SetEase(Ease.Linear);
    }

    private void OnDisable()
    {
        // Passing false kills the tweens without snapping them to their end values.
        m_Material.DOKill(false);
    }
    #endregion
}
