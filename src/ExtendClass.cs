/*
 * Extension helpers the game calls on components, strings, transforms, game objects and graphics.
 */
using UnityEngine;
using UnityEngine.UI;

public static class ExtendClass
{
    public static void SetActive(this Component component, bool active)
    {
        component.gameObject.SetActive(active);
    }

    public static bool IsNull(this string str)
    {
        return string.IsNullOrEmpty(str);
    }

    /// <summary>
    /// The component T on the child at path, or null when there is no such child.
    /// </summary>
    public static T GetComponent<T>(this Transform parent, string path) where T : Component
    {
        Transform child = parent.Find(path);
        return child == null ? null : child.GetComponent<T>();
    }

    public static RectTransform GetRectTransform(this GameObject go)
    {
        return go.transform as RectTransform;
    }

    public static void SetAlpha(this Graphic graphic, float alpha)
    {
        Color color = graphic.color;
        color.a = alpha;
        graphic.color = color;
    }
}
