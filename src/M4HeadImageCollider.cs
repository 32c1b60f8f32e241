/*
 * Tracks whether this object's 2D trigger overlaps both objects named ImageH and ImageV; IsShotOk
 * is true only while both overlaps hold.
 */
using UnityEngine;
using UnityEngine.UI;

public class M4HeadImageCollider : MonoBehaviour
{
    ///*水平图碰撞
    private bool IsImageHCollider = false;

    ///*垂直图碰撞
    private bool IsImageVCollider = false;

    public bool IsShotOk()
    {
        return IsImageHCollider && IsImageVCollider;
    }

    /// <summary>
    /// Clear only resets the flags, and an object still overlapping fires no new enter event, so
    /// its flag stays false until it leaves and re-enters.
    /// </summary>
    public void Clear()
    {
        IsImageHCollider = false;
        IsImageVCollider = false;
    }

    //para collidedObject 碰撞的目标物体的碰撞器

    private void OnTriggerEnter2D(Collider2D collidedObject)
    {
        // Matching is by exact GameObject name; other colliders change no flag but are still
        // logged.
        if (collidedObject.gameObject.name == "ImageH")
        {
            IsImageHCollider = true;
        }
        else if (collidedObject.gameObject.name == "ImageV")
        {
            IsImageVCollider = true;
        }
        Debug.Log("OnTriggerEnter2D");
    }

    private void OnTriggerExit2D(Collider2D collidedObject)
    {
        if (collidedObject.gameObject.name == "ImageH")
        {
            IsImageHCollider = false;
        }
        else if (collidedObject.gameObject.name == "ImageV")
        {
            IsImageVCollider = false;
        }
        Debug.Log("OnTriggerExit2D");
    }
}
