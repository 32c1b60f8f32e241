/*
 * Makes a hint cursor bob back and forth. Awake rotates the sprite to face the chosen direction
 * and starts an endless yoyo tween toward a point 10 units away. Enabling or disabling the object
 * resumes or pauses that tween.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using Norvario.SDK;

public class ComponentCursorMove : MonoBehaviour {
    /// <summary>游标偏移方向</summary>
    public CursorDirection m_Direction;

    RectTransform m_Trans;

    void Awake() {
        m_Trans = GetComponent<RectTransform>();
        Vector2 vector = m_Trans.anchoredPosition;
        // For Down, a cursor at (0, 0) bobs between (0, 0) and (0, -10), with each leg taking half
        // a second. A direction not in this switch leaves the target at the start, so the cursor
        // does not move.
        switch (m_Direction) {
            case CursorDirection.Down:
                vector.y -= 10;
                gameObject.transform.localEulerAngles = new Vector3(0, 0, 0);
                break;
            case CursorDirection.Up:
                vector.y += 10;
                gameObject.transform.localEulerAngles = new Vector3(0, 0, 180);
                break;
            case CursorDirection.Left:
                vector.x -= 10;
                gameObject.transform.localEulerAngles = new Vector3(0, 0, 270);
                break;
            case CursorDirection.Right:
                vector.x += 10;
                gameObject.transform.localEulerAngles = new Vector3(0, 0, 90);
                break;

            case CursorDirection.LeftDown:
                vector.x -= 10;
                vector.y -= 10;
                gameObject.transform.localEulerAngles = new Vector3(0, 0, -45);
                break;
        }

        if (m_Direction == CursorDirection.LeftDown) {
            // AutoKill is off so the tween is kept, and DOPlayForward and DOPause in OnEnable and
            // OnDisable can still find it.
            m_Trans.DOAnchorPos(vector, 0.5f, false).SetLoops(-1, LoopType.Yoyo).SetAutoKill(false);
        }
        else {
            m_Trans.DOAnchorPos(vector, 0.5f, false).SetLoops(-1, LoopType.Yoyo).SetAutoKill(false);
        }
    }

    private void OnEnable() {
        m_Trans.DOPlayForward();
    }

    private void OnDisable() {
        m_Trans.DOPause();
    }


}
