/*
 * Frame animation from m_Sprites onto the Image on the same object, m_FPS frames a second,
 * started whenever the object is enabled. Forward restarts each pass at the first frame, PingPong
 * runs back down; m_LoopTimes passes (-1 for ever) end as m_EndType says. Stop shows the first
 * frame and stops.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Image))]
public class PlayFrameBySprites : MonoBehaviour
{
    public Sprite[] m_Sprites = new Sprite[0];
    public float m_FPS = 10;
    public int m_LoopTimes = -1;
    public PlayFrameType m_PlayType = PlayFrameType.Forward;
    public PlayFrameEndType m_EndType = PlayFrameEndType.None;

    private Image m_Image;
    private int m_Frame;
    private int m_Dir;
    private int m_LoopLeft;
    private float m_Delta;
    private bool m_IsPlaying;

    void Awake()
    {
        m_Image = GetComponent<Image>();
    }

    void OnEnable()
    {
        m_Dir = 1;
        m_LoopLeft = m_LoopTimes;
        m_Delta = 0;
        m_Frame = 0;
        m_IsPlaying = true;
        SetSprite();
    }

    void Update()
    {
        if (!m_IsPlaying || m_Sprites.Length == 0)
        {
            return;
        }
        m_Delta += Time.deltaTime;
        if (m_Delta < 1 / m_FPS)
        {
            return;
        }
        m_Delta = 0;
        m_Frame += m_Dir;
        if (m_Frame >= m_Sprites.Length && m_PlayType == PlayFrameType.PingPong)
        {
            m_Dir = -1;
            m_Frame = System.Math.Max(0, m_Sprites.Length - 2);
        }
        else if (m_Frame >= m_Sprites.Length || m_Frame < 0)
        {
            // One pass done.
            if (m_LoopLeft > 0 && --m_LoopLeft == 0)
            {
                End();
                return;
            }
            m_Dir = 1;
            m_Frame = 0;
        }
        SetSprite();
    }

    void End()
    {
        m_IsPlaying = false;
        if (m_EndType == PlayFrameEndType.Disable)
        {
            gameObject.SetActive(false);
        }
        else if (m_EndType == PlayFrameEndType.Destroy)
        {
            Destroy(gameObject);
        }
    }

    void SetSprite()
    {
        if (m_Sprites.Length > 0)
        {
            m_Image.sprite = m_Sprites[m_Frame];
        }
    }

    public void Stop()
    {
        m_IsPlaying = false;
        m_Frame = 0;
        SetSprite();
    }
}
