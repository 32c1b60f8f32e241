// Stand-in for the namespaces of packages that src only names in a using directive and never uses a type of:
// Doozy UI (Doozy.Engine.UI), Master Audio (DarkTonic.MasterAudio), DigitalRuby's Sound Manager
// (DigitalRuby.SoundManagerNamespace) and Unity's networking module (UnityEngine.Networking). A namespace is only
// seen from another assembly when it holds a type, so each holds one internal placeholder.

namespace Doozy.Engine.UI
{
    internal static class NamespaceAnchor { }
}

namespace DarkTonic.MasterAudio
{
    internal static class NamespaceAnchor { }
}

namespace DigitalRuby.SoundManagerNamespace
{
    internal static class NamespaceAnchor { }
}

namespace UnityEngine.Networking
{
    internal static class NamespaceAnchor { }
}
