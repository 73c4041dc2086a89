/*
 * Watches an items source on behalf of a ColumnDataSourceHelper. Collection changes are forwarded
 * to DataSourceChanged, and property changes of individual items go to DataSourceItemChanged.
 * Per-item handlers are attached in Listen and kept in step as items come and go; the watched items
 * are kept, so a Reset, which names no old items, can detach them. Destroy removes them all and
 * drops the references.
 */
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;

namespace DaldeTec
{
    internal class ColumnDataSourceListener
    {
		private IEnumerable _itemsSource;
		public IEnumerable ItemsSource
		{
			get
			{
				return _itemsSource;
			}
		}

		private ColumnDataSourceHelper _manager;

		private INotifyCollectionChanged _collection;

		private List<System.ComponentModel.INotifyPropertyChanged> _watched = new List<System.ComponentModel.INotifyPropertyChanged>();

		public ColumnDataSourceListener(IEnumerable itemsSource, ColumnDataSourceHelper manager)
		{
			this._itemsSource = itemsSource;
			this._manager = manager;

			this._collection = _itemsSource as INotifyCollectionChanged;
			Listen();
		}

		private void Listen()
		{
			if (_collection != null)
			{
				_collection.CollectionChanged += new NotifyCollectionChangedEventHandler(_collection_CollectionChanged);
			}
			// Only the first item is tested. When it implements INotifyPropertyChanged, the
			// foreach casts every item to it, so a mixed source throws InvalidCastException. An
			// empty source attaches nothing.
			if (_itemsSource.OfType<object>().FirstOrDefault() is System.ComponentModel.INotifyPropertyChanged)
			{


				foreach (System.ComponentModel.INotifyPropertyChanged item in _itemsSource)
				{
					item.PropertyChanged += new System.ComponentModel.PropertyChangedEventHandler(ChartDataSourceListener_PropertyChanged);
					_watched.Add(item);
				}
			}
		}

		void ChartDataSourceListener_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
		{
			_manager.DataSourceItemChanged(_itemsSource, sender);
		}

		private void _collection_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
		{
			// Handlers are moved off removed items and onto added ones before the change is
			// forwarded. This way later edits to new items are reported and removed items go
			// silent.
			if (e.OldItems != null)
			{
				foreach (object item in e.OldItems)
				{
					if (item is System.ComponentModel.INotifyPropertyChanged)
					{
						((System.ComponentModel.INotifyPropertyChanged)item).PropertyChanged -= new System.ComponentModel.PropertyChangedEventHandler(ChartDataSourceListener_PropertyChanged);
						_watched.Remove((System.ComponentModel.INotifyPropertyChanged)item);
					}
				}
			}
			if (e.NewItems != null)
			{
				foreach (object item in e.NewItems)
				{
					if (item is System.ComponentModel.INotifyPropertyChanged)
					{
						((System.ComponentModel.INotifyPropertyChanged)item).PropertyChanged += new System.ComponentModel.PropertyChangedEventHandler(ChartDataSourceListener_PropertyChanged);
						_watched.Add((System.ComponentModel.INotifyPropertyChanged)item);
					}
				}
			}
			// A Reset carries no old items: the watched ones are detached and the items now in
			// the source are watched instead.
			if (e.Action == NotifyCollectionChangedAction.Reset)
			{
				Unlisten();
				Listen();
			}

			_manager.DataSourceChanged(this._itemsSource, e);
		}


		public void Destroy()
		{
			// Unlisten must run before the references are cleared, since it reads _collection and
			// _itemsSource.
			Unlisten();
			_collection = null;
			_itemsSource = null;
			_manager = null;
		}
		private void Unlisten()
		{
			if (_collection != null)
			{
				_collection.CollectionChanged -= new NotifyCollectionChangedEventHandler(_collection_CollectionChanged);
			}
			foreach (System.ComponentModel.INotifyPropertyChanged item in _watched)
			{
				item.PropertyChanged -= new System.ComponentModel.PropertyChangedEventHandler(ChartDataSourceListener_PropertyChanged);
			}
			_watched.Clear();
		}
	}
}
