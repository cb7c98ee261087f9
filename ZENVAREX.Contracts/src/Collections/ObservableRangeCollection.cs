using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;

namespace ZENVAREX.Contracts.Collections
{
    /// <summary>
    /// Batch methods write to Items directly, which raises no per-item events, and then raise one
    /// Reset for the whole batch, with the Count and indexer notices: list views take no change of
    /// several items in one event.
    /// </summary>
    public class ObservableRangeCollection<T> : ObservableCollection<T>
    {

        /// <summary>
        ///     Adds the elements of the specified collection to the end of the <see cref="ObservableCollection{T}"/>.
        /// </summary>
        public void AddRange(IEnumerable<T> collection)
        {
            if (collection == null) throw new ArgumentNullException("collection");

            // An empty collection still raises a Reset.
            foreach (var i in collection) Items.Add(i);
            OnRangeChanged();
        }

        /// <summary>
        /// Inserts the elements of a collection into the <see cref="ObservableCollection{T}"/> at the specified index.
        /// </summary>
        public void InsertRange(int index, IEnumerable<T> collection)
        {
            if (collection == null) throw new ArgumentNullException("collection");

            // Items keep their source order from index on. For example, index 2 with [a, b] puts a
            // at 2 and b at 3.
            var i = index;
            foreach (var e in collection)
            {
                Items.Insert(i, e);
                i++;
            }
            // No event is raised when nothing was inserted.
            if (i != index) OnRangeChanged();

        }

        /// <summary>
        /// Moves the item at the specified index to a new location in the collection.
        /// </summary>
        public void MoveRange(int index, IEnumerable<T> collection)
        {
            if (collection == null) throw new ArgumentNullException("collection");

            var i = index;
            var newIndexMod = 0;
            foreach (var e in collection)
            {
                // An item found at or after the slot moves the slot forward by one. An item found
                // before it leaves the slot where it is.
                if (IndexOf(e) >= i) newIndexMod = 1;
                else newIndexMod = 0;
                // Moved through Items, as MoveItem would raise a Move event for each item.
                Items.RemoveAt(IndexOf(e));
                Items.Insert(i, e);
                i = IndexOf(e) + newIndexMod;
            }
            if (i != index) OnRangeChanged();

        }

        public void MoveRange(T item, IEnumerable<T> collection)
        {
            if (collection == null) throw new ArgumentNullException("collection");
            // Items dropped on one of themselves stay where they are.
            if (collection.Contains(item)) return;

            foreach (var e in collection)
                Items.Remove(e);

            var i = IndexOf(item);
            // When item is absent the method returns with those items already removed and raises
            // no event.
            if (i < 0) return;

            foreach (var e in collection)
            {
                Items.Insert(i, e);
                i++;
            }
            OnRangeChanged();
        }

        public void RemoveRange(IEnumerable<T> collection)
        {
            if (collection == null) throw new ArgumentNullException("collection");

            // Items.Remove drops only the first match of each element and skips elements that are
            // not present.
            foreach (var e in collection)
                Items.Remove(e);
            OnRangeChanged();

        }

        /// <summary>
        /// Clears the current collection and replaces it with the specified item.
        /// </summary>
        public void Replace(T item)
        {
            ReplaceRange(new[] { item });
        }

        public void ReplaceRange(IEnumerable<T> collection)
        {
            if (collection == null) throw new ArgumentNullException("collection");

            Items.Clear();
            foreach (var e in collection)
                Items.Add(e);

            // Reset carries no item list, so listeners have to reread the whole collection.
            OnRangeChanged();
        }

        private void OnRangeChanged()
        {
            OnPropertyChanged(new PropertyChangedEventArgs("Count"));
            OnPropertyChanged(new PropertyChangedEventArgs("Item[]"));
            OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
        }

        public ObservableRangeCollection() { }
        public ObservableRangeCollection(IEnumerable<T> collection) : base(collection) { }
    }
}
