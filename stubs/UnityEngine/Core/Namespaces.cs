// Stand-in of engine namespaces the game only imports (a namespace exists only if it holds a public type).
namespace UnityEngine.Networking
{
    public sealed class NetworkingNamespaceMarker { }
}

namespace UnityEngine.Profiling
{
    public sealed class ProfilingNamespaceMarker { }
}

namespace UnityEngine.Assertions
{
    public sealed class AssertionsNamespaceMarker { }
}

namespace UnityEngine.Serialization
{
    public sealed class SerializationNamespaceMarker { }
}

namespace UnityEngine.Experimental.PlayerLoop
{
    public sealed class PlayerLoopNamespaceMarker { }
}

namespace UnityEngine.AccessControl
{
    public sealed class AccessControlNamespaceMarker { }
}
