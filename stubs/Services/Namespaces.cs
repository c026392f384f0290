// Stand-in for namespaces of the publisher SDK that game files import but use nothing from (the SDK
// is not available here). A namespace is seen from another assembly only through a type in it,
// hence the internal placeholder in each.
namespace CyveBexSdk.Internal.State { internal static class Placeholder { } }
namespace CyveBexSdk.Internal.Analytics { internal static class Placeholder { } }
