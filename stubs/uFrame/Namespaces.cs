// Stand-in for uFrame (outside library): namespaces that src/ imports but takes no member from; one marker type each makes the import resolve.
namespace uFrame.ECS { public static class EcsNamespace { } }
namespace uFrame.Injection { public static class InjectionNamespace { } }
namespace uFrame.Exceptions { public static class ExceptionsNamespace { } }
namespace uFrame.Serialization { public static class SerializationNamespace { } }
namespace uFrame.Kernel.Serialization { public static class KernelSerializationNamespace { } }
namespace Invert.Common { public static class CommonNamespace { } }
namespace Invert.Data { public static class DataNamespace { } }
namespace Invert.Events { public static class EventsNamespace { } }
namespace Invert.uFrame.MVVM { public static class MVVMNamespace { } }
namespace Invert.uFrame.Editor { public static class EditorNamespace { } }
namespace Assets.uFrame.Kernel.UserInterface { public static class UserInterfaceNamespace { } }
