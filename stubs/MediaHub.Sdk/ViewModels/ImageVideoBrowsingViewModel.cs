// Stand-in for the suite's host SDK (MediaHub.Sdk), which the first commit lacks.
// ImageVideoBrowsingViewModel: browses the library's pictures and videos by time: CollectionView
// groups them by the day they were added to the library. A new view is announced through OnCollectionViewChanged,
// a change of its items through OnCollectionViewCollectionChanged.

using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using Elnolin.Sdk.GroupingList;
using Ellemex.Framework.SmmContracts.MediaLibrary;
using Ellemex.MediaLibrary;

namespace Elnolin.Sdk.ViewModels
{
    public abstract class ImageVideoBrowsingViewModel : MainBrowsingViewModelBase
    {
        private int itemsCount;

        protected override IEnumerable<MediaKind> MediaKinds
        {
            get
            {
                yield return MediaKind.Picture;
                yield return MediaKind.Video;
            }
        }

        public GroupingCollectionView CollectionView { get; private set; }

        public int ItemsCount
        {
            get { return itemsCount; }
            protected set
            {
                itemsCount = value;
                ReportPropertyChanged("ItemsCount");
            }
        }

        protected override ICollectionView CreateCollectionView(IList<IUIMediaItem> items)
        {
            var view = new GroupingCollectionView((IList)items);
            view.GroupDescriptions.Add(new ItemImportTimeGroupDescription("d"));
            ((INotifyCollectionChanged)view).CollectionChanged += (sender, e) => OnCollectionViewCollectionChanged();
            CollectionView = view;
            OnCollectionViewChanged(view);
            ReportPropertyChanged("CollectionView");
            return view;
        }

        protected virtual void OnCollectionViewChanged(GroupingCollectionView newValue)
        {
        }

        protected virtual void OnCollectionViewCollectionChanged()
        {
        }
    }
}
