// Stand-in for the suite's host SDK (MediaHub.Sdk), which the first commit lacks.
// ObservableCompositeCollection<T>: one observable sequence over several lists (Content); adding a
// list reports its items as added, removing it reports them as removed, and the changes of a list
// that notifies them (INotifyCollectionChanged) are passed on.

using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;

namespace Elnolin.Sdk.ViewModels
{
    public class ObservableCompositeCollection<T> : IEnumerable<T>, INotifyCollectionChanged
    {
        private readonly ObservableCollection<IList> content = new ObservableCollection<IList>();

        public ObservableCompositeCollection()
        {
            content.CollectionChanged += Content_CollectionChanged;
        }

        public event NotifyCollectionChangedEventHandler CollectionChanged;

        public ObservableCollection<IList> Content
        {
            get { return content; }
        }

        public IEnumerator<T> GetEnumerator()
        {
            return content.SelectMany(list => list.Cast<T>()).GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        private void Content_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.OldItems != null)
            {
                foreach (IList list in e.OldItems)
                {
                    var notifying = list as INotifyCollectionChanged;
                    if (notifying != null)
                    {
                        notifying.CollectionChanged -= List_CollectionChanged;
                    }

                    Raise(NotifyCollectionChangedAction.Remove, list);
                }
            }

            if (e.NewItems != null)
            {
                foreach (IList list in e.NewItems)
                {
                    var notifying = list as INotifyCollectionChanged;
                    if (notifying != null)
                    {
                        notifying.CollectionChanged += List_CollectionChanged;
                    }

                    Raise(NotifyCollectionChangedAction.Add, list);
                }
            }
        }

        private void List_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.Action == NotifyCollectionChangedAction.Reset)
            {
                var handler = CollectionChanged;
                if (handler != null)
                {
                    handler(this, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
                }

                return;
            }

            Raise(NotifyCollectionChangedAction.Remove, e.OldItems);
            Raise(NotifyCollectionChangedAction.Add, e.NewItems);
        }

        private void Raise(NotifyCollectionChangedAction action, IList items)
        {
            var handler = CollectionChanged;
            if (handler != null && items != null && items.Count > 0)
            {
                handler(this, new NotifyCollectionChangedEventArgs(action, items.Cast<T>().ToList()));
            }
        }
    }
}
