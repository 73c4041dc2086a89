// Ralnerex.Core.Json is imported by PocketDoctor (PatientInDetail.xaml.cs) but nothing in it is used;
// this type only makes the namespace exist.
namespace Ralnerex.Core.Json
{
    internal static class NamespaceAnchor
    {
    }
}
