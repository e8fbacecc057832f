// Stand-in for namespaces of the label engine that callers import but use no type from (see stubs/README.md).
namespace DYMO.LabelAPI.Exceptions { internal static class NamespaceMarker { } }
namespace DYMO.LabelAPI.Attributes { internal static class NamespaceMarker { } }
namespace DYMO.LabelAPI.Colors { internal static class NamespaceMarker { } }
namespace DYMO.LabelAPI.Constants { internal static class NamespaceMarker { } }
namespace DYMO.LabelAPI.Converters { internal static class NamespaceMarker { } }
namespace DYMO.LabelAPI.Framework { internal static class NamespaceMarker { } }
namespace DYMO.LabelAPI.PlatformSpecific { internal static class NamespaceMarker { } }
namespace DYMO.LabelAPI.Utilities { internal static class NamespaceMarker { } }
namespace DYMO.LabelAPI.Utils { internal static class NamespaceMarker { } }
namespace DYMO.LabelAPI.Interfaces.Enums { internal static class NamespaceMarker { } }
namespace DYMO.LabelAPI.Public.UserSettings.Interfaces { internal static class NamespaceMarker { } }
