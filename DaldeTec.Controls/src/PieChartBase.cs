/*
 * Holds the bindable settings and the slice-click event shared by pie-style chart controls. Each
 * public property is a thin wrapper over GetValue/SetValue on a static BindableProperty, and all
 * of these are registered in the static constructor with a default value and a OneWay default
 * binding mode. Every registration except ItemsSource has a validator. Each validator passes its
 * property's name to MarkHasValue and then accepts the value, so no assignment is ever rejected.
 * The instance constructor gives each chart its own slice index and brush collections. The
 * SliceClick accessors keep the internal SliceClickHandled flag in step with whether any handler
 * is attached, and NotifySliceClick raises the event.
 */
using System;
using System.ComponentModel;
using System.Linq.Expressions;
using System.Runtime.CompilerServices;
using Xamarin.Forms;
using System.Collections;
using System.Collections.Generic;

namespace DaldeTec.Controls
{
    /// <summary>
    /// Abstract, so only derived chart controls are created. The class holds settings and the click
    /// event and draws nothing itself. Because every setting goes through the Xamarin.Forms
    /// bindable property system, each one can be bound, styled or set from XAML.
    /// </summary>
    public abstract class PieChartBase : ViewBase
    {
        /// <summary>
        /// These fields are assigned in the static constructor rather than at declaration. C# runs
        /// the static constructor before any instance is created or any static member is used, so
        /// every field is set before a wrapper property first reads it.
        /// </summary>
        public static readonly BindableProperty InnerExtentProperty;
        public static readonly BindableProperty ValueMemberPathProperty;
        public static readonly BindableProperty LabelMemberPathProperty;
        public static readonly BindableProperty LabelsPositionProperty;
        public static readonly BindableProperty LeaderLineVisibilityProperty;
        public static readonly BindableProperty LeaderLineStyleProperty;
        public static readonly BindableProperty LeaderLineTypeProperty;
        public static readonly BindableProperty LeaderLineMarginProperty;
        public static readonly BindableProperty OthersCategoryThresholdProperty;
        public static readonly BindableProperty OthersCategoryTypeProperty;
        public static readonly BindableProperty OthersCategoryTextProperty;
        public static readonly BindableProperty ExplodedRadiusProperty;
        public static readonly BindableProperty RadiusFactorProperty;
        public static readonly BindableProperty AllowSliceSelectionProperty;
        public static readonly BindableProperty AllowSliceExplosionProperty;
        public static readonly BindableProperty LabelExtentProperty;
        public static readonly BindableProperty StartAngleProperty;
        public static readonly BindableProperty OthersCategoryStyleProperty;
        public static readonly BindableProperty SelectedStyleProperty;
        public static readonly BindableProperty BrushesProperty;
        public static readonly BindableProperty OutlinesProperty;
        public static readonly BindableProperty IsSurfaceInteractionDisabledProperty;
        public static readonly BindableProperty FontBrushProperty;
        public static readonly BindableProperty ItemsSourceProperty;
        public static readonly BindableProperty ExplodedSlicesProperty;
        public static readonly BindableProperty SelectedSlicesProperty;
        public static readonly BindableProperty FontProperty;
        public static readonly BindableProperty FontFamilyProperty;
        public static readonly BindableProperty FontSizeProperty;
        public static readonly BindableProperty FontAttributesProperty;
        /// <summary>
        /// Backing field for SliceClickHandled. This class writes it only through that
        /// property, so every change goes through OnPropertyChanged.
        /// </summary>
        private bool _sliceClickHandled;
        /// <summary>
        /// Multicast delegate behind the custom SliceClick accessors. It is null when no handler is
        /// attached, and that null test is what both the accessors and NotifySliceClick rely on.
        /// </summary>
        private SliceClickEventHandler _sliceClick;
        /// <summary>
        /// Assigned only in the static constructor like the others, so its position among the
        /// instance fields has no effect on when it is initialized.
        /// </summary>
        public static readonly BindableProperty LegendProperty;

        /// <summary>
        /// Protected because the class is abstract. A derived constructor's body runs after this
        /// one, so the per-instance collections already exist when derived code starts.
        /// </summary>
        protected PieChartBase()
        {
            // Each SetValue inside goes through its validator, so the names of those four
            // properties reach MarkHasValue at construction even though the caller set nothing.
            OnCreatePieChartBase();
        }

        /// <summary>
        /// Returns the registered default of 0 until set. Any double is accepted, because
        /// ValidateInnerExtent always returns true.
        /// </summary>
        public double InnerExtent
        {
            get { return (double)GetValue(InnerExtentProperty); }
            set { SetValue(InnerExtentProperty, value); }
        }

        /// <summary>
        /// Plain string with a null default. Nothing in this class checks it against the items in
        /// ItemsSource.
        /// </summary>
        public string ValueMemberPath
        {
            get { return (string)GetValue(ValueMemberPathProperty); }
            set { SetValue(ValueMemberPathProperty, value); }
        }

        public string LabelMemberPath
        {
            get { return (string)GetValue(LabelMemberPathProperty); }
            set { SetValue(LabelMemberPathProperty, value); }
        }

        /// <summary>
        /// Defaults to LabelsPosition.None.
        /// </summary>
        public LabelsPosition LabelsPosition
        {
            get { return (LabelsPosition)GetValue(LabelsPositionProperty); }
            set { SetValue(LabelsPositionProperty, value); }
        }

        /// <summary>
        /// Defaults to Visibility.Visible.
        /// </summary>
        public Visibility LeaderLineVisibility
        {
            get { return (Visibility)GetValue(LeaderLineVisibilityProperty); }
            set { SetValue(LeaderLineVisibilityProperty, value); }
        }

        /// <summary>
        /// Defaults to null, and unlike Brushes and Outlines the constructor creates no object for
        /// it, so readers of this property must expect null. OthersCategoryStyle and SelectedStyle
        /// behave the same way.
        /// </summary>
        public PrimitiveStyle LeaderLineStyle
        {
            get { return (PrimitiveStyle)GetValue(LeaderLineStyleProperty); }
            set { SetValue(LeaderLineStyleProperty, value); }
        }

        /// <summary>
        /// Defaults to LeaderLineType.Straight.
        /// </summary>
        public LeaderLineType LeaderLineType
        {
            get { return (LeaderLineType)GetValue(LeaderLineTypeProperty); }
            set { SetValue(LeaderLineTypeProperty, value); }
        }

        /// <summary>
        /// Defaults to 6.
        /// </summary>
        public double LeaderLineMargin
        {
            get { return (double)GetValue(LeaderLineMarginProperty); }
            set { SetValue(LeaderLineMarginProperty, value); }
        }

        /// <summary>
        /// Defaults to 3. It is registered beside OthersCategoryType, whose default is
        /// OthersCategoryType.Number, and this class applies no range check to either.
        /// </summary>
        public double OthersCategoryThreshold
        {
            get { return (double)GetValue(OthersCategoryThresholdProperty); }
            set { SetValue(OthersCategoryThresholdProperty, value); }
        }

        public OthersCategoryType OthersCategoryType
        {
            get { return (OthersCategoryType)GetValue(OthersCategoryTypeProperty); }
            set { SetValue(OthersCategoryTypeProperty, value); }
        }

        /// <summary>
        /// Defaults to the string "Others", not null.
        /// </summary>
        public string OthersCategoryText
        {
            get { return (string)GetValue(OthersCategoryTextProperty); }
            set { SetValue(OthersCategoryTextProperty, value); }
        }

        /// <summary>
        /// Defaults to 0.2, and any double is accepted.
        /// </summary>
        public double ExplodedRadius
        {
            get { return (double)GetValue(ExplodedRadiusProperty); }
            set { SetValue(ExplodedRadiusProperty, value); }
        }

        /// <summary>
        /// Defaults to 0.9, and any double is accepted.
        /// </summary>
        public double RadiusFactor
        {
            get { return (double)GetValue(RadiusFactorProperty); }
            set { SetValue(RadiusFactorProperty, value); }
        }

        /// <summary>
        /// Both AllowSliceSelection and AllowSliceExplosion default to true.
        /// </summary>
        public bool AllowSliceSelection
        {
            get { return (bool)GetValue(AllowSliceSelectionProperty); }
            set { SetValue(AllowSliceSelectionProperty, value); }
        }

        public bool AllowSliceExplosion
        {
            get { return (bool)GetValue(AllowSliceExplosionProperty); }
            set { SetValue(AllowSliceExplosionProperty, value); }
        }

        /// <summary>
        /// Defaults to 10.
        /// </summary>
        public double LabelExtent
        {
            get { return (double)GetValue(LabelExtentProperty); }
            set { SetValue(LabelExtentProperty, value); }
        }

        /// <summary>
        /// Defaults to 0.
        /// </summary>
        public double StartAngle
        {
            get { return (double)GetValue(StartAngleProperty); }
            set { SetValue(StartAngleProperty, value); }
        }

        public PrimitiveStyle OthersCategoryStyle
        {
            get { return (PrimitiveStyle)GetValue(OthersCategoryStyleProperty); }
            set { SetValue(OthersCategoryStyleProperty, value); }
        }

        public PrimitiveStyle SelectedStyle
        {
            get { return (PrimitiveStyle)GetValue(SelectedStyleProperty); }
            set { SetValue(SelectedStyleProperty, value); }
        }

        /// <summary>
        /// Registered with a null default, but the constructor replaces it with an empty
        /// BrushCollection for each chart. It is therefore non-null after construction unless a
        /// caller later assigns null, which the validator accepts.
        /// </summary>
        public BrushCollection Brushes
        {
            get { return (BrushCollection)GetValue(BrushesProperty); }
            set { SetValue(BrushesProperty, value); }
        }

        public BrushCollection Outlines
        {
            get { return (BrushCollection)GetValue(OutlinesProperty); }
            set { SetValue(OutlinesProperty, value); }
        }

        /// <summary>
        /// Defaults to false.
        /// </summary>
        public bool IsSurfaceInteractionDisabled
        {
            get { return (bool)GetValue(IsSurfaceInteractionDisabledProperty); }
            set { SetValue(IsSurfaceInteractionDisabledProperty, value); }
        }

        /// <summary>
        /// Defaults to null.
        /// </summary>
        public DaldeTec.Brush FontBrush
        {
            get { return (DaldeTec.Brush)GetValue(FontBrushProperty); }
            set { SetValue(FontBrushProperty, value); }
        }

        /// <summary>
        /// Gives each chart its own four collections. The registrations use null defaults because a
        /// bindable property's default is one object returned to every instance that never set its
        /// own value. With a collection default, adding to one chart's collection would change what
        /// every other such chart sees.
        /// </summary>
        private void OnCreatePieChartBase()
        {
            ExplodedSlices = new IndexCollection();
            SelectedSlices = new IndexCollection();
            Brushes = new BrushCollection();
            Outlines = new BrushCollection();
        }

        internal object ConcreteObject { get; set; }

        /// <summary>
        /// The only property registered without a validator, so setting it never reaches
        /// MarkHasValue. It defaults to null and accepts any non-generic IEnumerable.
        /// </summary>
        public IEnumerable ItemsSource
        {
            get { return (IEnumerable)GetValue(ItemsSourceProperty); }
            set { SetValue(ItemsSourceProperty, value); }
        }

        /// <summary>
        /// Starts as an empty collection owned by this chart. Assigning a new collection replaces
        /// that instance rather than merging into it, and the assignment passes through
        /// ValidateExplodedSlices.
        /// </summary>
        public IndexCollection ExplodedSlices
        {
            get { return (IndexCollection)GetValue(ExplodedSlicesProperty); }
            set { SetValue(ExplodedSlicesProperty, value); }
        }

        /// <summary>
        /// Starts as its own empty collection, separate from ExplodedSlices. The same index can
        /// therefore be in one collection and not the other.
        /// </summary>
        public IndexCollection SelectedSlices
        {
            get { return (IndexCollection)GetValue(SelectedSlicesProperty); }
            set { SetValue(SelectedSlicesProperty, value); }
        }

        /// <summary>
        /// Defaults to Font.Default. Nothing in this class copies values between Font and
        /// FontFamily, FontSize or FontAttributes, so each keeps its own stored value.
        /// </summary>
        [Obsolete("Please use the FontFamily/FontSize/FontAttributes instead, this property is deprecated. The value of this property is not updated by changes to the new properties and vice versa.")]
        public Font Font
        {
            get { return (Font)GetValue(FontProperty); }
            set { SetValue(FontProperty, value); }
        }

        public string FontFamily
        {
            get { return (string)GetValue(FontFamilyProperty); }
            set { SetValue(FontFamilyProperty, value); }
        }

        /// <summary>
        /// The converter lets XAML give the size as text, which is turned into the double. When
        /// unset, the getter returns the registered default of -1.
        /// </summary>
        [Xamarin.Forms.TypeConverter(typeof(FontSizeConverter))]
        public double FontSize
        {
            get { return (double)GetValue(FontSizeProperty); }
            set { SetValue(FontSizeProperty, value); }
        }

        /// <summary>
        /// Defaults to FontAttributes.None.
        /// </summary>
        public FontAttributes FontAttributes
        {
            get { return (FontAttributes)GetValue(FontAttributesProperty); }
            set { SetValue(FontAttributesProperty, value); }
        }

        /// <summary>
        /// True while at least one SliceClick handler is attached. The setter calls
        /// OnPropertyChanged with this name on every assignment, even when the value does not
        /// change; adding a second handler, for example, sets true again and notifies again.
        /// </summary>
        internal bool SliceClickHandled
        {
            get { return _sliceClickHandled; }
            set
            {
                _sliceClickHandled = value;
                OnPropertyChanged("SliceClickHandled");
            }
        }

        /// <summary>
        /// Custom accessors replace the compiler-generated ones so that the handler flag is updated
        /// whenever the handler list changes.
        /// </summary>
        public event SliceClickEventHandler SliceClick
        {
            add
            {
                _sliceClick += value;
                // Checked after combining. Adding null when no handler exists leaves the delegate
                // null, so the flag stays false in that case.
                if (_sliceClick != null)
                {
                    SliceClickHandled = true;
                }
            }
            remove
            {
                _sliceClick -= value;
                // Removing a handler that was never added leaves the delegate unchanged. The flag
                // drops to false only when the last handler is gone: with two handlers added and
                // one removed, it stays true.
                if (_sliceClick == null)
                {
                    SliceClickHandled = false;
                }
            }
        }

        /// <summary>
        /// Invokes every attached handler in the order they were added, with this chart as sender
        /// and the given args. With no handler attached it does nothing. An exception thrown by a
        /// handler propagates to the caller and stops the remaining handlers.
        /// </summary>
        internal void NotifySliceClick(SliceClickEventArgs args)
        {
            if (_sliceClick != null)
            {
                _sliceClick(this, args);
            }
        }

        /// <summary>
        /// Defaults to null, so no legend is attached unless one is set.
        /// </summary>
        public LegendBase Legend
        {
            get { return (LegendBase)GetValue(LegendProperty); }
            set { SetValue(LegendProperty, value); }
        }

        /// <summary>
        /// Registers every property through the generic Create overload. Its first argument is a
        /// lambda naming the property, and the arguments after the binding mode are the validate,
        /// property-changed, property-changing, coerce and default-creator callbacks. Only the
        /// validator is ever supplied, so no change callback in this class reacts to a new value.
        /// OneWay is only the default direction, and a binding that states its own mode overrides
        /// it. No registration refers to another, so their order does not matter.
        /// </summary>
        static PieChartBase()
        {
            // The default is 0 and the validator is the only callback.
            InnerExtentProperty = BindableProperty.Create((PieChartBase p) => p.InnerExtent, 0d, BindingMode.OneWay, ValidateInnerExtent, null, null, null, null);
            ValueMemberPathProperty = BindableProperty.Create((PieChartBase p) => p.ValueMemberPath, null, BindingMode.OneWay, ValidateValueMemberPath, null, null, null, null);
            LabelMemberPathProperty = BindableProperty.Create((PieChartBase p) => p.LabelMemberPath, null, BindingMode.OneWay, ValidateLabelMemberPath, null, null, null, null);
            LabelsPositionProperty = BindableProperty.Create((PieChartBase p) => p.LabelsPosition, LabelsPosition.None, BindingMode.OneWay, ValidateLabelsPosition, null, null, null, null);
            LeaderLineVisibilityProperty = BindableProperty.Create((PieChartBase p) => p.LeaderLineVisibility, Visibility.Visible, BindingMode.OneWay, ValidateLeaderLineVisibility, null, null, null, null);
            LeaderLineStyleProperty = BindableProperty.Create((PieChartBase p) => p.LeaderLineStyle, null, BindingMode.OneWay, ValidateLeaderLineStyle, null, null, null, null);
            LeaderLineTypeProperty = BindableProperty.Create((PieChartBase p) => p.LeaderLineType, LeaderLineType.Straight, BindingMode.OneWay, ValidateLeaderLineType, null, null, null, null);
            LeaderLineMarginProperty = BindableProperty.Create((PieChartBase p) => p.LeaderLineMargin, 6d, BindingMode.OneWay, ValidateLeaderLineMargin, null, null, null, null);
            OthersCategoryThresholdProperty = BindableProperty.Create((PieChartBase p) => p.OthersCategoryThreshold, 3d, BindingMode.OneWay, ValidateOthersCategoryThreshold, null, null, null, null);
            OthersCategoryTypeProperty = BindableProperty.Create((PieChartBase p) => p.OthersCategoryType, OthersCategoryType.Number, BindingMode.OneWay, ValidateOthersCategoryType, null, null, null, null);
            OthersCategoryTextProperty = BindableProperty.Create((PieChartBase p) => p.OthersCategoryText, "Others", BindingMode.OneWay, ValidateOthersCategoryText, null, null, null, null);
            ExplodedRadiusProperty = BindableProperty.Create((PieChartBase p) => p.ExplodedRadius, 0.2, BindingMode.OneWay, ValidateExplodedRadius, null, null, null, null);
            RadiusFactorProperty = BindableProperty.Create((PieChartBase p) => p.RadiusFactor, 0.9, BindingMode.OneWay, ValidateRadiusFactor, null, null, null, null);
            AllowSliceSelectionProperty = BindableProperty.Create((PieChartBase p) => p.AllowSliceSelection, true, BindingMode.OneWay, ValidateAllowSliceSelection, null, null, null, null);
            AllowSliceExplosionProperty = BindableProperty.Create((PieChartBase p) => p.AllowSliceExplosion, true, BindingMode.OneWay, ValidateAllowSliceExplosion, null, null, null, null);
            LabelExtentProperty = BindableProperty.Create((PieChartBase p) => p.LabelExtent, 10d, BindingMode.OneWay, ValidateLabelExtent, null, null, null, null);
            StartAngleProperty = BindableProperty.Create((PieChartBase p) => p.StartAngle, 0d, BindingMode.OneWay, ValidateStartAngle, null, null, null, null);
            OthersCategoryStyleProperty = BindableProperty.Create((PieChartBase p) => p.OthersCategoryStyle, null, BindingMode.OneWay, ValidateOthersCategoryStyle, null, null, null, null);
            SelectedStyleProperty = BindableProperty.Create((PieChartBase p) => p.SelectedStyle, null, BindingMode.OneWay, ValidateSelectedStyle, null, null, null, null);
            BrushesProperty = BindableProperty.Create((PieChartBase p) => p.Brushes, null, BindingMode.OneWay, ValidateBrushes, null, null, null, null);
            OutlinesProperty = BindableProperty.Create((PieChartBase p) => p.Outlines, null, BindingMode.OneWay, ValidateOutlines, null, null, null, null);
            IsSurfaceInteractionDisabledProperty = BindableProperty.Create((PieChartBase p) => p.IsSurfaceInteractionDisabled, false, BindingMode.OneWay, ValidateIsSurfaceInteractionDisabled, null, null, null, null);
            FontBrushProperty = BindableProperty.Create((PieChartBase p) => p.FontBrush, null, BindingMode.OneWay, ValidateFontBrush, null, null, null, null);
            // No validator is passed here, which is why ItemsSource is the one setting never
            // reported to MarkHasValue.
            ItemsSourceProperty = BindableProperty.Create((PieChartBase p) => p.ItemsSource, null, BindingMode.OneWay, null, null, null, null, null);
            ExplodedSlicesProperty = BindableProperty.Create((PieChartBase p) => p.ExplodedSlices, null, BindingMode.OneWay, ValidateExplodedSlices, null, null, null, null);
            SelectedSlicesProperty = BindableProperty.Create((PieChartBase p) => p.SelectedSlices, null, BindingMode.OneWay, ValidateSelectedSlices, null, null, null, null);
            FontProperty = BindableProperty.Create((PieChartBase p) => p.Font, Font.Default, BindingMode.OneWay, ValidateFont, null, null, null, null);
            FontFamilyProperty = BindableProperty.Create((PieChartBase p) => p.FontFamily, null, BindingMode.OneWay, ValidateFontFamily, null, null, null, null);
            FontSizeProperty = BindableProperty.Create((PieChartBase p) => p.FontSize, -1d, BindingMode.OneWay, ValidateFontSize, null, null, null, null);
            FontAttributesProperty = BindableProperty.Create((PieChartBase p) => p.FontAttributes, FontAttributes.None, BindingMode.OneWay, ValidateFontAttributes, null, null, null, null);
            LegendProperty = BindableProperty.Create((PieChartBase p) => p.Legend, null, BindingMode.OneWay, ValidateLegend, null, null, null, null);
        }
        /// <summary>
        /// Each validator casts the bindable object to PieChartBase, passes its property's name to
        /// MarkHasValue and returns true. Xamarin.Forms rejects a value with an exception when a
        /// validator returns false, so as written every value, including null, is accepted. The
        /// name strings are written out by hand, so renaming a property leaves its string
        /// unchanged.
        /// </summary>
        private static bool ValidateInnerExtent(BindableObject o, double v) { ((PieChartBase)o).MarkHasValue("InnerExtent"); return true; }
        private static bool ValidateValueMemberPath(BindableObject o, string v) { ((PieChartBase)o).MarkHasValue("ValueMemberPath"); return true; }
        private static bool ValidateLabelMemberPath(BindableObject o, string v) { ((PieChartBase)o).MarkHasValue("LabelMemberPath"); return true; }
        private static bool ValidateLabelsPosition(BindableObject o, LabelsPosition v) { ((PieChartBase)o).MarkHasValue("LabelsPosition"); return true; }
        private static bool ValidateLeaderLineVisibility(BindableObject o, Visibility v) { ((PieChartBase)o).MarkHasValue("LeaderLineVisibility"); return true; }
        private static bool ValidateLeaderLineStyle(BindableObject o, PrimitiveStyle v) { ((PieChartBase)o).MarkHasValue("LeaderLineStyle"); return true; }
        private static bool ValidateLeaderLineType(BindableObject o, LeaderLineType v) { ((PieChartBase)o).MarkHasValue("LeaderLineType"); return true; }
        private static bool ValidateLeaderLineMargin(BindableObject o, double v) { ((PieChartBase)o).MarkHasValue("LeaderLineMargin"); return true; }
        private static bool ValidateOthersCategoryThreshold(BindableObject o, double v) { ((PieChartBase)o).MarkHasValue("OthersCategoryThreshold"); return true; }
        private static bool ValidateOthersCategoryType(BindableObject o, OthersCategoryType v) { ((PieChartBase)o).MarkHasValue("OthersCategoryType"); return true; }
        private static bool ValidateOthersCategoryText(BindableObject o, string v) { ((PieChartBase)o).MarkHasValue("OthersCategoryText"); return true; }
        private static bool ValidateExplodedRadius(BindableObject o, double v) { ((PieChartBase)o).MarkHasValue("ExplodedRadius"); return true; }
        private static bool ValidateRadiusFactor(BindableObject o, double v) { ((PieChartBase)o).MarkHasValue("RadiusFactor"); return true; }
        private static bool ValidateAllowSliceSelection(BindableObject o, bool v) { ((PieChartBase)o).MarkHasValue("AllowSliceSelection"); return true; }
        private static bool ValidateAllowSliceExplosion(BindableObject o, bool v) { ((PieChartBase)o).MarkHasValue("AllowSliceExplosion"); return true; }
        private static bool ValidateLabelExtent(BindableObject o, double v) { ((PieChartBase)o).MarkHasValue("LabelExtent"); return true; }
        private static bool ValidateStartAngle(BindableObject o, double v) { ((PieChartBase)o).MarkHasValue("StartAngle"); return true; }
        private static bool ValidateOthersCategoryStyle(BindableObject o, PrimitiveStyle v) { ((PieChartBase)o).MarkHasValue("OthersCategoryStyle"); return true; }
        private static bool ValidateSelectedStyle(BindableObject o, PrimitiveStyle v) { ((PieChartBase)o).MarkHasValue("SelectedStyle"); return true; }
        /// <summary>
        /// Runs when the constructor assigns the initial BrushCollection as well as on any later
        /// assignment, including null.
        /// </summary>
        private static bool ValidateBrushes(BindableObject o, BrushCollection v) { ((PieChartBase)o).MarkHasValue("Brushes"); return true; }
        private static bool ValidateOutlines(BindableObject o, BrushCollection v) { ((PieChartBase)o).MarkHasValue("Outlines"); return true; }
        private static bool ValidateIsSurfaceInteractionDisabled(BindableObject o, bool v) { ((PieChartBase)o).MarkHasValue("IsSurfaceInteractionDisabled"); return true; }
        private static bool ValidateFontBrush(BindableObject o, DaldeTec.Brush v) { ((PieChartBase)o).MarkHasValue("FontBrush"); return true; }
        /// <summary>
        /// Also runs during construction, because OnCreatePieChartBase assigns ExplodedSlices and
        /// SelectedSlices through SetValue.
        /// </summary>
        private static bool ValidateExplodedSlices(BindableObject o, IndexCollection v) { ((PieChartBase)o).MarkHasValue("ExplodedSlices"); return true; }
        private static bool ValidateSelectedSlices(BindableObject o, IndexCollection v) { ((PieChartBase)o).MarkHasValue("SelectedSlices"); return true; }
        private static bool ValidateFont(BindableObject o, Font v) { ((PieChartBase)o).MarkHasValue("Font"); return true; }
        private static bool ValidateFontFamily(BindableObject o, string v) { ((PieChartBase)o).MarkHasValue("FontFamily"); return true; }
        /// <summary>
        /// Receives the double after any XAML text has gone through FontSizeConverter. A default of
        /// -1 or a negative value passes just like any other.
        /// </summary>
        private static bool ValidateFontSize(BindableObject o, double v) { ((PieChartBase)o).MarkHasValue("FontSize"); return true; }
        private static bool ValidateFontAttributes(BindableObject o, FontAttributes v) { ((PieChartBase)o).MarkHasValue("FontAttributes"); return true; }
        /// <summary>
        /// Last of the validators, and like the rest it accepts a null legend.
        /// </summary>
        private static bool ValidateLegend(BindableObject o, LegendBase v) { ((PieChartBase)o).MarkHasValue("Legend"); return true; }
    }
}
