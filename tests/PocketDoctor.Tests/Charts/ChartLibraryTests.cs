using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using DaldeTec;
using DaldeTec.Controls;
using Xunit;

namespace PocketDoctor.Tests.Charts
{
    public class ColumnDataSourceHelperTests
    {
        /// <summary>
        /// Raises PropertyChanged only when Value is set; changes to Date are never reported, so
        /// the tests watch Value alone.
        /// </summary>
        class Point : INotifyPropertyChanged
        {
            decimal _value;
            public string Date { get; set; }
            public decimal Value
            {
                get { return _value; }
                set { _value = value; PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("Value")); }
            }
            public event PropertyChangedEventHandler PropertyChanged;
        }

        /// <summary>
        /// Has the same property names but a double Value and no change notification, showing that
        /// columns are read by name and not by item type.
        /// </summary>
        class OtherPoint { public string Date { get; set; } public double Value { get; set; } }

        // Records what the helper hands over: one value column and one category column.
        class Target : IDataSourceTarget
        {
            /// <summary>
            /// Index i of Paths, Populated and the path-type array all describe column i; the tests
            /// swap Paths and Populated between loads.
            /// </summary>
            public string[] Paths = { "Value", "Date" };
            public bool[] Populated = { true, true };
            public List<string> Log = new List<string>();
            /// <summary>
            /// PopulateDataSource fills this and AssignDataSource logs it, so every "assign" entry
            /// shows the columns the helper handed over just before.
            /// </summary>
            public List<Array> Values;

            /// <summary>
            /// Columns are joined by "|" and entries by ","; a column passed as null prints "null",
            /// while a null entry inside a column prints as nothing, as in the trailing "," after
            /// 20160102 in the first test.
            /// </summary>
            static string Show(List<Array> vals) => string.Join("|", vals.Select(a => a == null ? "null" : string.Join(",", a.Cast<object>())));
            public string[] GetMemberPaths() => Paths;
            public bool[] GetPopulatedPaths() => Populated;
            public MemberPathType[] GetPathTypes() => new[] { MemberPathType.DoubleValue, MemberPathType.StringValue };
            public void AddItems(List<Array> vals, int p) => Log.Add("add@" + p + " " + Show(vals));
            public void RemoveItems(List<Array> vals, int p) => Log.Add("remove@" + p + " " + Show(vals));
            public void UpdateItem(List<Array> vals, int index) => Log.Add("update@" + index + " " + Show(vals));
            public void AssignDataSource() => Log.Add("assign " + Show(Values));
            public void PopulateDataSource(List<Array> vals) => Values = vals;
            public int GetItemIndex(object item) => -1;
        }

        [Fact]
        public void ColumnsAreReadByPropertyNameFromAnyItemType()
        {
            var target = new Target();
            var helper = new ColumnDataSourceHelper(target);
            // The string has neither property, so its value entry becomes NaN and its date entry
            // empty; the decimal 36.5 arrives as a double.
            helper.ItemsSource = new ArrayList { new OtherPoint { Date = "20160101", Value = 38 }, new Point { Date = "20160102", Value = 36.5m }, "no such properties" };
            Assert.Equal(new[] { "assign 38,36.5,NaN|20160101,20160102," }, target.Log);

            // A path that is not populated gives no column; a sequence that is no list is copied.
            target.Populated = new[] { true, false };
            // The first path is now Date but still typed as a double column, so "x" reads as NaN;
            // the unpopulated Value path is passed as null.
            target.Paths = new[] { "Date", "Value" };
            helper.ItemsSource = new[] { new Point { Date = "x", Value = 1 } }.Select(p => p);
            Assert.Equal("assign NaN|null", target.Log.Last());
            // GetItemAt answers from the helper's own items; an index outside them gives null.
            Assert.Equal("x", ((Point)helper.GetItemAt(0)).Date);
            Assert.Null(helper.GetItemAt(-1));

            helper.ItemsSource = null;          // clears the chart
            // With no source, the populated column is an empty array that prints as nothing, and
            // the unpopulated one stays null.
            Assert.Equal("assign |null", target.Log.Last());
        }

        [Fact]
        public void CollectionAndItemChangesReachTheTargetUntilTheSourceIsSwapped()
        {
            var target = new Target();
            var helper = new ColumnDataSourceHelper(target);
            var first = new Point { Date = "d1", Value = 1 };
            var points = new ObservableCollection<Point> { first };
            helper.ItemsSource = points;

            var added = new Point { Date = "d2", Value = 2 };
            points.Add(added);
            added.Value = 5;
            points[0] = new Point { Date = "d0", Value = 0 };
            first.Value = 9;                       // replaced item is no longer watched
            points.Move(1, 0);
            points.RemoveAt(0);
            // After the replace and the move the list is [d2, d0], so RemoveAt(0) drops d2 and
            // last is the d0 point.
            var last = points[0];
            points.Clear();
            last.Value = 7;                        // cleared item is no longer watched
            // The expected log traces the steps above in order. Add at 1 is one entry. The Value
            // change on the added point is an update at its index. The replace at 0 is a remove
            // then an add. Move(1, 0) is a remove at 1 then an add at 0. Clear is a fresh assign
            // of two empty columns.
            Assert.Equal(new[]
            {
                "assign 1|d1",
                "add@1 2|d2",
                "update@1 5|d2",
                "remove@0 1|d1", "add@0 0|d0",
                "remove@1 5|d2", "add@0 5|d2",
                "remove@0 5|d2",
                "assign |",
            }, target.Log);

            // Swapping the source detaches the old collection: later changes to it add nothing to
            // the log.
            helper.ItemsSource = new List<Point>();
            int count = target.Log.Count;
            points.Add(new Point { Date = "late", Value = 3 });
            Assert.Equal(count, target.Log.Count);
        }
    }

    /// <summary>
    /// Has no members of its own, so the pie tests see only what PieChartBase provides.
    /// </summary>
    class Pie : PieChartBase { }

    public class MarkHasValueTests
    {
        [Fact]
        public void SetPropertiesAreMarkedForTheRenderer()
        {
            // Series and axes mark a property when its value changes.
            var series = new PointSeries { ValueMemberPath = "Value", MarkerType = MarkerType.Circle };
            var axis = new NumericYAxis { MinimumValue = 10 };
            Assert.True(series.HasValue("ValueMemberPath") && series.HasValue("MarkerType"));
            Assert.False(series.HasValue("Resolution") || series.HasValue("XAxis"));
            Assert.True(axis.HasValue("MinimumValue"));
            Assert.False(axis.HasValue("MaximumValue"));
            // MarkHasValue sets the mark by hand for a property that was never assigned.
            series.MarkHasValue("Resolution");
            Assert.True(series.HasValue("Resolution"));

            // Properties with a marking validator are marked even when set to their default.
            var chart = new XFDataChart { VerticalZoomable = false };
            Assert.True(chart.HasValue("VerticalZoomable"));
            // Brushes and MarkerOutlines are marked on a fresh chart although the test never sets
            // them, while HorizontalZoomable stays unmarked.
            Assert.True(chart.HasValue("Brushes") && chart.HasValue("MarkerOutlines"));
            Assert.False(chart.HasValue("DefaultAxisStroke") || chart.HasValue("HorizontalZoomable"));
            var xAxis = new CategoryXAxis { Gap = 0.2 };
            Assert.True(xAxis.HasValue("Gap"));
            Assert.False(xAxis.HasValue("Overlap"));
            var fragment = new StackedFragmentSeries { Brush = null, MarkerType = MarkerType.Unset };
            Assert.True(fragment.HasValue("Brush") && fragment.HasValue("MarkerType"));
            Assert.False(fragment.HasValue("DashArray"));
            var pie = new Pie();
            // The slice and outline collections are marked without being set; Legend is not.
            Assert.True(pie.HasValue("ExplodedSlices") && pie.HasValue("SelectedSlices") && pie.HasValue("Outlines"));
            Assert.False(pie.HasValue("Legend"));
        }
    }

    public class ChartResponderTests
    {
        /// <summary>
        /// Fixed answers let the test tell the responder's values apart from the defaults seen
        /// before one is attached.
        /// </summary>
        class ChartResponder : IDataChartMethodResponder
        {
            public double ActualWindowScaleHorizontal => 0.5;
            public double ActualWindowScaleVertical => 0.25;
            public string ExportSerializedVisualData() => "{visual}";
        }

        class AxisResponder : IAxisMethodResponder
        {
            public bool IsCategory => true;
            public int ItemsCount => 7;
        }

        [Fact]
        public void ChartAndAxisAnswerFromTheRendererOnlyOnceItIsReady()
        {
            var chart = new XFDataChart();
            var axis = new CategoryXAxis();
            // Before any responder, exporting throws, the actual scale reads 0 while the requested
            // scale is NaN, and the axis reports no category and no items.
            Assert.Throws<InvalidOperationException>(() => chart.ExportSerializedVisualData());
            Assert.Equal(0, chart.ActualWindowScaleHorizontal);
            Assert.True(double.IsNaN(chart.WindowScaleHorizontal));
            Assert.False(axis.IsCategory);
            Assert.Equal(0, axis.ItemsCount);
            var fragment = new StackedFragmentSeries();
            // The fragment never receives a responder here, so its actual values are the defaults:
            // visible, unset marker and no brush.
            Assert.Equal(Visibility.Visible, fragment.ActualVisibility);
            Assert.Equal(MarkerType.Unset, fragment.ActualMarkerType);
            Assert.Null(fragment.ActualBrush);

            chart.MethodResponder = new ChartResponder();
            axis.MethodResponder = new AxisResponder();
            Assert.Equal("{visual}", chart.ExportSerializedVisualData());
            Assert.Equal(0.5, chart.ActualWindowScaleHorizontal);
            Assert.Equal(0.25, chart.ActualWindowScaleVertical);
            Assert.True(axis.IsCategory);
            Assert.Equal(7, axis.ItemsCount);

            // The axes collection is the chart's own and may not be taken away.
            Assert.NotSame(chart.Axes, new XFDataChart().Axes);
            // A null axes collection is rejected with an ArgumentException or one of its
            // subclasses.
            Assert.ThrowsAny<ArgumentException>(() => chart.SetValue(XFDataChart.AxesProperty, null));
        }

        [Fact]
        public void SliceClickHandledFollowsTheAttachedHandlers()
        {
            var pie = new Pie();
            var calls = new List<string>();
            SliceClickEventHandler a = (s, e) => calls.Add("a");
            SliceClickEventHandler b = (s, e) => calls.Add("b");
            // With no handler attached, notifying does nothing and records nothing.
            pie.NotifySliceClick(new SliceClickEventArgs());
            pie.SliceClick += a;
            pie.SliceClick += b;
            pie.SliceClick -= a;
            // SliceClickHandled stays true while at least one handler remains; after a is removed
            // only b runs, and removing b turns the flag false.
            Assert.True(pie.SliceClickHandled);
            pie.NotifySliceClick(new SliceClickEventArgs());
            pie.SliceClick -= b;
            Assert.False(pie.SliceClickHandled);
            Assert.Equal(new[] { "b" }, calls);
        }
    }
}
