/*
 * An ObservableCollection that appends many items and raises one set of notifications instead of
 * one per item.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;

namespace ZennoRo.Model
{
    /// <summary>
    /// 可以一次添加多个元素，只通知UI一次的集合
    /// </summary>
    public class RangeObservableCollection<T> : ObservableCollection<T>
    {
        public void AddRange(IEnumerable<T> items)
        {
            // Throws if a CollectionChanged handler tries to change this collection while it is
            // being notified.
            CheckReentrancy();
            foreach (var item in items)
            {
                Items.Add(item);
            }
            OnPropertyChanged(new PropertyChangedEventArgs("Count"));
            OnPropertyChanged(new PropertyChangedEventArgs("Item[]"));
            // Raises a Reset rather than an Add event, so listeners must reread the whole list.
            OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
        }
    }
}
