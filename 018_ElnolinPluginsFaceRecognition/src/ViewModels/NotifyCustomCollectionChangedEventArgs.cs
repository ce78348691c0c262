using System;
using System.Collections;

namespace Elnolin.Plugins.FaceRecognition.ViewModels
{
    /// <summary>
    /// A change of a FaceItemCollection: the items added and the items removed.
    /// </summary>
    public class NotifyCustomCollectionChangedEventArgs : EventArgs
    {
        public NotifyCustomCollectionChangedEventArgs(NotifyCustomCollectionChangedAction action, IList newItems, IList oldItems)
        {
            this.Action = action;
            this.NewItems = newItems;
            this.OldItems = oldItems;
        }

        public NotifyCustomCollectionChangedAction Action { get; private set; }

        public IList NewItems { get; private set; }

        public IList OldItems { get; private set; }
    }
}
