// Namespaces that the Android app's files import but take nothing from: each holds an empty anchor so that the import resolves.
namespace MenuTools
{
    static class Anchor { }
}

namespace SettingsTools
{
    static class Anchor { }
}

namespace PocketDoctor.TPortable.Services.Basic
{
    static class Anchor { }
}
