/*
 * Wraps a collection view group of FaceItemViewModel items so it can be bound and regrouped as a
 * single item. It exposes the group's items, count and name, plus the person key and name of its
 * first item. The key and name are captured once at construction, while GroupingKind and KeyItem
 * read the group's current items each time. Change notification is raised only through
 * ReportPropertyChanged or ReportAllPropertiesChanged.
 */
namespace MiniHub.Helper
{
    using System;
    using System.Collections.ObjectModel;
    using System.ComponentModel;
    using System.Linq;
    using System.Windows.Data;

    using MiniHub.ViewModels;

    public class CollectionViewGroupWrapper : INotifyPropertyChanged
    {
        private CollectionViewGroup group;

        private long personKey;
        private string personName;

        private PropertyChangedEventHandler propertyChanged;

        public CollectionViewGroupWrapper(CollectionViewGroup group)
        {
            if (group == null)
            {
                throw new ArgumentNullException("group");
            }

            // A group must hold at least one item, since the key and name are read from the first
            // one. A first item of another type fails the cast.
            if (!group.Items.Any())
            {
                throw new ArgumentException("Empty group");
            }

            this.group = group;
            this.personKey = ((FaceItemViewModel)group.Items[0]).PersonKey;
            this.personName = ((FaceItemViewModel)group.Items[0]).PersonName;
        }

        public FacePersonGroupingKind GroupingKind
        {
            get
            {
                // The kind is Named when the current first item has a non-empty PersonName, and
                // Unnamed otherwise. That includes a group that has been emptied since
                // construction.
                if (Items.Any() == false)
                {
                    return FacePersonGroupingKind.UnnamedPerson;
                }

                FaceItemViewModel firstItem = (FaceItemViewModel)Items[0];

                if (string.IsNullOrEmpty(firstItem.PersonName) == false)
                {
                    return FacePersonGroupingKind.NamedPerson;
                }
                else
                {
                    return FacePersonGroupingKind.UnnamedPerson;
                }
            }
        }

        public long PersonKey
        {
            get { return personKey; }
        }

        public string PersonName
        {
            get { return personName; }
        }

        public CollectionViewGroup Group
        {
            get { return this.group; }
        }

        public int ItemCount
        {
            get
            {
                return this.Items.Count;
            }
        }

        public ReadOnlyObservableCollection<object> Items
        {
            get
            {
                return this.group.Items;
            }
        }

        public object KeyItem
        {
            get
            {
                if (group.Items.Any())
                {
                    return group.Items[0];
                }
                else
                {
                    // An emptied group yields a placeholder object in place of an item. The
                    // placeholder has Unassigned set and carries the name captured at
                    // construction.
                    return new
                    {
                        Unassigned = true,
                        Empty = false,
                        NamedPerson = false,
                        UnnamedPerson = false,
                        PersonName = PersonName
                    };
                }
            }
        }

        public object Name
        {
            get
            {
                return this.group.Name;
            }
        }

        public event PropertyChangedEventHandler PropertyChanged
        {
            add
            {
                PropertyChangedEventHandler original;
                PropertyChangedEventHandler next;
                // Subscription works without locks. The handler list is rebuilt from a snapshot
                // and swapped in only if no other thread changed it in the meantime; otherwise the
                // loop retries with the newer value.
                do
                {
                    original = this.propertyChanged;
                    next = (PropertyChangedEventHandler)Delegate.Combine(original, value);
                }
                while (original != System.Threading.Interlocked.CompareExchange(ref this.propertyChanged, next, original));
            }

            remove
            {
                PropertyChangedEventHandler original;
                PropertyChangedEventHandler next;
                do
                {
                    original = this.propertyChanged;
                    next = (PropertyChangedEventHandler)Delegate.Remove(original, value);
                }
                while (original != System.Threading.Interlocked.CompareExchange(ref this.propertyChanged, next, original));
            }
        }

        public void ReportPropertyChanged(params string[] propertyNames)
        {
            // The delegate is copied first so that a concurrent unsubscribe cannot null it between
            // the check and the call. With no subscribers nothing is raised, and a null array is
            // not even checked.
            PropertyChangedEventHandler handler = this.propertyChanged;
            if (handler != null)
            {
                if (propertyNames == null)
                {
                    throw new ArgumentNullException("propertyNames");
                }

                foreach (string name in propertyNames)
                {
                    handler(this, new PropertyChangedEventArgs(name));
                }
            }
        }

        protected void ReportAllPropertiesChanged()
        {
            PropertyChangedEventHandler handler = this.propertyChanged;
            if (handler != null)
            {
                // Raises one notification for each property that TypeDescriptor reports for this
                // instance, such as PersonKey, PersonName and Items.
                foreach (PropertyDescriptor descriptor in TypeDescriptor.GetProperties(this))
                {
                    handler(this, new PropertyChangedEventArgs(descriptor.Name));
                }
            }
        }
    }
}
