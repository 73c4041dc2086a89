/*
 * Checks the value conversions the charts rely on. Also checks a mediator that mirrors an
 * observable source into a target list through create, destroy, add, insert, remove and clear
 * callbacks. The mediator tests read the target list and the record of destroyed mediators after
 * each source change.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using DaldeTec;
using Xunit;

namespace PocketDoctor.Tests.Charts
{
    public class DataSourceValueHelperTests
    {
        [Fact]
        public void ToDoubleReadsNumbersAndMarksTheRestAsNaN()
        {
            Assert.Equal(36.5, DataSourceValueHelper.ToDouble(36.5));
            Assert.Equal(72, DataSourceValueHelper.ToDouble(72));
            Assert.Equal(1.5, DataSourceValueHelper.ToDouble(1.5m));
            // A TimeSpan becomes its tick count: one second is 10,000,000 ticks.
            Assert.Equal(TimeSpan.FromSeconds(1).Ticks, DataSourceValueHelper.ToDouble(TimeSpan.FromSeconds(1)));
            Assert.True(double.IsNaN(DataSourceValueHelper.ToDouble(null)));
            // Strings are not parsed, so even numeric text gives NaN.
            Assert.True(double.IsNaN(DataSourceValueHelper.ToDouble("36.5")));
        }

        [Fact]
        public void ToIntTruncatesAndMarksMissingValues()
        {
            Assert.Equal(2, DataSourceValueHelper.ToInt(2.9));
            // int.MinValue marks a missing value, and 2.9 truncates to 2 instead of rounding to 3.
            Assert.Equal(int.MinValue, DataSourceValueHelper.ToInt(null));
            Assert.Equal(int.MinValue, DataSourceValueHelper.ToInt(""));
        }

        [Fact]
        public void DatesConvertToEpochMillisecondsAndBack()
        {
            var date = new DateTime(1970, 1, 2, 0, 0, 0, DateTimeKind.Utc);
            // One day after the epoch is 24 × 3600 × 1000 = 86,400,000 milliseconds.
            Assert.Equal(86400000L, DataSourceValueHelper.ToMilliseconds(date));
            Assert.Equal(date, DataSourceValueHelper.ToDateValue(date));
            // A TimeSpan counts forward from DateTime.MinValue, and an unparsed string gives
            // DateTime.MinValue itself.
            Assert.Equal(DateTime.MinValue.AddDays(1), DataSourceValueHelper.ToDateValue(TimeSpan.FromDays(1)));
            Assert.Equal(DateTime.MinValue, DataSourceValueHelper.ToDateValue("2016-01-01"));
        }
    }

    public class CollectionMediatorTests
    {
        class Box { public string Name; }

        static (ObservableCollection<Box> source, List<string> target, List<string> destroyed, CollectionMediator<Box, string> mediator) Make(params string[] names)
        {
            var source = new ObservableCollection<Box>();
            foreach (var n in names) source.Add(new Box { Name = n });
            var target = new List<string>();
            var destroyed = new List<string>();
            // Each mediator is the upper-cased name, and destroying one records it. The last
            // callback casts a mediator back to the target's string type.
            var mediator = new CollectionMediator<Box, string>(source,
                b => b.Name.ToUpper(), m => destroyed.Add((string)m),
                target.Add, target.Insert, target.RemoveAt, target.Clear, m => (string)m);
            return (source, target, destroyed, mediator);
        }

        [Fact]
        public void TargetFollowsAddsInsertsRemovesAndReplaces()
        {
            var (source, target, destroyed, mediator) = Make("a", "b");
            Assert.Equal(new[] { "A", "B" }, target);

            source.Add(new Box { Name = "c" });
            source.Insert(0, new Box { Name = "z" });
            Assert.Equal(new[] { "Z", "A", "B", "C" }, target);

            // Removing from the source removes the target entry at the same index and destroys its
            // mediator.
            source.RemoveAt(1);
            Assert.Equal(new[] { "Z", "B", "C" }, target);
            Assert.Equal(new[] { "A" }, destroyed);

            source[2] = new Box { Name = "d" };
            Assert.Equal(new[] { "Z", "B", "D" }, target);

            // Move(0, 2) takes Z from the front to the end, and Mediators keeps the same order as
            // the target.
            source.Move(0, 2);
            Assert.Equal(new[] { "B", "D", "Z" }, target);
            Assert.Equal(new object[] { "B", "D", "Z" }, mediator.Mediators);
        }

        [Fact]
        public void ResetRebuildsAndDestroyDetaches()
        {
            var (source, target, destroyed, mediator) = Make("a", "b");
            // Clearing the source empties the target and destroys every old mediator in order.
            source.Clear();
            Assert.Empty(target);
            Assert.Equal(new[] { "A", "B" }, destroyed);

            // After Destroy, changes to the source no longer reach the target.
            mediator.Destroy();
            source.Add(new Box { Name = "x" });
            Assert.Empty(target);
        }
    }
}
