/*
 * Base of the legends a chart can be given, a view the renderer fills with the chart's entries.
 */
namespace DaldeTec.Controls
{
	public abstract class LegendBase : ViewBase
	{
	}
}
