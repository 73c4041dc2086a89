// Namespaces that files import without using a type from them.
namespace PocketDoctor.RestApi.ProductionInterface { }
namespace PocketDoctor.Interfaces { }
namespace PocketDoctor.Common { }
namespace PocketDoctor.Extensions { }
namespace PocketDoctor.View_白色主题 { }
namespace PocketDoctor.TPortable.Services.Basic
{
    // imported by PocketDoctor.TDroid (SHAHelper, Scanner); a type makes the namespace visible to it
    internal static class NamespaceAnchor { }
}
