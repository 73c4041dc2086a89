/*
 * The namespace DaldeTec.Controls.Charts, which App and DashWidgetView import.
 */
namespace DaldeTec.Controls.Charts
{
    internal class NamespaceAnchor
    {
    }
}
