// Declarations of third-party namespaces that the game imports but uses nothing from (their
// plug-ins are not available here), so that the `using` lines compile. A namespace is seen from
// another assembly only through a type in it, hence the internal placeholder in each.
namespace EnhancedUI.EnhancedScroller { internal static class Placeholder { } }
namespace EasyMobile { internal static class Placeholder { } }
namespace ScriptableObjectArchitecture { internal static class Placeholder { } }
namespace Gilzoide.Saves { internal static class Placeholder { } }
namespace FantasticGameKit { internal static class Placeholder { } }
namespace PlayerPrefsManager { internal static class Placeholder { } }
namespace LazyFramework { internal static class Placeholder { } }
namespace LazyFramework.Managers { internal static class Placeholder { } }
namespace EazyTools.Services.Factory { internal static class Placeholder { } }
namespace EazyTools.Services.StateMachine { internal static class Placeholder { } }
namespace EazyTools.Services.Data { internal static class Placeholder { } }
namespace EazyTools.Services.Pooling { internal static class Placeholder { } }
namespace Lean.Pool { internal static class Placeholder { } }
namespace Sirenix.Utilities { internal static class Placeholder { } }
namespace UnityEngine.Audio { internal static class Placeholder { } }
