// The app's modified XCalendar.Core: a collection that can swap all its items with one notification.
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;

namespace XCalendar.Core.Models
{
    public class ObservableRangeCollection<T> : ObservableCollection<T>
    {
        /// <summary>
        /// Replaces all items by the given ones and raises a single Reset instead of one event per
        /// item. The items are read before the old ones are removed, so a query over this
        /// collection is a valid argument.
        /// </summary>
        public void ReplaceRange(IEnumerable<T> collection)
        {
            CheckReentrancy();
            List<T> newItems = collection.ToList();
            Items.Clear();
            foreach (T item in newItems)
            {
                Items.Add(item);
            }
            OnPropertyChanged(new PropertyChangedEventArgs(nameof(Count)));
            OnPropertyChanged(new PropertyChangedEventArgs("Item[]"));
            OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
        }
    }
}
