// Namespaces PocketDoctor only imports, of libraries not known: nothing in them is used.
namespace DataCache { internal class Anchor { } }
namespace ToastNotifications { internal class Anchor { } }
