/*
 * Clicking the object sets m_Value to "1" and marks the operation complete.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class OperationItem : OperationBase, IPointerClickHandler
{
    public void OnPointerClick(PointerEventData eventData)
    {
        m_Value = "1";
        Complete();
    }
}
