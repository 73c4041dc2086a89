/*
 * Wraps a series viewer in Xamarin.Forms bindable properties for axes, zooming, window scale, grid
 * lines, series and marker brushes, and default axis strokes. Every setter except Axes passes its
 * property name to MarkHasValue from its validation callback, so assigning a value also records it
 * by name. The read-only actual window scales and the visual data export both go through the base
 * MethodResponder, which is null until the chart is ready. The constructor sets a white background
 * and gives each chart its own empty collections.
 */
using System;
using System.Linq.Expressions;
using Xamarin.Forms;
using DaldeTec;

namespace DaldeTec.Controls
{
    public class XFDataChart : SeriesViewer
    {
		/// <summary>
		/// Unlike the other properties, Axes is validated for real: SetValue rejects null, which
		/// Xamarin.Forms reports by throwing. It is also never passed to MarkHasValue. Its default
		/// is null, so the constructor must assign a collection before the property holds a valid
		/// value.
		/// </summary>
		public static readonly BindableProperty AxesProperty = BindableProperty
            .Create<XFDataChart, AxesCollection>(p => p.Axes, 
				default(AxesCollection),
				validateValue: (o, p) => 
					{
						return !(p == null);
					},
                defaultValueCreator: null);
		
		/// <summary>
		/// The setter is private, so callers change the contents of the collection the constructor
		/// creates and cannot swap in another collection or null.
		/// </summary>
		public AxesCollection Axes
		{
			get { 
                return (AxesCollection)base.GetValue (AxesProperty); }
			private set { 
                base.SetValue (AxesProperty, value); }
		}
		
		/// <summary>
		/// The validation callback never rejects a value; it always returns true. It is used only
		/// to pass the property's name to MarkHasValue whenever SetValue assigns a value, and every
		/// property below except Axes repeats this pattern. Validation in Xamarin.Forms runs before
		/// the value is stored, so the name is recorded even if the new value equals the old one.
		/// </summary>
		public static readonly BindableProperty PlotAreaBorderBrushProperty = BindableProperty
            .Create<XFDataChart, DaldeTec.Brush>(p => p.PlotAreaBorderBrush, null, validateValue: (o, v) => {
                ((XFDataChart)o).MarkHasValue("PlotAreaBorderBrush");
                return true;
            
            });
		public DaldeTec.Brush PlotAreaBorderBrush
		{
			get { return (DaldeTec.Brush)base.GetValue(PlotAreaBorderBrushProperty); }
			set { base.SetValue(PlotAreaBorderBrushProperty, value); }
		}

        /// <summary>
        /// The explicit cast passes a null responder through as null but throws
        /// InvalidCastException if a non-null responder does not implement
        /// IDataChartMethodResponder. Callers check MethodResponder for null before using this.
        /// </summary>
        internal IDataChartMethodResponder ChartMethodResponder
        {
            get
            {
                return (IDataChartMethodResponder)base.MethodResponder;
            }
        }

        
        /// <summary>
        /// Checks the base responder before casting, so a chart that is not yet ready fails with a
        /// clear InvalidOperationException rather than a null reference.
        /// </summary>
        public string ExportSerializedVisualData()
        {
            if (base.MethodResponder == null)
            {
                throw new InvalidOperationException("Chart is not ready to respond to visual data requests");
            }

            return this.ChartMethodResponder.ExportSerializedVisualData();
        }

        public XFDataChart()
        {
            this.OnCreateDataChart();
        }
		
        public static readonly BindableProperty IsSquareProperty = BindableProperty
            .Create<XFDataChart, bool>(p => p.IsSquare, false, validateValue: (o, v) => {
                ((XFDataChart)o).MarkHasValue("IsSquare");
                return true;
            
            });
		public bool IsSquare
		{
			get { return (bool)base.GetValue(IsSquareProperty); }
			set { base.SetValue(IsSquareProperty, value); }
		}
		
        /// <summary>
        /// Both window scales default to NaN rather than a number, so their default is distinct
        /// from any real scale value.
        /// </summary>
        public static readonly BindableProperty WindowScaleHorizontalProperty = BindableProperty
            .Create<XFDataChart, double>(p => p.WindowScaleHorizontal, double.NaN, validateValue: (o, v) => {
                ((XFDataChart)o).MarkHasValue("WindowScaleHorizontal");
                return true;
            
            });
		public double WindowScaleHorizontal
		{
			get { return (double)base.GetValue(WindowScaleHorizontalProperty); }
			set { base.SetValue(WindowScaleHorizontalProperty, value); }
		}
	
        public static readonly BindableProperty WindowScaleVerticalProperty = BindableProperty
            .Create<XFDataChart, double>(p => p.WindowScaleVertical, double.NaN, validateValue: (o, v) => {
                ((XFDataChart)o).MarkHasValue("WindowScaleVertical");
                return true;
            
            });
		public double WindowScaleVertical
		{
			get { return (double)base.GetValue(WindowScaleVerticalProperty); }
			set { base.SetValue(WindowScaleVerticalProperty, value); }
		}

        /// <summary>
        /// Returns 0 while no responder exists, which differs from the NaN default of the settable
        /// scales. A caller comparing the two cannot treat 0 here as a real applied scale until the
        /// chart is ready.
        /// </summary>
        public double ActualWindowScaleHorizontal
        {
            get 
            {
                if (base.MethodResponder == null)
                {
                    return 0;
                }
                return base.MethodResponder.ActualWindowScaleHorizontal;
            }
        }

        public double ActualWindowScaleVertical
        {
            get
            {
                if (base.MethodResponder == null)
                {
                    return 0;
                }
                return base.MethodResponder.ActualWindowScaleVertical;
            }
        }
	
		public static readonly BindableProperty HorizontalZoomableProperty = BindableProperty
            .Create<XFDataChart, bool>(p => p.HorizontalZoomable, false, validateValue: (o, v) => {
                ((XFDataChart)o).MarkHasValue("HorizontalZoomable");
                return true;
            
            });
		public bool HorizontalZoomable
		{
			get { return (bool)base.GetValue(HorizontalZoomableProperty); }
			set { base.SetValue(HorizontalZoomableProperty, value); }
		}
	
		public static readonly BindableProperty VerticalZoomableProperty = BindableProperty
            .Create<XFDataChart, bool>(p => p.VerticalZoomable, false, validateValue: (o, v) => {
                ((XFDataChart)o).MarkHasValue("VerticalZoomable");
                return true;
            
            });
		public bool VerticalZoomable
		{
			get { return (bool)base.GetValue(VerticalZoomableProperty); }
			set { base.SetValue(VerticalZoomableProperty, value); }
		}

        public static readonly BindableProperty GridModeProperty = BindableProperty
            .Create<XFDataChart, GridMode>(p => p.GridMode, GridMode.None, validateValue: (o, v) => {
                ((XFDataChart)o).MarkHasValue("GridMode");
                return true;
            
            });
        public GridMode GridMode
        {
            get { return (GridMode)base.GetValue(GridModeProperty); }
            set { base.SetValue(GridModeProperty, value); }
        }
		
		/// <summary>
		/// This is the only boolean setting that defaults to true; the zoom and square flags
		/// default to false.
		/// </summary>
		public static readonly BindableProperty AlignsGridLinesToPixelsProperty = BindableProperty
            .Create<XFDataChart, bool>(p => p.AlignsGridLinesToPixels, true, validateValue: (o, v) => {
                ((XFDataChart)o).MarkHasValue("AlignsGridLinesToPixels");
                return true;
            
            });
		public bool AlignsGridLinesToPixels
		{
			get { return (bool)base.GetValue(AlignsGridLinesToPixelsProperty); }
			set { base.SetValue(AlignsGridLinesToPixelsProperty, value); }
		}
	
		/// <summary>
		/// The four brush collections default to null. The constructor then assigns a new empty
		/// collection to each of them, so they start empty rather than null.
		/// </summary>
		public static readonly BindableProperty BrushesProperty = BindableProperty
            .Create<XFDataChart, BrushCollection>(p => p.Brushes, null, validateValue: (o, v) => {
                ((XFDataChart)o).MarkHasValue("Brushes");
                return true;
            
            });
		public BrushCollection Brushes
		{
			get { return (BrushCollection)base.GetValue(BrushesProperty); }
			set { base.SetValue(BrushesProperty, value); }
		}
		
		public static readonly BindableProperty MarkerBrushesProperty = BindableProperty
            .Create<XFDataChart, BrushCollection>(p => p.MarkerBrushes, null, validateValue: (o, v) => {
                ((XFDataChart)o).MarkHasValue("MarkerBrushes");
                return true;
            
            });
		public BrushCollection MarkerBrushes
		{
			get { return (BrushCollection)base.GetValue(MarkerBrushesProperty); }
			set { base.SetValue(MarkerBrushesProperty, value); }
		}

		public static readonly BindableProperty OutlinesProperty = BindableProperty
            .Create<XFDataChart, BrushCollection>(p => p.Outlines, null, validateValue: (o, v) => {
                ((XFDataChart)o).MarkHasValue("Outlines");
                return true;
            
            });
		public BrushCollection Outlines
		{
			get { return (BrushCollection)base.GetValue(OutlinesProperty); }
			set { base.SetValue(OutlinesProperty, value); }
		}

		public static readonly BindableProperty MarkerOutlinesProperty = BindableProperty
            .Create<XFDataChart, BrushCollection>(p => p.MarkerOutlines, null, validateValue: (o, v) => {
                ((XFDataChart)o).MarkHasValue("MarkerOutlines");
                return true;
            
            });
		public BrushCollection MarkerOutlines
		{
			get { return (BrushCollection)base.GetValue(MarkerOutlinesProperty); }
			set { base.SetValue(MarkerOutlinesProperty, value); }
		}

        /// <summary>
        /// The three default axis strokes start as null, and nothing in this class assigns them.
        /// </summary>
        public static readonly BindableProperty DefaultAxisStrokeProperty = BindableProperty
        .Create<XFDataChart, Brush>(p => p.DefaultAxisStroke, null, validateValue: (o, v) => {
            ((XFDataChart)o).MarkHasValue("DefaultAxisStroke");
            return true;
        
        });
        public Brush DefaultAxisStroke
        {
            get { return (Brush)base.GetValue(DefaultAxisStrokeProperty); }
            set { base.SetValue(DefaultAxisStrokeProperty, value); }
        }

        public static readonly BindableProperty DefaultAxisMajorStrokeProperty = BindableProperty
        .Create<XFDataChart, Brush>(p => p.DefaultAxisMajorStroke, null, validateValue: (o, v) => {
            ((XFDataChart)o).MarkHasValue("DefaultAxisMajorStroke");
            return true;
        
        });
        public Brush DefaultAxisMajorStroke
        {
            get { return (Brush)base.GetValue(DefaultAxisMajorStrokeProperty); }
            set { base.SetValue(DefaultAxisMajorStrokeProperty, value); }
        }

        public static readonly BindableProperty DefaultAxisMinorStrokeProperty = BindableProperty
        .Create<XFDataChart, Brush>(p => p.DefaultAxisMinorStroke, null, validateValue: (o, v) => {
            ((XFDataChart)o).MarkHasValue("DefaultAxisMinorStroke");
            return true;
        
        });
        public Brush DefaultAxisMinorStroke
        {
            get { return (Brush)base.GetValue(DefaultAxisMinorStrokeProperty); }
            set { base.SetValue(DefaultAxisMinorStrokeProperty, value); }
        }

        /// <summary>
        /// Runs once from the constructor. Each assignment goes through a property setter and so
        /// through SetValue, which means validation runs here too. As a result, Brushes, Outlines,
        /// MarkerBrushes and MarkerOutlines are passed to MarkHasValue during construction even if
        /// the caller never sets them.
        /// </summary>
        private void OnCreateDataChart()
        {
            BackgroundColor = Xamarin.Forms.Color.White;

            // Each chart gets its own new collection instances. A non-null default in the static
            // property definitions would instead be one object shared by every chart. This
            // assignment also satisfies the non-null rule that Axes validation enforces.
            Axes = new AxesCollection();
            Brushes = new BrushCollection();
            Outlines = new BrushCollection();
            MarkerBrushes = new BrushCollection();
            MarkerOutlines = new BrushCollection();
        }
    
	}
}
