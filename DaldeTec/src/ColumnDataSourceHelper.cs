/*
 * Turns an items source into one typed array per member path of an IDataSourceTarget and keeps
 * that target updated. Setting ItemsSource swaps in a new ColumnDataSourceListener, which reports
 * collection changes back to DataSourceChanged and item property changes to DataSourceItemChanged.
 * A full rebuild reads the paths, populated flags and types from the target and converts each item
 * through one FastReflectionHelper per path and DataSourceValueHelper. It then calls
 * PopulateDataSource followed by AssignDataSource.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;

namespace DaldeTec
{
    internal class ColumnDataSourceHelper
    {
		private IDataSourceTarget _target;
		protected internal IDataSourceTarget Target
		{
			get { return _target; }
		}

		private ColumnDataSourceListener _listener;

		private IEnumerable _itemsSource;

		List<FastReflectionHelper> _helpers = new List<FastReflectionHelper>();

		public ColumnDataSourceHelper(IDataSourceTarget target)
		{
			this._target = target;
		}

		
		public IEnumerable ItemsSource
		{
			get
			{
				return _itemsSource;
			}
			// The old listener is destroyed before the new one subscribes, so the previous source
			// stops reporting. A null source gets no listener. Any assignment triggers a full rebuild.
			set
			{
				if (_itemsSource != null)
				{
					_listener.Destroy();
					_listener = null;
				}
				_itemsSource = value;

				if (_itemsSource != null)
				{
					_listener = new ColumnDataSourceListener(_itemsSource, this);
				}

				OnItemsSourceChanged();
			}
		}

		protected void OnItemsSourceChanged()
		{
			ResetDataSource();
		}

		private void ResetDataSource()
		{
			List<System.Array> newBoundValues;

			if (_itemsSource is IList)
			{
				newBoundValues = PopulateIList((IList)_itemsSource);
			}
			else
			{
				// Non-list sources are copied into a List so they can be indexed and counted; a null
				// source clears the target with empty columns.
				newBoundValues = PopulateIEnumerable(_itemsSource ?? new object[0]);
			}

			Target.PopulateDataSource(newBoundValues);
			Target.AssignDataSource();

		}

		private List<System.Array> PopulateIEnumerable(IEnumerable itemsSource)
		{
			return PopulateIList(itemsSource.OfType<object>().ToList());
		}

		/// <summary>
		/// Builds the arrays for the given items only, which is how both full rebuilds and
		/// incremental changes get their values. Array k matches path k and has one slot per item,
		/// and paths not flagged as populated end up null. With types [DoubleValue, StringValue],
		/// flags [true, false] and three items, the result is a filled double[3] followed by null.
		/// </summary>
		List<System.Array> PopulateIList(System.Collections.IList list)
		{
			var paths = Target.GetMemberPaths();
			var populatedPaths = Target.GetPopulatedPaths();
			var pathTypes = Target.GetPathTypes();

			SetupReflectionHelpers(list, paths);

			var newBoundValues = new List<System.Array>();

			for (int i = 0; i < pathTypes.Length; i++)
			{
				switch (pathTypes[i])
				{
					case MemberPathType.DateValue:
						newBoundValues.Add(new DateTime[list.Count]);
						break;
					case MemberPathType.DoubleValue:
						newBoundValues.Add(new double[list.Count]);
						break;
					case MemberPathType.IntValue:
						newBoundValues.Add(new int[list.Count]);
						break;
					case MemberPathType.StringValue:
						newBoundValues.Add(new string[list.Count]);
						break;
				}
			}

			for (var i = 0; i < list.Count; i++)
			{
				for (int k = 0; k < pathTypes.Length; k++)
				{
					if (populatedPaths[k])
					{
						switch (pathTypes[k])
						{
							case MemberPathType.DateValue:
								var dateValues = (DateTime[])newBoundValues[k];
								dateValues[i] = DataSourceValueHelper.ToDateValue(_helpers[k].GetPropertyValue(list[i]));
								break;
							case MemberPathType.DoubleValue:
								var doubleValues = (double[])newBoundValues[k];
								doubleValues[i] = (DataSourceValueHelper.ToDouble(_helpers[k].GetPropertyValue(list[i])));
								break;
							case MemberPathType.IntValue:
								var intValues = (int[])newBoundValues[k];
								intValues[i] = DataSourceValueHelper.ToInt(_helpers[k].GetPropertyValue(list[i]));
								break;
							case MemberPathType.StringValue:
								var stringValues = (string[])newBoundValues[k];
								stringValues[i] = DataSourceValueHelper.ToStringValue(_helpers[k].GetPropertyValue(list[i]));
								break;
						}
					}
				}

			}

			for (int k = 0; k < pathTypes.Length; k++)
			{
				if (!populatedPaths[k])
				{
					newBoundValues[k] = null;
				}
			}
			return newBoundValues;
		}

		/// <summary>
		/// Helpers are reused by position and only grown, never removed, so helper k always reads
		/// path k. Extra helpers left from a longer earlier path list stay unused.
		/// </summary>
		private void SetupReflectionHelpers(IEnumerable itemsSource, string[] memberPaths)
		{
			while (_helpers.Count < memberPaths.Length)
			{
				_helpers.Add(new FastReflectionHelper());
			}

			for (int i = 0; i < memberPaths.Length; i++)
			{
				_helpers[i].PropertyName = memberPaths[i];
			}
		}

		public void MemberPathChanged()
		{
			ResetDataSource();
		}

		public void DataSourceChanged(IEnumerable itemsSource, NotifyCollectionChangedEventArgs e)
		{
			switch (e.Action)
			{
				case NotifyCollectionChangedAction.Add:
					// Only the changed items are converted, and the target receives just those
					// values with their starting index.
					var newBoundValues = PopulateIList(e.NewItems);
					Target.AddItems(newBoundValues, e.NewStartingIndex);
					break;
				case NotifyCollectionChangedAction.Remove:
					var oldBoundValues = PopulateIList(e.OldItems);
					Target.RemoveItems(oldBoundValues, e.OldStartingIndex);
					break;
				// Replace reaches the target as a removal of the old values followed by an
				// addition of the new ones.
				case NotifyCollectionChangedAction.Replace:
					var replacedOldBoundValues = PopulateIList(e.OldItems);
					Target.RemoveItems(replacedOldBoundValues, e.OldStartingIndex);
					var newReplacedBoundValues = PopulateIList(e.NewItems);
					Target.AddItems(newReplacedBoundValues, e.NewStartingIndex);
					break;
				case NotifyCollectionChangedAction.Reset:
					ResetDataSource();
					break;
				// Move reaches the target like Replace: the values leave the old index and come
				// back at the new one.
				case NotifyCollectionChangedAction.Move:
					Target.RemoveItems(PopulateIList(e.OldItems), e.OldStartingIndex);
					Target.AddItems(PopulateIList(e.NewItems), e.NewStartingIndex);
					break;
				default:
					break;
			}
		}

		public void DataSourceItemChanged(IEnumerable itemsSource, object item)
		{
			int index = GetIndex(itemsSource, item);

			// The single item is converted as a one-element list, which gives UpdateItem arrays of
			// length one.
			var newItemValues = PopulateIList(new List<object>
			{
				item
			});

			Target.UpdateItem(newItemValues, index);
		}

		private int GetIndex(IEnumerable itemsSource, object item)
		{
			// Lists use their own IndexOf, while other sequences are scanned with reference
			// equality. In both cases -1 means the item was not found.
			IList list = itemsSource as IList;
			if (list != null)
			{
				return list.IndexOf(item);
			}
			int index = 0;
			foreach (object current in itemsSource)
			{
				if (current == item)
				{
					return index;
				}

				index++;
			}

			return -1;
		}

		public object GetItemAt(int index)
		{
			// -1 is the not-found index from GetIndex and maps to null.
			if (index == -1)
			{
				return null;
			}
			if (ItemsSource is IList)
			{
				return ((IList)ItemsSource)[index];
			}
			return ItemsSource.OfType<object>().ElementAt(index);
		}


	}
}
