/*
 * Two plain chart data points: a category paired with a numeric value, and an x/y pair of doubles.
 */
using Refit;
using Xamarin.Forms;
using Ralnerex.Framework;
using Toasts.Forms.Plugin.Abstractions;
using System.ComponentModel;

namespace PocketDoctor
{
    public class CategoricalData
    {
        public object Category { get; set; }
        public double Value { get; set; }
    }

    public class NumericalData
    {
        public double XData { get; set; }
        public double YData { get; set; }
    }
}
