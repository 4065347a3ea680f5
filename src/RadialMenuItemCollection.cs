using C1.Win.Command.Localization;
using System;
using System.Collections;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using System.Collections.Generic;
using System.Collections.Specialized;

namespace C1.Win.Command
{
    [Editor("C1.Win.Command.Design.RadialMenuItemCollectionEditor", typeof(System.Drawing.Design.UITypeEditor))]
    /// <summary>
    /// Represents the collection of <see cref="RadialMenuItemBase"/> items in a <see cref="C1.Win.Command.C1RadialMenu" />.
    /// </summary>
    public class RadialMenuItemCollection : IList<RadialMenuItemBase>, System.Collections.IList
    {
        /// <summary>
        /// List order is insertion order; GetSlotAt derives sector positions from it.
        /// </summary>
        private List<RadialMenuItemBase> _itemList = new List<RadialMenuItemBase>();

        /// <summary>
        /// Determines the index of a specific item in the collection.
        /// </summary>
        /// <param name="item">
        /// The object to locate in the collection.
        /// </param>
        /// <returns>
        /// The index of <paramref name="item"/> if found in the collection; otherwise, -1.
        /// </returns>
        public int IndexOf(RadialMenuItemBase item)
        {
            return _itemList.IndexOf(item);
        }

        /// <summary>
        /// Inserts an item to the collection at the specified index.
        /// </summary>
        /// <param name="index">
        /// The zero-based index at which <paramref name="item"/> should be inserted. 
        /// </param>
        /// <param name="item">
        /// The object to insert into the collection.
        /// </param>
        public void Insert(int index, RadialMenuItemBase item)
        {
            _itemList.Insert(index, item);
            OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Add, item, index));
        }

        /// <summary>
		/// Removes an item from the collection at the specified index.
        /// </summary>
        /// <param name="index">
        /// The zero-based index at which the item is. 
        /// </param>
		public void RemoveAt(int index)
        {
            var removed = _itemList[index];
            _itemList.RemoveAt(index);
            OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Remove, removed, index));
        }

        /// <summary>
		/// Gets or sets the item at the specified index.
        /// </summary>
        /// <param name="index">
        /// The zero-based index of the item to get or set. 
        /// </param>
		public RadialMenuItemBase this[int index]
        {
            get
            {
                // Only the upper bound is checked here; a negative index throws from List itself.
                if (index < _itemList.Count)
                {
                    return _itemList[index];
                }
                else
                {
                    throw new ArgumentOutOfRangeException("C1RadialMenu: item index out of range.");
                }
            }
            set
            {
                // Replacing an item raises no ItemsChanged event, unlike Add, Insert, RemoveAt,
                // Remove and Clear. A null value is stored as is.
                _itemList[index] = value;
            }
        }

        /// <summary>
		/// Adds an item to the collection.
        /// </summary>
        /// <param name="item">
        /// The object to add to the collection. 
        /// </param>
		public void Add(RadialMenuItemBase item)
        {
            _itemList.Add(item);
            // Add notifications carry no index; Insert passes its index.
            OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Add, item));
        }

        /// <summary>
		/// Removes all items from the collection.
        /// </summary>
		public void Clear()
        {
            _itemList.Clear();
            // Reset carries no items, so handlers must rebuild from the collection.
            OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
        }

        /// <summary>
		/// Determines whether the collection contains a specific element.
        /// </summary>
        /// <param name="item">
        /// The object to locate in the collection. 
        /// </param>
        public bool Contains(RadialMenuItemBase item)
        {
            return _itemList.Contains(item);
        }

        /// <summary>
		/// Copies the collection into an array.
        /// </summary>
        /// <param name="array">
        /// The destination array.
        /// </param>
        /// <param name="arrayIndex">
        /// The index in the array at which copying begins. 
        /// </param>
        public void CopyTo(RadialMenuItemBase[] array, int arrayIndex)
        {
            _itemList.CopyTo(array, arrayIndex);
        }

        /// <summary>
		/// Gets the count of collection elements.
        /// </summary>
        /// <returns>
        /// An integer value presenting the elements count in the collection. 
        /// </returns>
        public int Count
        {
            get
            {
                return _itemList.Count;
            }
        }

        /// <summary>
		/// Gets a value indicating whether the collection is read-only.
        /// </summary>
        /// <returns>
        ///<c>true</c> if the collection is read-only; otherwise, <c>false</c>.
        /// </returns>
        public bool IsReadOnly
        {
            get
            {
                return false;
            }
        }

        /// <summary>
		/// Removes the first occurrence of a specific item from the collection.
        /// </summary>
        /// <param name="item">
        /// The object to remove from the collection. 
        /// </param>
        public bool Remove(RadialMenuItemBase item)
        {
            var retVal = _itemList.Remove(item);
            // ItemsChanged fires even when the item was not in the list, and the args carry no
            // index.
            OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Remove, item));
            return retVal;
        }

        /// <summary>
        /// Returns an enumerator that iterates through a collection.
        /// </summary>
        public IEnumerator<RadialMenuItemBase> GetEnumerator()
        {
            // The List enumerator throws InvalidOperationException if the collection changes
            // during enumeration.
            return _itemList.GetEnumerator();
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        /// <summary>
        /// Backing delegate for ItemsChanged; null while no handler is attached.
        /// </summary>
        private NotifyCollectionChangedEventHandler CollectionChanged;
        internal event NotifyCollectionChangedEventHandler ItemsChanged
        {
            add
            {
                // Delegates are immutable, so Combine builds a new one. CompareExchange installs
                // it only if the field still holds the delegate read, and the loop retries if
                // another thread changed it meanwhile, so no subscription is lost.
                NotifyCollectionChangedEventHandler handler1 = CollectionChanged;
                NotifyCollectionChangedEventHandler handler2;
                do
                {
                    handler2 = handler1;
                    NotifyCollectionChangedEventHandler handler3 = (NotifyCollectionChangedEventHandler)Delegate.Combine(handler2, value);
                    handler1 = System.Threading.Interlocked.CompareExchange<NotifyCollectionChangedEventHandler>(ref CollectionChanged, handler3, handler2);
                }
                while ((object)handler1 != (object)handler2);
            }
            remove
            {
                // Same retry loop as add, using Delegate.Remove.
                NotifyCollectionChangedEventHandler handler1 = CollectionChanged;
                NotifyCollectionChangedEventHandler handler2;
                do
                {
                    handler2 = handler1;
                    NotifyCollectionChangedEventHandler handler3 = (NotifyCollectionChangedEventHandler)Delegate.Remove(handler2, value);
                    handler1 = System.Threading.Interlocked.CompareExchange(ref CollectionChanged, handler3, handler2);
                }
                while ((object)handler1 != (object)handler2);
            }
        }

        /// <summary>
        /// Raises the <see cref="ItemsChanged"/> event.
        /// </summary>
        /// <param name="e">
        /// Event arguments that provide the action that caused the event,
        /// along with the items that changed (if any).</param>
        protected virtual void OnCollectionChanged(NotifyCollectionChangedEventArgs e)
        {
            // The ?. reads the field once, so a handler removed on another thread between the
            // check and the call cannot cause a NullReferenceException.
            CollectionChanged?.Invoke(this, e);
        }

        /// <summary>
        /// Returns null instead of throwing for an index outside the list.
        /// </summary>
        internal RadialMenuItemBase TryGetItem(int idx)
        {
            if(_itemList == null)
            {
                return null;
            }

            if (idx < 0 || idx >= _itemList.Count)
            {
                return null;
            }
            return _itemList[idx];
        }

        /// <summary>
        /// Resolves the item shown at slot idx. Items with Sector &gt;= 0 are pinned to that
        /// sector, and items with a negative Sector fill the other sectors in list order.
        /// emptysectors widens the visible range and supplies null fillers. Example: A with Sector
        /// 3, B with Sector -1, emptysectors 4 gives slots [B, null, null, A], so GetSlotAt(3)
        /// returns A.
        /// </summary>
        internal RadialMenuItemBase GetSlotAt(int idx, int emptysectors = 0)
        {
            // The visible range is max(item count, emptysectors).
            var maxIdxVisible = _itemList.Count;
            if (emptysectors > maxIdxVisible)
            {
                maxIdxVisible = emptysectors;
            }

            if (_itemList == null)
            {
                return null;
            }

            if (idx < 0 || idx >= maxIdxVisible)
            {
                return null;
            }

            List<RadialMenuItemBase> fullList = new List<RadialMenuItemBase>();
            // Deferred query; it is re-evaluated on each use below.
            var sectorsItems = _itemList.Where(x => x.Sector >= 0);
            var itemsPosOrder = _itemList.Where(x => x.Sector < 0).ToList();
            // Fillers cover only the slots emptysectors adds beyond the item count: 2 items and
            // emptysectors 4 give 2 fillers.
            var emptySectorsCount = Math.Max(0, emptysectors - _itemList.Count);

            var maxSector = sectorsItems.Count() == 0 ? -1 : sectorsItems.Select(x => x.Sector).Max();
            // With every item pinned, nothing can follow the highest sector, so larger indexes are
            // empty.
            if (idx > maxSector && maxSector != -1 && itemsPosOrder.Count == 0)
            {
                return null;
            }

            // A sector with no pinned item takes the next unpinned item, else a filler, else adds
            // nothing, so later entries shift down. Several items pinned to one sector take
            // consecutive slots.
            for(int i = 0; i <= maxSector; i++)
            {
                var ii = sectorsItems.Where(x => x.Sector == i);
                if (ii.Any())
                {
                    fullList.AddRange(ii);
                }
                else if(itemsPosOrder.Any())
                {
                    fullList.Add(itemsPosOrder[0]);
                    itemsPosOrder.RemoveAt(0);
                }
                else if(emptySectorsCount > 0)
                {
                    fullList.Add(null);
                    emptySectorsCount--;
                }
            }
            // Unpinned items left after the highest sector follow in list order. With no pinned
            // items this is the whole list, and no fillers are used.
            if (itemsPosOrder.Any())
            {
                fullList.AddRange(itemsPosOrder);
            }

            // Gaps that got neither an item nor a filler make the list shorter than the visible
            // range.
            if (idx >= fullList.Count)
            {
                return null;
            }

            return fullList[idx];
        }

        /// <summary>
        /// Raises the <see cref="ItemsChanged"/> event.
        /// </summary>
        /// <param name="action">
        /// The action that caused the event.</param>
        /// <param name="element">
        /// The item that changed.</param>
        private void OnCollectionChanged(NotifyCollectionChangedAction action, object element)
        {
            OnCollectionChanged(new NotifyCollectionChangedEventArgs(action, element));
        }

        /// <summary>
        /// Raises the <see cref="ItemsChanged"/> event.
        /// </summary>
        /// <param name="action">
        /// The action that caused the event.</param>
        /// <param name="element">
        /// The item that changed.</param>
        /// <param name="index">
        /// The index at which the change occurred.</param>
        private void OnCollectionChanged(NotifyCollectionChangedAction action, object element, int index)
        {
            OnCollectionChanged(new NotifyCollectionChangedEventArgs(action, element, index));
        }

        /// <summary>
        /// Raises the <see cref="ItemsChanged"/> event.
        /// </summary>
        /// <param name="action">
        /// The action that caused the event.</param>
        private void OnCollectionChanged(NotifyCollectionChangedAction action)
        {
            OnCollectionChanged(new NotifyCollectionChangedEventArgs(action));
        }

        #region IList

        /// <summary>
        /// Adds an item to the collection.
        /// </summary>
        /// <param name="value">
        /// The object to add to the collection. 
        /// </param>
        public int Add(object value)
        {
            // Objects of other types are ignored and -1 is returned, without throwing.
            if (value is RadialMenuItemBase item)
            {
                Add(item);
                return this.Count - 1;
            }
            return -1;
        }

        /// <summary>
        /// Determines whether the collection contains a specific element.
        /// </summary>
        /// <param name="value">
        /// The object to locate in the collection. 
        /// </param>
        public bool Contains(object value)
        {
            return this.Contains(value as RadialMenuItemBase);
        }

        /// <summary>
        /// Gets a value indicating whether the collection has a fixed size.
        /// </summary>
        /// <returns>
        /// <c>true</c> if the collection has a fixed size; otherwise, <c>false</c>.
        ///  </returns>
        public bool IsFixedSize
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Determines the index of a specific item in the collection.
        /// </summary>
        /// <param name="value">
        /// The object to locate in the collection. 
        /// </param>
        public int IndexOf(object value)
        {
            return this.IndexOf(value as RadialMenuItemBase);
        }

        /// <summary>
        /// Inserts an item to the collection at the specified index.
        /// </summary>
        /// <param name="index">
        /// The zero-based index at which <paramref name="value"/> should be inserted. 
        /// </param>
        /// <param name="value">
        /// The object to insert into the collection.
        /// </param>
        public void Insert(int index, object value)
        {
            this.Insert(index, value as RadialMenuItemBase);
        }

        /// <summary>
        /// Removes the first occurrence of a specific item from the collection.
        /// </summary>
        /// <param name="value">
        /// The object to remove from the collection. 
        /// </param>
        public void Remove(object value)
        {
            this.Remove(value as RadialMenuItemBase);
        }

        /// <summary>
        /// Gets or sets the item at the specified index.
        /// </summary>
        /// <param name="index">
        /// The zero-based index of the item to get or set. 
        /// </param>
        object System.Collections.IList.this[int index]
        {
            get
            {
                // No custom range check here; List throws for a bad index.
                return _itemList[index];
            }
            set
            {
                // Non-items, null included, are rejected here.
                var val = value as RadialMenuItemBase;
                if (val == null)
                {
                    throw new ArgumentException(Strings.Errors.NotRadialMenuItemBase);
                }
                _itemList[index] = val;
            }
        }

        #endregion

        #region ICollection

        /// <summary>
        /// Copies the collection into an array.
        /// </summary>
        /// <param name="array">
        /// The destination array.
        /// </param>
        /// <param name="index">
        /// The index in the array at which copying begins. 
        /// </param>
        public void CopyTo(Array array, int index)
        {
            // Copies one by one with SetValue, so any array whose element type accepts the items
            // works; otherwise SetValue throws.
            foreach (object o in _itemList)
            {
                array.SetValue(o, index++);
            }
        }

        /// <summary>
        /// Gets a value indicating whether the collection is thread safe.
        /// </summary>
        /// <returns>
        /// <c>true</c> if the collection is thread safe; otherwise, <c>false</c>.
        ///  </returns>
        public bool IsSynchronized
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Gets the SyncRoot object for the collection.
        /// </summary>
        /// <returns>
        /// The SyncRoot object.
        /// </returns>
        public object SyncRoot
        {
            get
            {
                // The inner list serves as the lock object; IsSynchronized is false, so callers
                // must lock it themselves.
                return _itemList;
            }
        }

        #endregion
    }
}
