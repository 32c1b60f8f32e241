/*
 * Option enums for UI graphic effects: blur strength, colour blending, effect area, shadow style
 * and tone.
 */
namespace Coffee.UIExtensions
{
    // Blur level of an effect.
    public enum BlurMode
    {
        /// <summary>
        /// Being 0, None is the blur mode of any field left unset.
        /// </summary>
        None = 0,
        FastBlur,
        MediumBlur,
        DetailBlur,
    }

    // How the effect color is combined with the graphic.
    public enum ColorMode
    {
        /// <summary>
        /// Multiply is 0, so it is the default for an unset colour mode.
        /// </summary>
        Multiply = 0,
        Fill,
        Add,
        Subtract,
    }

    // Area an effect is applied to.
    public enum EffectArea
    {
        RectTransform,
        Fit,
        Character,
    }

    // Shadow style of a graphic.
    public enum ShadowStyle
    {
        None = 0,
        Shadow,
        Outline,
        Outline8,
        Shadow3,
    }

    // Tone of an effect.
    public enum ToneMode
    {
        None = 0,
        Grayscale,
        Sepia,
        Nega,
        Pixel,
        Mono,
        Cutoff,
        Hue,
    }
}
