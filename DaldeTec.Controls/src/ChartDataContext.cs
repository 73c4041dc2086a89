/*
 * Wraps an internal chart data context and exposes its series, item, chart, brushes, label,
 * outline and thickness as read-only properties, forwarding each read to the wrapped object.
 */
using Xamarin.Forms;
using DaldeTec;

namespace DaldeTec.Controls
{
	public  class ChartDataContext
	{
		/// <summary>
		/// Set once by the constructor and never replaced; it is not null-checked, so a null here
		/// makes every property read throw NullReferenceException.
		/// </summary>
		private IInternalChartDataContext _internalContext;

		internal ChartDataContext(IInternalChartDataContext internalContext)
		{
			this._internalContext = internalContext;
		}

		public Series Series
		{
			get
			{
				return this._internalContext.Series;
			}
		}

		/// <summary>
		/// Virtual members let a subclass replace the forwarded value, while non-virtual ones
		/// always come from the wrapped context.
		/// </summary>
		public virtual StackedFragmentSeries FragmentSeries
		{
			get
			{
				return this._internalContext.FragmentSeries;
			}
		}
		public virtual object Item
		{
			get
			{
				return this._internalContext.Item;
			}
		}

		public XFDataChart Chart
		{
			get
			{
				return this._internalContext.Chart;
			}
		}

		public DaldeTec.Brush ActualItemBrush
		{
			get
			{
				return this._internalContext.ActualItemBrush;
			}
		}

		public virtual DaldeTec.Brush ItemBrush
		{
			get
			{
				return this._internalContext.ItemBrush;
			}
		}

		public virtual object ItemLabel
		{
			get
			{
				return this._internalContext.ItemLabel;
			}
		}

		public virtual DaldeTec.Brush Outline
		{
			get
			{
				return this._internalContext.Outline;
			}
		}

		public virtual double Thickness
		{
			get
			{
				return this._internalContext.Thickness;
			}
		}
	}
}
