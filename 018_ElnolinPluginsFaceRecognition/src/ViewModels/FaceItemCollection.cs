using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Elnolin.Plugins.FaceRecognition.ViewModels
{
    /// <summary>
    /// The faces of the detail view. Add adds and tells the view; InternalItems changes the items
    /// without telling it, and ReportCollectionChanged then tells the listening view what changed.
    /// </summary>
    public class FaceItemCollection : IEnumerable<FaceItemViewModel>
    {
        public FaceItemCollection(IEnumerable<FaceItemViewModel> items)
        {
            this.InternalItems = new ObservableCollection<FaceItemViewModel>(items);
        }

        public event EventHandler<NotifyCustomCollectionChangedEventArgs> CustomCollectionChanged;

        public ObservableCollection<FaceItemViewModel> InternalItems { get; private set; }

        public void Add(FaceItemViewModel item)
        {
            this.InternalItems.Add(item);
            this.ReportCollectionChanged(new NotifyCustomCollectionChangedEventArgs(NotifyCustomCollectionChangedAction.Add, new[] { item }, new FaceItemViewModel[0]));
        }

        public void ReportCollectionChanged(NotifyCustomCollectionChangedEventArgs e)
        {
            var handler = this.CustomCollectionChanged;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        public IEnumerator<FaceItemViewModel> GetEnumerator()
        {
            return this.InternalItems.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return this.GetEnumerator();
        }
    }
}
