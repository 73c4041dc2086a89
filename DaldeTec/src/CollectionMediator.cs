/*
 * Keeps a target list in step with an observable source list by creating one mediator object per
 * source item and adding the target obtained from each mediator. The constructor subscribes to the
 * source's change events and calls Reset to build the initial state. Afterwards Add, Remove,
 * Replace, Move and Reset notices are applied by index, so _mediators, the target and the source
 * stay aligned position for position. Destroy detaches the handler.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;


namespace DaldeTec
{
	public class CollectionMediator<TSourceItemType, TTargetItemType>
		where TSourceItemType : class
		where TTargetItemType : class
	{

		private IList<TSourceItemType> _sourceCollection;
		private Func<TSourceItemType, object> _createMediator;
		private Func<object, TTargetItemType> _getTarget;
		private Action<object> _destroyMediator;

		private Action<TTargetItemType> _addTargetItem;
		private Action<int, TTargetItemType> _insertTargetItem;
		private Action<int> _removeTargetItemAt;
		private Action _clearTargetItems;

		/// <summary>
		/// Exposes the live internal list, in which entry i belongs to source item i.
		/// </summary>
		public List<object> Mediators
		{
			get { return _mediators; }
		}

		public object GetMediatorAt(int i)
		{
			return _mediators[i];
		}


		List<object> _mediators = new List<object>();
		/// <summary>
		/// The source must implement INotifyCollectionChanged, because the cast used to subscribe
		/// throws InvalidCastException otherwise.
		/// </summary>
		public CollectionMediator(
			IList<TSourceItemType> sourceCollection,
			Func<TSourceItemType, object> createMediator,
			Action<object> destroyMediator,
			Action<TTargetItemType> addTargetItem,
			Action<int, TTargetItemType> insertTargetItem,
			Action<int> removeTargetItemAt,
			Action clearTargetItems,
			Func<object, TTargetItemType> getTarget
		)
			
		{
			this._sourceCollection = sourceCollection;
			this._createMediator = createMediator;
			this._destroyMediator = destroyMediator;

			this._addTargetItem = addTargetItem;
			this._insertTargetItem = insertTargetItem;
			this._removeTargetItemAt = removeTargetItemAt;
			this._clearTargetItems = clearTargetItems;

			this._getTarget = getTarget;
			((INotifyCollectionChanged)sourceCollection).CollectionChanged += new NotifyCollectionChangedEventHandler(sourceCollection_CollectionChanged);

			Reset();
		}

		/// <summary>
		/// Every existing mediator is destroyed and the target cleared before rebuilding, so
		/// repeated resets never leave stale items behind.
		/// </summary>
		public void Reset()
		{
			foreach (var widget in _mediators)
			{
				_destroyMediator(widget);
			}

			_mediators.Clear();
			_clearTargetItems();

			foreach (var serie in _sourceCollection)
			{
				var widget = _createMediator(serie);
				_addTargetItem(_getTarget(widget));
				_mediators.Add(widget);
			}
		}

		void sourceCollection_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
		{
			switch (e.Action)
			{
				case NotifyCollectionChangedAction.Add:

					int i = e.NewStartingIndex;
					foreach (TSourceItemType item in e.NewItems)
					{
						object mediator = _createMediator(item);

						// Items landing at the end go through the add callback and the others
						// through the insert callback. For example, two items added at index 5 to
						// five mediators are both appended, first at 5 and then at 6.
						if (i == this._mediators.Count)
						{
							_addTargetItem(_getTarget(mediator));
							this._mediators.Add(mediator);
						}
						else
						{
							_insertTargetItem(i, _getTarget(mediator));
							this._mediators.Insert(i, mediator);
						}

						i++;
					}

					break;
				case NotifyCollectionChangedAction.Remove:

					// The index is not advanced because each removal shifts later items down, so
					// removing two items from index 3 removes at 3 twice. Each mediator is
					// destroyed before its target entry goes.
					int removeIndex = e.OldStartingIndex;
					foreach (TSourceItemType item in e.OldItems)
					{
						object m = this._mediators[removeIndex];
						this._destroyMediator(m);
						_removeTargetItemAt(removeIndex);
						this._mediators.RemoveAt(removeIndex);

					}

					break;

				case NotifyCollectionChangedAction.Replace:

					// Replace is handled as removal of the old items at their index, followed by
					// inserts of the new ones that always use the insert callback.
					int replaceIndex = e.OldStartingIndex;
					foreach (TSourceItemType item in e.OldItems)
					{
						object m = this._mediators[replaceIndex];
						this._destroyMediator(m);
						_removeTargetItemAt(replaceIndex);
						this._mediators.RemoveAt(replaceIndex);

					}
					int insertIndex = e.NewStartingIndex;
					foreach (TSourceItemType item in e.NewItems)
					{
						object mediator = _createMediator(item);
						_insertTargetItem(insertIndex, _getTarget(mediator));
						this._mediators.Insert(insertIndex, mediator);
						insertIndex++;
					}
					break;

				case NotifyCollectionChangedAction.Reset:
					Reset();
					break;

				case NotifyCollectionChangedAction.Move:

					// The moved mediators are kept: taken out at the old index, then inserted at
					// the new one.
					var moved = this._mediators.GetRange(e.OldStartingIndex, e.OldItems.Count);
					foreach (object m in moved)
					{
						_removeTargetItemAt(e.OldStartingIndex);
						this._mediators.RemoveAt(e.OldStartingIndex);
					}
					int moveIndex = e.NewStartingIndex;
					foreach (object m in moved)
					{
						_insertTargetItem(moveIndex, _getTarget(m));
						this._mediators.Insert(moveIndex, m);
						moveIndex++;
					}
					break;

			}

		}

		/// <summary>
		/// Only detaches the handler, which works because a new delegate for the same method and
		/// instance matches the one added. Mediators and target items are left in place.
		/// </summary>
		public void Destroy()
		{
			((INotifyCollectionChanged)_sourceCollection).CollectionChanged -= new NotifyCollectionChangedEventHandler(sourceCollection_CollectionChanged);
		}
	}
}
