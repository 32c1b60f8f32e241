/*
 * Extension methods for UI Text and Image that look up localized text and sprites through
 * LanguageManager and change alpha either instantly or with a one-second DOTween fade. Every alpha
 * method first calls DOComplete, so a fade that is still running jumps to its end value and cannot
 * overwrite the new state afterwards. Overloads with a bool also set raycastTarget, so hit-testing
 * follows the call.
 */
using DG.Tweening;
using Doozy.Engine.UI;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Extension
{
    /// <summary>
    /// The enum is cast to its integer and turned into a string key, so a member whose value is 5
    /// looks up the key "5".
    /// </summary>
    public static void SetText(this Text Text, TextID TextId)
    {
        Text.text = LanguageManager.GetText(((int)TextId).ToString());
    }

    public static void SetText(this Text Text, string TextId)
    {
        Text.text = LanguageManager.GetText(TextId);
    }

    public static void SetText(this Text Text, int TextId)
    {
        Text.text = LanguageManager.GetText(TextId);
    }

    /// <summary>
    /// Uses the same enum-to-number-string key scheme as SetText, but resolves the key to a sprite
    /// through the LanguageManager instance.
    /// </summary>
    public static void SetSpriteText(this Image Image, SpriteTextId SpriteId)
    {
        Image.sprite = LanguageManager.Instance.GetSpriteText(((int)SpriteId).ToString());
    }

    /// <summary>
    /// Fades from the current alpha to 1 over one second and returns the tween, so callers can
    /// chain on it or wait for it.
    /// </summary>
    public static Tweener Show(this Image Image)
    {
        Image.DOComplete();
        return Image.DOFade(1f, 1f);
    }

    public static Tweener Hide(this Image Image)
    {
        Image.DOComplete();
        return Image.DOFade(0f, 1f);
    }

    /// <summary>
    /// raycastTarget changes at once, when the fade starts and not when it ends.
    /// </summary>
    public static Tweener Show(this Image Image, bool RaycastTarget)
    {
        Image.DOComplete();
        Image.raycastTarget = RaycastTarget;
        return Image.DOFade(1f, 1f);
    }

    public static Tweener Hide(this Image Image, bool RaycastTarget)
    {
        Image.DOComplete();
        Image.raycastTarget = RaycastTarget;
        return Image.DOFade(0f, 1f);
    }

    /// <summary>
    /// Sets alpha with no tween; only the a component of the copied Color changes, so the RGB
    /// values are kept.
    /// </summary>
    public static void InVisiable(this Image Image)
    {
        Image.DOComplete();
        Color color = Image.color;
        color.a = 0f;
        Image.color = color;
    }

    public static void InVisiable(this Image Image, bool RaycastTarget)
    {
        Image.DOComplete();
        Color color = Image.color;
        color.a = 0f;
        Image.color = color;
        Image.raycastTarget = RaycastTarget;
    }

    public static void Visiable(this Image Image)
    {
        Image.DOComplete();
        Color color = Image.color;
        color.a = 1f;
        Image.color = color;
    }

    public static void Visiable(this Image Image, bool RaycastTarget)
    {
        Image.DOComplete();
        Color color = Image.color;
        color.a = 1f;
        Image.color = color;
        Image.raycastTarget = RaycastTarget;
    }

    public static Tweener Show(this Text Text)
    {
        Text.DOComplete();
        return Text.DOFade(1f, 1f);
    }

    public static Tweener Hide(this Text Text)
    {
        Text.DOComplete();
        return Text.DOFade(0f, 1f);
    }

    public static Tweener Show(this Text Text, bool RaycastTarget)
    {
        Text.DOComplete();
        Text.raycastTarget = RaycastTarget;
        return Text.DOFade(1f, 1f);
    }

    public static Tweener Hide(this Text Text, bool RaycastTarget)
    {
        Text.DOComplete();
        Text.raycastTarget = RaycastTarget;
        return Text.DOFade(0f, 1f);
    }

    public static void InVisiable(this Text Text)
    {
        Text.DOComplete();
        Color color = Text.color;
        color.a = 0f;
        Text.color = color;
    }

    public static void Visiable(this Text Text)
    {
        Text.DOComplete();
        Color color = Text.color;
        color.a = 1f;
        Text.color = color;
    }

    /// <summary>
    /// Replaces the text with a check mark over 0.5 seconds, with rich text enabled and scramble
    /// characters drawn from all character sets.
    /// </summary>
    public static Tweener PasswordRight(this Text Text)
    {
        Text.DOComplete();
        return Text.DOText("✓", 0.5f, true, ScrambleMode.All, null);
    }
}
