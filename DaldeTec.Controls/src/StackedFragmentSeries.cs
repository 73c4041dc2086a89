/*
 * Exposes each segment setting as a Xamarin.Forms bindable property, paired in most cases with an
 * Actual read-only property. Each property's validate callback never rejects a value; its only
 * work is to pass the property's name to MarkHasValue. Each Actual property asks the
 * MethodResponder for the value in effect. Writes go through SetValue into the BindableObject
 * store and reads come back through GetValue, but the Actual getters never touch that store. The
 * only shared state is MethodResponder: until something assigns it, every Actual getter returns a
 * fixed fallback instead.
 */
namespace DaldeTec.Controls
{
    using DaldeTec;
    using System.Linq.Expressions;
    using global::Xamarin.Forms;
    using Brush = DaldeTec.Brush;
    using DoubleCollection = DaldeTec.DoubleCollection;

    /// <summary>
    /// Implementation of proxy that forwards StackedFragmentSeries class
    /// </summary>
    public class StackedFragmentSeries : BindableBase
    {
        /// <summary>
        /// Gets the wrapped CLR class.
        /// </summary>
        /// <value>The wrapped CLR class.</value>
        internal object ConcreteObject { get; set; }

        /// <summary>
        /// Source of every Actual value. It is null until assigned from outside this class, and
        /// each Actual getter checks it on every read, so assigning or clearing it switches all of
        /// them at once without any change notification being raised here.
        /// </summary>
        internal IStackedFragmentSeriesMethodResponder MethodResponder { get; set; }

        /// <summary>
        /// Passed as the validateValue callback, which Xamarin.Forms runs on each SetValue,
        /// including writes that come from a binding, before the value is stored. The literal
        /// string is the only thing passed on, so renaming the property without editing it leaves
        /// the two out of step.
        /// </summary>
        private static bool ValidateBrush(BindableObject o, Brush v)
        {
            ((DaldeTec.Controls.StackedFragmentSeries)o).MarkHasValue("Brush");
            // Returning false would make SetValue throw an ArgumentException. Returning true
            // unconditionally means any brush, null included, is accepted, and the callback runs
            // only for its side effect.
            return true;
        }

        /// <summary>
        /// The lambda only names the property, giving the registered name Brush and the owner and
        /// value types. With a null default, Brush reads null until set. TwoWay makes bindings that
        /// have no explicit mode write changes back to their source.
        /// </summary>
        public static readonly BindableProperty BrushProperty = BindableProperty.Create<DaldeTec.Controls.StackedFragmentSeries, Brush>(p => p.Brush, null, BindingMode.TwoWay,
        ValidateBrush);

        /// <summary>
        /// Gets/Sets the property value.
        /// </summary>
        /// <value>The property value.</value>
        public Brush Brush
        {
            // Reads the stored or bound value, which is null if never set. This is the requested
            // brush, not necessarily the one in effect, which ActualBrush reports.
            get { return (Brush)GetValue(BrushProperty); }
            // Going through SetValue rather than a backing field is what makes ValidateBrush and
            // the change notification run.
            set { SetValue(BrushProperty, value); }
        }

        /// <summary>
        /// Gets the actual property value.
        /// </summary>
        /// <value>The property value.</value>
        public Brush ActualBrush
        {
            get
            {
                // A null responder means nothing supplies effective values yet. The getter then
                // falls back to null rather than echoing Brush, so reading ActualBrush right after
                // setting Brush still yields null until a responder is attached.
                if (MethodResponder == null) {
                    return null;
                }
                // The responder owns the answer and nothing here caches it, so each read reflects
                // the responder's state at that moment.
                return MethodResponder.ActualBrush;
            }
        }

        /// <summary>
        /// Only assigning a new collection reaches this callback. Adding or removing items in the
        /// existing DoubleCollection does not call SetValue, so it is never marked that way.
        /// </summary>
        private static bool ValidateDashArray(BindableObject o, DoubleCollection v)
        {
            ((DaldeTec.Controls.StackedFragmentSeries)o).MarkHasValue("DashArray");
            return true;
        }

        /// <summary>
        /// A null default means no dash pattern is stored and no collection instance is shared
        /// between series before one is assigned.
        /// </summary>
        public static readonly BindableProperty DashArrayProperty = BindableProperty.Create<DaldeTec.Controls.StackedFragmentSeries, DoubleCollection>(p => p.DashArray, null, BindingMode.TwoWay,
        ValidateDashArray);

        /// <summary>
        /// Gets/Sets the property value.
        /// </summary>
        /// <value>The property value.</value>
        public DoubleCollection DashArray
        {
            // Returns the stored collection itself, so a caller that changes its items changes the
            // stored value in place without passing through the setter.
            get { return (DoubleCollection)GetValue(DashArrayProperty); }
            set { SetValue(DashArrayProperty, value); }
        }

        /// <summary>
        /// Gets the actual property value.
        /// </summary>
        /// <value>The property value.</value>
        public DoubleCollection ActualDashArray
        {
            get
            {
                // Falls back to null, the same as the DashArray default.
                if (MethodResponder == null) {
                    return null;
                }
                return MethodResponder.ActualDashArray;
            }
        }

        /// <summary>
        /// Every PenLineCap value is accepted, including numeric values outside the enum's defined
        /// members, because the callback never looks at v.
        /// </summary>
        private static bool ValidateDashCap(BindableObject o, PenLineCap v)
        {
            ((DaldeTec.Controls.StackedFragmentSeries)o).MarkHasValue("DashCap");
            return true;
        }

        /// <summary>
        /// DashCap reads Flat when it has never been set.
        /// </summary>
        public static readonly BindableProperty DashCapProperty = BindableProperty.Create<DaldeTec.Controls.StackedFragmentSeries, PenLineCap>(p => p.DashCap, PenLineCap.Flat, BindingMode.TwoWay,
        ValidateDashCap);

        /// <summary>
        /// Gets/Sets the property value.
        /// </summary>
        /// <value>The property value.</value>
        public PenLineCap DashCap
        {
            get { return (PenLineCap)GetValue(DashCapProperty); }
            set { SetValue(DashCapProperty, value); }
        }

        /// <summary>
        /// Gets the actual property value.
        /// </summary>
        /// <value>The property value.</value>
        public PenLineCap ActualDashCap
        {
            get
            {
                // default(PenLineCap) is the enum's zero value, which need not be Flat. Before a
                // responder exists, ActualDashCap and DashCap can therefore differ even when
                // neither was set.
                if (MethodResponder == null) {
                    return default(PenLineCap);
                }
                return MethodResponder.ActualDashCap;
            }
        }

        /// <summary>
        /// MarkHasValue runs on every write, so explicitly assigning false still calls it, even
        /// though false is also the default.
        /// </summary>
        private static bool ValidateIsDropShadowEnabled(BindableObject o, bool v)
        {
            ((DaldeTec.Controls.StackedFragmentSeries)o).MarkHasValue("IsDropShadowEnabled");
            return true;
        }

        /// <summary>
        /// Defaults to false, so drop shadows are off unless requested.
        /// </summary>
        public static readonly BindableProperty IsDropShadowEnabledProperty = BindableProperty.Create<DaldeTec.Controls.StackedFragmentSeries, bool>(p => p.IsDropShadowEnabled, false, BindingMode.TwoWay,
        ValidateIsDropShadowEnabled);

        /// <summary>
        /// Gets/Sets the property value.
        /// </summary>
        /// <value>The property value.</value>
        public bool IsDropShadowEnabled
        {
            get { return (bool)(GetValue(IsDropShadowEnabledProperty)); }
            set { SetValue(IsDropShadowEnabledProperty, value); }
        }

        /// <summary>
        /// Gets the actual property value.
        /// </summary>
        /// <value>The property value.</value>
        public bool ActualIsDropShadowEnabled
        {
            get
            {
                // Falls back to false, which matches the declared default.
                if (MethodResponder == null) {
                    return default(bool);
                }
                return MethodResponder.ActualIsDropShadowEnabled;
            }
        }

        /// <summary>
        /// No range check is made. Negative, infinite and NaN blur values all pass and are marked.
        /// </summary>
        private static bool ValidateShadowBlur(BindableObject o, double v)
        {
            ((DaldeTec.Controls.StackedFragmentSeries)o).MarkHasValue("ShadowBlur");
            return true;
        }

        /// <summary>
        /// ShadowBlur reads double.NaN until set. Test it with double.IsNaN, because in C# NaN ==
        /// NaN is false.
        /// </summary>
        public static readonly BindableProperty ShadowBlurProperty = BindableProperty.Create<DaldeTec.Controls.StackedFragmentSeries, double>(p => p.ShadowBlur, double.NaN, BindingMode.TwoWay,
        ValidateShadowBlur);

        /// <summary>
        /// Gets/Sets the property value.
        /// </summary>
        /// <value>The property value.</value>
        public double ShadowBlur
        {
            // The cast unboxes the stored double, and NaN survives the round trip unchanged.
            get { return (double)(GetValue(ShadowBlurProperty)); }
            set { SetValue(ShadowBlurProperty, value); }
        }

        /// <summary>
        /// Gets the actual property value.
        /// </summary>
        /// <value>The property value.</value>
        public double ActualShadowBlur
        {
            get
            {
                // With no responder this yields 0.0, not the NaN that ShadowBlur reports. For
                // example, an unset ShadowBlur reads NaN while ActualShadowBlur reads 0.0.
                if (MethodResponder == null) {
                    return default(double);
                }
                return MethodResponder.ActualShadowBlur;
            }
        }

        /// <summary>
        /// Color is a struct, so v is never null here, and every color value is accepted.
        /// </summary>
        private static bool ValidateShadowColor(BindableObject o, Color v)
        {
            ((DaldeTec.Controls.StackedFragmentSeries)o).MarkHasValue("ShadowColor");
            return true;
        }

        /// <summary>
        /// The zero-initialized Color serves both as the unset value here and as the fallback in
        /// ActualShadowColor, so the two agree before a responder exists.
        /// </summary>
        public static readonly BindableProperty ShadowColorProperty = BindableProperty.Create<DaldeTec.Controls.StackedFragmentSeries, Color>(p => p.ShadowColor, default(Color), BindingMode.TwoWay,
        ValidateShadowColor);

        /// <summary>
        /// Gets/Sets the property value.
        /// </summary>
        /// <value>The property value.</value>
        public Color ShadowColor
        {
            get { return (Color)GetValue(ShadowColorProperty); }
            set { SetValue(ShadowColorProperty, value); }
        }

        /// <summary>
        /// Gets the actual property value.
        /// </summary>
        /// <value>The property value.</value>
        public Color ActualShadowColor
        {
            get
            {
                // Same zero-initialized Color as the declared default.
                if (MethodResponder == null) {
                    return default(Color);
                }
                return MethodResponder.ActualShadowColor;
            }
        }

        /// <summary>
        /// Marks UseSingleShadow for either boolean value.
        /// </summary>
        private static bool ValidateUseSingleShadow(BindableObject o, bool v)
        {
            ((DaldeTec.Controls.StackedFragmentSeries)o).MarkHasValue("UseSingleShadow");
            return true;
        }

        /// <summary>
        /// Defaults to false.
        /// </summary>
        public static readonly BindableProperty UseSingleShadowProperty = BindableProperty.Create<DaldeTec.Controls.StackedFragmentSeries, bool>(p => p.UseSingleShadow, false, BindingMode.TwoWay,
        ValidateUseSingleShadow);

        /// <summary>
        /// Gets/Sets the property value.
        /// </summary>
        /// <value>The property value.</value>
        public bool UseSingleShadow
        {
            get { return (bool)(GetValue(UseSingleShadowProperty)); }
            set { SetValue(UseSingleShadowProperty, value); }
        }

        /// <summary>
        /// Gets the actual property value.
        /// </summary>
        /// <value>The property value.</value>
        public bool ActualUseSingleShadow
        {
            get
            {
                // Falls back to false, the same as the declared default.
                if (MethodResponder == null) {
                    return default(bool);
                }
                return MethodResponder.ActualUseSingleShadow;
            }
        }

        /// <summary>
        /// Any double, including NaN and infinities, passes and is marked.
        /// </summary>
        private static bool ValidateShadowOffsetX(BindableObject o, double v)
        {
            ((DaldeTec.Controls.StackedFragmentSeries)o).MarkHasValue("ShadowOffsetX");
            return true;
        }

        /// <summary>
        /// Like ShadowBlur and ShadowOffsetY, this defaults to NaN until set.
        /// </summary>
        public static readonly BindableProperty ShadowOffsetXProperty = BindableProperty.Create<DaldeTec.Controls.StackedFragmentSeries, double>(p => p.ShadowOffsetX, double.NaN, BindingMode.TwoWay,
        ValidateShadowOffsetX);

        /// <summary>
        /// Gets/Sets the property value.
        /// </summary>
        /// <value>The property value.</value>
        public double ShadowOffsetX
        {
            // Returns NaN when never set, so compare it with double.IsNaN rather than ==.
            get { return (double)(GetValue(ShadowOffsetXProperty)); }
            set { SetValue(ShadowOffsetXProperty, value); }
        }

        /// <summary>
        /// Gets the actual property value.
        /// </summary>
        /// <value>The property value.</value>
        public double ActualShadowOffsetX
        {
            get
            {
                // Falls back to 0.0, while ShadowOffsetX itself defaults to NaN.
                if (MethodResponder == null) {
                    return default(double);
                }
                return MethodResponder.ActualShadowOffsetX;
            }
        }

        /// <summary>
        /// Any double passes, so no limit is placed on the vertical offset.
        /// </summary>
        private static bool ValidateShadowOffsetY(BindableObject o, double v)
        {
            ((DaldeTec.Controls.StackedFragmentSeries)o).MarkHasValue("ShadowOffsetY");
            return true;
        }

        /// <summary>
        /// Defaults to NaN, matching ShadowOffsetX.
        /// </summary>
        public static readonly BindableProperty ShadowOffsetYProperty = BindableProperty.Create<DaldeTec.Controls.StackedFragmentSeries, double>(p => p.ShadowOffsetY, double.NaN, BindingMode.TwoWay,
        ValidateShadowOffsetY);

        /// <summary>
        /// Gets/Sets the property value.
        /// </summary>
        /// <value>The property value.</value>
        public double ShadowOffsetY
        {
            get { return (double)(GetValue(ShadowOffsetYProperty)); }
            set { SetValue(ShadowOffsetYProperty, value); }
        }

        /// <summary>
        /// Gets the actual property value.
        /// </summary>
        /// <value>The property value.</value>
        public double ActualShadowOffsetY
        {
            get
            {
                // Falls back to 0.0 rather than the NaN default; for example, an unset series
                // reads NaN here through ShadowOffsetY but 0.0 through ActualShadowOffsetY.
                if (MethodResponder == null) {
                    return default(double);
                }
                return MethodResponder.ActualShadowOffsetY;
            }
        }

        /// <summary>
        /// Any PenLineCap is accepted for the end of a stroke.
        /// </summary>
        private static bool ValidateEndCap(BindableObject o, PenLineCap v)
        {
            ((DaldeTec.Controls.StackedFragmentSeries)o).MarkHasValue("EndCap");
            return true;
        }

        /// <summary>
        /// Uses the same Flat default as DashCap and StartCap.
        /// </summary>
        public static readonly BindableProperty EndCapProperty = BindableProperty.Create<DaldeTec.Controls.StackedFragmentSeries, PenLineCap>(p => p.EndCap, PenLineCap.Flat, BindingMode.TwoWay,
        ValidateEndCap);

        /// <summary>
        /// Gets/Sets the property value.
        /// </summary>
        /// <value>The property value.</value>
        public PenLineCap EndCap
        {
            get { return (PenLineCap)GetValue(EndCapProperty); }
            set { SetValue(EndCapProperty, value); }
        }

        /// <summary>
        /// Gets the actual property value.
        /// </summary>
        /// <value>The property value.</value>
        public PenLineCap ActualEndCap
        {
            get
            {
                // Returns the enum's zero value, which need not equal the Flat default.
                if (MethodResponder == null) {
                    return default(PenLineCap);
                }
                return MethodResponder.ActualEndCap;
            }
        }

        /// <summary>
        /// Marks IsHitTestVisible for both true and false.
        /// </summary>
        private static bool ValidateIsHitTestVisible(BindableObject o, bool v)
        {
            ((DaldeTec.Controls.StackedFragmentSeries)o).MarkHasValue("IsHitTestVisible");
            return true;
        }

        /// <summary>
        /// Defaults to true, unlike the other boolean settings here, which all default to false.
        /// </summary>
        public static readonly BindableProperty IsHitTestVisibleProperty = BindableProperty.Create<DaldeTec.Controls.StackedFragmentSeries, bool>(p => p.IsHitTestVisible, true, BindingMode.TwoWay,
        ValidateIsHitTestVisible);

        /// <summary>
        /// Gets/Sets the property value.
        /// </summary>
        /// <value>The property value.</value>
        public bool IsHitTestVisible
        {
            // This setting has no Actual counterpart, so the stored value is the only one this
            // class exposes for it.
            get { return (bool)(GetValue(IsHitTestVisibleProperty)); }
            set { SetValue(IsHitTestVisibleProperty, value); }
        }

        /// <summary>
        /// Any Visibility value is accepted for the legend entry.
        /// </summary>
        private static bool ValidateLegendItemVisibility(BindableObject o, Visibility v)
        {
            ((DaldeTec.Controls.StackedFragmentSeries)o).MarkHasValue("LegendItemVisibility");
            return true;
        }

        /// <summary>
        /// Legend entries are visible by default.
        /// </summary>
        public static readonly BindableProperty LegendItemVisibilityProperty = BindableProperty.Create<DaldeTec.Controls.StackedFragmentSeries, Visibility>(p => p.LegendItemVisibility, Visibility.Visible, BindingMode.TwoWay,
        ValidateLegendItemVisibility);

        /// <summary>
        /// Gets/Sets the property value.
        /// </summary>
        /// <value>The property value.</value>
        public Visibility LegendItemVisibility
        {
            get { return (Visibility)GetValue(LegendItemVisibilityProperty); }
            set { SetValue(LegendItemVisibilityProperty, value); }
        }

        /// <summary>
        /// Gets the actual property value.
        /// </summary>
        /// <value>The property value.</value>
        public Visibility ActualLegendItemVisibility
        {
            get
            {
                // Returns Visible explicitly rather than default(Visibility), so the fallback
                // matches the declared default whatever the enum's zero value is.
                if (MethodResponder == null) {
                    return Visibility.Visible;
                }
                return MethodResponder.ActualLegendItemVisibility;
            }
        }

        /// <summary>
        /// Null and any Brush are accepted for the marker fill.
        /// </summary>
        private static bool ValidateMarkerBrush(BindableObject o, Brush v)
        {
            ((DaldeTec.Controls.StackedFragmentSeries)o).MarkHasValue("MarkerBrush");
            return true;
        }

        /// <summary>
        /// A null default means no marker brush is requested until one is set.
        /// </summary>
        public static readonly BindableProperty MarkerBrushProperty = BindableProperty.Create<DaldeTec.Controls.StackedFragmentSeries, Brush>(p => p.MarkerBrush, null, BindingMode.TwoWay,
        ValidateMarkerBrush);

        /// <summary>
        /// Gets/Sets the property value.
        /// </summary>
        /// <value>The property value.</value>
        public Brush MarkerBrush
        {
            get { return (Brush)GetValue(MarkerBrushProperty); }
            set { SetValue(MarkerBrushProperty, value); }
        }

        /// <summary>
        /// Gets the actual property value.
        /// </summary>
        /// <value>The property value.</value>
        public Brush ActualMarkerBrush
        {
            get
            {
                // Falls back to null, the same as MarkerBrush's default.
                if (MethodResponder == null) {
                    return null;
                }
                return MethodResponder.ActualMarkerBrush;
            }
        }

        /// <summary>
        /// Null and any Brush are accepted for the marker outline.
        /// </summary>
        private static bool ValidateMarkerOutline(BindableObject o, Brush v)
        {
            ((DaldeTec.Controls.StackedFragmentSeries)o).MarkHasValue("MarkerOutline");
            return true;
        }

        /// <summary>
        /// Defaults to null, like MarkerBrush.
        /// </summary>
        public static readonly BindableProperty MarkerOutlineProperty = BindableProperty.Create<DaldeTec.Controls.StackedFragmentSeries, Brush>(p => p.MarkerOutline, null, BindingMode.TwoWay,
        ValidateMarkerOutline);

        /// <summary>
        /// Gets/Sets the property value.
        /// </summary>
        /// <value>The property value.</value>
        public Brush MarkerOutline
        {
            get { return (Brush)GetValue(MarkerOutlineProperty); }
            set { SetValue(MarkerOutlineProperty, value); }
        }

        /// <summary>
        /// Gets the actual property value.
        /// </summary>
        /// <value>The property value.</value>
        public Brush ActualMarkerOutline
        {
            get
            {
                // Falls back to null when no responder is attached.
                if (MethodResponder == null) {
                    return null;
                }
                return MethodResponder.ActualMarkerOutline;
            }
        }

        /// <summary>
        /// Accepts any PrimitiveStyle instance, null included.
        /// </summary>
        private static bool ValidateMarkerStyle(BindableObject o, PrimitiveStyle v)
        {
            ((DaldeTec.Controls.StackedFragmentSeries)o).MarkHasValue("MarkerStyle");
            return true;
        }

        /// <summary>
        /// Defaults to null, so no marker style is applied until one is set.
        /// </summary>
        public static readonly BindableProperty MarkerStyleProperty = BindableProperty.Create<DaldeTec.Controls.StackedFragmentSeries, PrimitiveStyle>(p => p.MarkerStyle, null, BindingMode.TwoWay,
        ValidateMarkerStyle);

        /// <summary>
        /// Gets/Sets the property value.
        /// </summary>
        /// <value>The property value.</value>
        public PrimitiveStyle MarkerStyle
        {
            // MarkerStyle has no Actual counterpart, so only the requested style can be read here.
            get { return (PrimitiveStyle)GetValue(MarkerStyleProperty); }
            set { SetValue(MarkerStyleProperty, value); }
        }

        /// <summary>
        /// Every MarkerType value passes, Unset included.
        /// </summary>
        private static bool ValidateMarkerType(BindableObject o, MarkerType v)
        {
            ((DaldeTec.Controls.StackedFragmentSeries)o).MarkHasValue("MarkerType");
            return true;
        }

        /// <summary>
        /// Unset is the declared default, and ActualMarkerType also returns Unset when no responder
        /// exists, so both read Unset before attachment.
        /// </summary>
        public static readonly BindableProperty MarkerTypeProperty = BindableProperty.Create<DaldeTec.Controls.StackedFragmentSeries, MarkerType>(p => p.MarkerType, MarkerType.Unset, BindingMode.TwoWay,
        ValidateMarkerType);

        /// <summary>
        /// Gets/Sets the property value.
        /// </summary>
        /// <value>The property value.</value>
        public MarkerType MarkerType
        {
            get { return (MarkerType)GetValue(MarkerTypeProperty); }
            set { SetValue(MarkerTypeProperty, value); }
        }

        /// <summary>
        /// Gets the actual property value.
        /// </summary>
        /// <value>The property value.</value>
        public MarkerType ActualMarkerType
        {
            get
            {
                // Returns Unset explicitly, which keeps it in line with MarkerType's default.
                if (MethodResponder == null) {
                    return MarkerType.Unset;
                }
                return MethodResponder.ActualMarkerType;
            }
        }

        /// <summary>
        /// Null and empty names both pass, and the text is never examined.
        /// </summary>
        private static bool ValidateName(BindableObject o, string v)
        {
            ((DaldeTec.Controls.StackedFragmentSeries)o).MarkHasValue("Name");
            return true;
        }

        /// <summary>
        /// Defaults to null.
        /// </summary>
        public static readonly BindableProperty NameProperty = BindableProperty.Create<DaldeTec.Controls.StackedFragmentSeries, string>(p => p.Name, null, BindingMode.TwoWay,
        ValidateName);

        /// <summary>
        /// Gets/Sets the property value.
        /// </summary>
        /// <value>The property value.</value>
        public string Name
        {
            // Name has no Actual counterpart; the stored string is returned as is.
            get { return (string)GetValue(NameProperty); }
            set { SetValue(NameProperty, value); }
        }

        /// <summary>
        /// Opacity is not clamped, so values such as 1.5 or -0.2 are stored exactly as given.
        /// </summary>
        private static bool ValidateOpacity(BindableObject o, double v)
        {
            ((DaldeTec.Controls.StackedFragmentSeries)o).MarkHasValue("Opacity");
            return true;
        }

        /// <summary>
        /// Defaults to 1.0.
        /// </summary>
        public static readonly BindableProperty OpacityProperty = BindableProperty.Create<DaldeTec.Controls.StackedFragmentSeries, double>(p => p.Opacity, 1.0, BindingMode.TwoWay,
        ValidateOpacity);

        /// <summary>
        /// Gets/Sets the property value.
        /// </summary>
        /// <value>The property value.</value>
        public double Opacity
        {
            // Reads the requested opacity, which stays 1.0 until set.
            get { return (double)(GetValue(OpacityProperty)); }
            set { SetValue(OpacityProperty, value); }
        }

        /// <summary>
        /// Gets the actual property value.
        /// </summary>
        /// <value>The property value.</value>
        public double ActualOpacity
        {
            get
            {
                // Falls back to 0.0 while Opacity defaults to 1.0. A new series with no responder
                // therefore reports Opacity 1.0 but ActualOpacity 0.0.
                if (MethodResponder == null) {
                    return default(double);
                }
                return MethodResponder.ActualOpacity;
            }
        }

        /// <summary>
        /// Null and any Brush are accepted as the mask.
        /// </summary>
        private static bool ValidateOpacityMask(BindableObject o, Brush v)
        {
            ((DaldeTec.Controls.StackedFragmentSeries)o).MarkHasValue("OpacityMask");
            return true;
        }

        /// <summary>
        /// A null default means no mask is stored.
        /// </summary>
        public static readonly BindableProperty OpacityMaskProperty = BindableProperty.Create<DaldeTec.Controls.StackedFragmentSeries, Brush>(p => p.OpacityMask, null, BindingMode.TwoWay,
        ValidateOpacityMask);

        /// <summary>
        /// Gets/Sets the property value.
        /// </summary>
        /// <value>The property value.</value>
        public Brush OpacityMask
        {
            get { return (Brush)GetValue(OpacityMaskProperty); }
            set { SetValue(OpacityMaskProperty, value); }
        }

        /// <summary>
        /// Gets the actual property value.
        /// </summary>
        /// <value>The property value.</value>
        public Brush ActualOpacityMask
        {
            get
            {
                // Falls back to null, like the other Brush-typed Actual getters.
                if (MethodResponder == null) {
                    return null;
                }
                return MethodResponder.ActualOpacityMask;
            }
        }

        /// <summary>
        /// Null and any Brush are accepted for the outline.
        /// </summary>
        private static bool ValidateOutline(BindableObject o, Brush v)
        {
            ((DaldeTec.Controls.StackedFragmentSeries)o).MarkHasValue("Outline");
            return true;
        }

        /// <summary>
        /// Defaults to null.
        /// </summary>
        public static readonly BindableProperty OutlineProperty = BindableProperty.Create<DaldeTec.Controls.StackedFragmentSeries, Brush>(p => p.Outline, null, BindingMode.TwoWay,
        ValidateOutline);

        /// <summary>
        /// Gets/Sets the property value.
        /// </summary>
        /// <value>The property value.</value>
        public Brush Outline
        {
            get { return (Brush)GetValue(OutlineProperty); }
            set { SetValue(OutlineProperty, value); }
        }

        /// <summary>
        /// Gets the actual property value.
        /// </summary>
        /// <value>The property value.</value>
        public Brush ActualOutline
        {
            get
            {
                // Falls back to null when no responder is attached.
                if (MethodResponder == null) {
                    return null;
                }
                return MethodResponder.ActualOutline;
            }
        }

        /// <summary>
        /// No range check is made, so any double, NaN included, is stored for the fill opacity.
        /// </summary>
        private static bool ValidateAreaFillOpacity(BindableObject o, double v)
        {
            ((DaldeTec.Controls.StackedFragmentSeries)o).MarkHasValue("AreaFillOpacity");
            return true;
        }

        /// <summary>
        /// Defaults to NaN, unlike Opacity, which defaults to 1.0.
        /// </summary>
        public static readonly BindableProperty AreaFillOpacityProperty = BindableProperty.Create<DaldeTec.Controls.StackedFragmentSeries, double>(p => p.AreaFillOpacity, double.NaN, BindingMode.TwoWay,
        ValidateAreaFillOpacity);

        /// <summary>
        /// Gets/Sets the property value.
        /// </summary>
        /// <value>The property value.</value>
        public double AreaFillOpacity
        {
            // Returns NaN until set, so test it with double.IsNaN.
            get { return (double)(GetValue(AreaFillOpacityProperty)); }
            set { SetValue(AreaFillOpacityProperty, value); }
        }

        /// <summary>
        /// Gets the actual property value.
        /// </summary>
        /// <value>The property value.</value>
        public double ActualAreaFillOpacity
        {
            get
            {
                // Falls back to 0.0, which differs from the NaN default.
                if (MethodResponder == null) {
                    return default(double);
                }
                return MethodResponder.ActualAreaFillOpacity;
            }
        }

        /// <summary>
        /// Any radius passes, negative values included.
        /// </summary>
        private static bool ValidateRadiusX(BindableObject o, double v)
        {
            ((DaldeTec.Controls.StackedFragmentSeries)o).MarkHasValue("RadiusX");
            return true;
        }

        /// <summary>
        /// Defaults to 2.0.
        /// </summary>
        public static readonly BindableProperty RadiusXProperty = BindableProperty.Create<DaldeTec.Controls.StackedFragmentSeries, double>(p => p.RadiusX, 2.0, BindingMode.TwoWay,
        ValidateRadiusX);

        /// <summary>
        /// Gets/Sets the property value.
        /// </summary>
        /// <value>The property value.</value>
        public double RadiusX
        {
            get { return (double)(GetValue(RadiusXProperty)); }
            set { SetValue(RadiusXProperty, value); }
        }

        /// <summary>
        /// Gets the actual property value.
        /// </summary>
        /// <value>The property value.</value>
        public double ActualRadiusX
        {
            get
            {
                // Falls back to 0.0, not the 2.0 default. An unset series with no responder
                // therefore reads RadiusX 2.0 and ActualRadiusX 0.0.
                if (MethodResponder == null) {
                    return default(double);
                }
                return MethodResponder.ActualRadiusX;
            }
        }

        /// <summary>
        /// Any radius passes, negative values included.
        /// </summary>
        private static bool ValidateRadiusY(BindableObject o, double v)
        {
            ((DaldeTec.Controls.StackedFragmentSeries)o).MarkHasValue("RadiusY");
            return true;
        }

        /// <summary>
        /// Defaults to 2.0, the same as RadiusX.
        /// </summary>
        public static readonly BindableProperty RadiusYProperty = BindableProperty.Create<DaldeTec.Controls.StackedFragmentSeries, double>(p => p.RadiusY, 2.0, BindingMode.TwoWay,
        ValidateRadiusY);

        /// <summary>
        /// Gets/Sets the property value.
        /// </summary>
        /// <value>The property value.</value>
        public double RadiusY
        {
            get { return (double)(GetValue(RadiusYProperty)); }
            set { SetValue(RadiusYProperty, value); }
        }

        /// <summary>
        /// Gets the actual property value.
        /// </summary>
        /// <value>The property value.</value>
        public double ActualRadiusY
        {
            get
            {
                // Falls back to 0.0 rather than the 2.0 default.
                if (MethodResponder == null) {
                    return default(double);
                }
                return MethodResponder.ActualRadiusY;
            }
        }

        /// <summary>
        /// Any PenLineCap is accepted for the start of a stroke.
        /// </summary>
        private static bool ValidateStartCap(BindableObject o, PenLineCap v)
        {
            ((DaldeTec.Controls.StackedFragmentSeries)o).MarkHasValue("StartCap");
            return true;
        }

        /// <summary>
        /// Defaults to Flat, like EndCap and DashCap.
        /// </summary>
        public static readonly BindableProperty StartCapProperty = BindableProperty.Create<DaldeTec.Controls.StackedFragmentSeries, PenLineCap>(p => p.StartCap, PenLineCap.Flat, BindingMode.TwoWay,
        ValidateStartCap);

        /// <summary>
        /// Gets/Sets the property value.
        /// </summary>
        /// <value>The property value.</value>
        public PenLineCap StartCap
        {
            get { return (PenLineCap)GetValue(StartCapProperty); }
            set { SetValue(StartCapProperty, value); }
        }

        /// <summary>
        /// Gets the actual property value.
        /// </summary>
        /// <value>The property value.</value>
        public PenLineCap ActualStartCap
        {
            get
            {
                // Returns the enum's zero value, which need not be Flat.
                if (MethodResponder == null) {
                    return default(PenLineCap);
                }
                return MethodResponder.ActualStartCap;
            }
        }

        /// <summary>
        /// No lower bound is checked, so zero or negative thickness values are stored as given.
        /// </summary>
        private static bool ValidateThickness(BindableObject o, double v)
        {
            ((DaldeTec.Controls.StackedFragmentSeries)o).MarkHasValue("Thickness");
            return true;
        }

        /// <summary>
        /// Defaults to 1.5.
        /// </summary>
        public static readonly BindableProperty ThicknessProperty = BindableProperty.Create<DaldeTec.Controls.StackedFragmentSeries, double>(p => p.Thickness, 1.5, BindingMode.TwoWay,
        ValidateThickness);

        /// <summary>
        /// Gets/Sets the property value.
        /// </summary>
        /// <value>The property value.</value>
        public double Thickness
        {
            // Reads the requested thickness, which is 1.5 until set.
            get { return (double)(GetValue(ThicknessProperty)); }
            set { SetValue(ThicknessProperty, value); }
        }

        /// <summary>
        /// Gets the actual property value.
        /// </summary>
        /// <value>The property value.</value>
        public double ActualThickness
        {
            get
            {
                // Falls back to 0.0, so before a responder exists Thickness reads 1.5 while
                // ActualThickness reads 0.0.
                if (MethodResponder == null) {
                    return default(double);
                }
                return MethodResponder.ActualThickness;
            }
        }

        /// <summary>
        /// Title is typed object, so strings or any other value pass without conversion.
        /// </summary>
        private static bool ValidateTitle(BindableObject o, object v)
        {
            ((DaldeTec.Controls.StackedFragmentSeries)o).MarkHasValue("Title");
            return true;
        }

        /// <summary>
        /// Defaults to null.
        /// </summary>
        public static readonly BindableProperty TitleProperty = BindableProperty.Create<DaldeTec.Controls.StackedFragmentSeries, object>(p => p.Title, null, BindingMode.TwoWay,
        ValidateTitle);

        /// <summary>
        /// Gets/Sets the property value.
        /// </summary>
        /// <value>The property value.</value>
        public object Title
        {
            // Title has no Actual counterpart; whatever object was stored is returned.
            get { return GetValue(TitleProperty); }
            set { SetValue(TitleProperty, value); }
        }

        /// <summary>
        /// Accepts any object or null as the tooltip content.
        /// </summary>
        private static bool ValidateToolTip(BindableObject o, object v)
        {
            ((DaldeTec.Controls.StackedFragmentSeries)o).MarkHasValue("ToolTip");
            return true;
        }

        /// <summary>
        /// Defaults to null, so no tooltip is stored until one is set.
        /// </summary>
        public static readonly BindableProperty ToolTipProperty = BindableProperty.Create<DaldeTec.Controls.StackedFragmentSeries, object>(p => p.ToolTip, null, BindingMode.TwoWay,
        ValidateToolTip);

        /// <summary>
        /// Gets/Sets the property value.
        /// </summary>
        /// <value>The property value.</value>
        public object ToolTip
        {
            get { return GetValue(ToolTipProperty); }
            set { SetValue(ToolTipProperty, value); }
        }

        /// <summary>
        /// Gets the actual property value.
        /// </summary>
        /// <value>The property value.</value>
        public object ActualToolTip
        {
            get
            {
                // Falls back to null when no responder is attached.
                if (MethodResponder == null) {
                    return null;
                }
                return MethodResponder.ActualToolTip;
            }
        }

        /// <summary>
        /// Marks UseLightweightMarkers for either boolean value.
        /// </summary>
        private static bool ValidateUseLightweightMarkers(BindableObject o, bool v)
        {
            ((DaldeTec.Controls.StackedFragmentSeries)o).MarkHasValue("UseLightweightMarkers");
            return true;
        }

        /// <summary>
        /// Defaults to false.
        /// </summary>
        public static readonly BindableProperty UseLightweightMarkersProperty = BindableProperty.Create<DaldeTec.Controls.StackedFragmentSeries, bool>(p => p.UseLightweightMarkers, false, BindingMode.TwoWay,
        ValidateUseLightweightMarkers);

        /// <summary>
        /// Gets/Sets the property value.
        /// </summary>
        /// <value>The property value.</value>
        public bool UseLightweightMarkers
        {
            get { return (bool)(GetValue(UseLightweightMarkersProperty)); }
            set { SetValue(UseLightweightMarkersProperty, value); }
        }

        /// <summary>
        /// Gets the actual property value.
        /// </summary>
        /// <value>The property value.</value>
        public bool ActualUseLightweightMarkers
        {
            get
            {
                // Falls back to false, matching the declared default.
                if (MethodResponder == null) {
                    return default(bool);
                }
                return MethodResponder.ActualUseLightweightMarkers;
            }
        }

        /// <summary>
        /// The path is only stored. Nothing here checks that it names a real member, so a
        /// misspelled or empty path is accepted.
        /// </summary>
        private static bool ValidateValueMemberPath(BindableObject o, string v)
        {
            ((DaldeTec.Controls.StackedFragmentSeries)o).MarkHasValue("ValueMemberPath");
            return true;
        }

        /// <summary>
        /// Defaults to null, meaning no value field is named until one is set.
        /// </summary>
        public static readonly BindableProperty ValueMemberPathProperty = BindableProperty.Create<DaldeTec.Controls.StackedFragmentSeries, string>(p => p.ValueMemberPath, null, BindingMode.TwoWay,
        ValidateValueMemberPath);

        /// <summary>
        /// Gets/Sets the property value.
        /// </summary>
        /// <value>The property value.</value>
        public string ValueMemberPath
        {
            // ValueMemberPath has no Actual counterpart; the stored string is returned unchanged.
            get { return (string)GetValue(ValueMemberPathProperty); }
            set { SetValue(ValueMemberPathProperty, value); }
        }

        /// <summary>
        /// Any Visibility value is accepted for the segment itself.
        /// </summary>
        private static bool ValidateVisibility(BindableObject o, Visibility v)
        {
            ((DaldeTec.Controls.StackedFragmentSeries)o).MarkHasValue("Visibility");
            return true;
        }

        /// <summary>
        /// Segments are visible by default.
        /// </summary>
        public static readonly BindableProperty VisibilityProperty = BindableProperty.Create<DaldeTec.Controls.StackedFragmentSeries, Visibility>(p => p.Visibility, Visibility.Visible, BindingMode.TwoWay,
        ValidateVisibility);

        /// <summary>
        /// Gets/Sets the property value.
        /// </summary>
        /// <value>The property value.</value>
        public Visibility Visibility
        {
            get { return (Visibility)GetValue(VisibilityProperty); }
            set { SetValue(VisibilityProperty, value); }
        }

        /// <summary>
        /// Gets the actual property value.
        /// </summary>
        /// <value>The property value.</value>
        public Visibility ActualVisibility
        {
            get
            {
                // Returns Visible explicitly, as ActualLegendItemVisibility does, so the fallback
                // matches the declared default.
                if (MethodResponder == null) {
                    return Visibility.Visible;
                }
                return MethodResponder.ActualVisibility;
            }
        }
    }
}
