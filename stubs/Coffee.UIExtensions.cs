// Stand-in for Coffee's UIEffect package (Coffee.UIExtensions): only UIShiny, which src names as a field type.
// src itself holds EffectAreaExtensions and the effect enums of this namespace.

namespace Coffee.UIExtensions
{
    public class UIShiny : UnityEngine.UI.BaseMeshEffect
    {
    }
}
