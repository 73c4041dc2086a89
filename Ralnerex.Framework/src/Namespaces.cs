// Namespaces that PocketDoctor imports but takes nothing from; each type below only makes its namespace exist.
namespace Ralnerex.Framework.Response { internal static class NamespaceAnchor { } }
namespace Ralnerex.Framework.MedAdvice { internal static class NamespaceAnchor { } }
namespace Ralnerex.Framework.MedReport { internal static class NamespaceAnchor { } }
namespace Ralnerex.Framework.Patients { internal static class NamespaceAnchor { } }
namespace Ralnerex.Framework.Entities { internal static class NamespaceAnchor { } }
namespace Ralnerex.Framework.Config { internal static class NamespaceAnchor { } }
namespace Ralnerex.Framework.Core { internal static class NamespaceAnchor { } }
namespace Ralnerex.Framework.Result { internal static class NamespaceAnchor { } }
namespace Ralnerex.Framework.Service { internal static class NamespaceAnchor { } }
namespace Ralnerex.Framework.Services { internal static class NamespaceAnchor { } }
namespace Ralnerex.Framework.ViewModels { internal static class NamespaceAnchor { } }
namespace Ralnerex.NetImageView { internal static class NamespaceAnchor { } }
