/*
 * Namespaces of the maker's SDK that the game names in using directives without using a type of
 * them. A namespace exists only when it holds a type, so each holds one internal placeholder.
 */
namespace Norvario.IAP
{
    internal static class NamespaceAnchor { }
}

namespace Norvario.Utils
{
    internal static class NamespaceAnchor { }
}

namespace Norvario.SDKAsset
{
    internal static class NamespaceAnchor { }
}
