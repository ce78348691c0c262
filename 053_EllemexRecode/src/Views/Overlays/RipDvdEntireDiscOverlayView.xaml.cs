/*
 * Overlay for ripping a whole DVD that plays through the shared disc playback view model and
 * publishes the stream container of the selected DVD category. While the view is loaded, it
 * watches the tree list's SelectedMediaSourceItem through a DependencyPropertyDescriptor. Each
 * change maps the selected category (menus, main movies or extras) to the matching part of the
 * current job's MediaInfoDvd and stores that part's stream container in
 * SelectedItemStreamContainer. Stream selection changes tell the tree list to refresh which items
 * are enabled. Each subscription made in Loaded is removed in the matching Unloaded.
 */
using System;
using System.Windows;
using Ellemex.Recode.Helper;
using Ellemex.Recode.MediaInfo;
using System.ComponentModel;
using Ellemex.Recode.CommonContracts;
using Ellemex.Recode.ViewModels;
using System.Diagnostics.CodeAnalysis;
using Ellemex.Recode.Controls;

namespace Ellemex.Recode.Views.Overlays
{
    [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling")]
    public partial class RipDvdEntireDiscOverlayView : OverlayViewBase
    {
        /// <summary>
        /// Gets or sets the selected item's stream container.
        /// </summary>
        public static readonly DependencyProperty SelectedItemStreamContainerProperty =
            DependencyProperty.Register("SelectedItemStreamContainer", typeof(IStreamContainer), typeof(RipDvdEntireDiscOverlayView));

        /// <summary>
        /// Initializes a new instance of the RipDvdEntireDiscOverlayView class.
        /// </summary>
        static RipDvdEntireDiscOverlayView()
        {
            // A static constructor runs once per type, before the first instance is built.
            DesignerSupport.Initialize();
        }

        /// <summary>
        /// Initializes a new instance of the RipDvdEntireDiscOverlayView class.
        /// </summary>
        public RipDvdEntireDiscOverlayView()
        {
            InitializeComponent();
        }

		/// <summary>
		/// See <see cref="OverlayViewBase.PlaybackVM"/>.
		/// </summary>
		protected override MasterPlaybackVM PlaybackVM
		{
			// Evaluated on every read, so the base class always uses the disc playback view model
			// rather than the video one.
			get { return Locator.Instance.DiscPlaybackVM; }
		}

        /// <summary>
        /// See <see cref="SelectedItemStreamContainerProperty"/>.
        /// </summary>
        public IStreamContainer SelectedItemStreamContainer
        {
            // "as" returns null while the property is unset or holds no stream container.
            get { return GetValue(SelectedItemStreamContainerProperty) as IStreamContainer; }
            set { SetValue(SelectedItemStreamContainerProperty, value); }
        }

        private void OnStreamSelectionChanged(object sender, RoutedEventArgs e)
        {
            // Lets the tree list re-evaluate which items are enabled after the stream selection
            // changes.
            treeListControl.NotifyEnabledStateChanged();
        }

        private void root_Loaded(object sender, RoutedEventArgs e)
        {
            if (treeListControl != null)
            {
				// The descriptor is looked up for MediaSourceTreeListControl as owner, so
				// value-changed notifications come from the tree list instance passed below.
				var property = DependencyPropertyDescriptor.FromProperty(MediaSourceTreeListControl.SelectedMediaSourceItemProperty, typeof(MediaSourceTreeListControl));
                // The handler is added on every Loaded and removed on Unloaded, so the descriptor
                // does not keep a closed view alive.
                property.AddValueChanged(treeListControl, OnSelectedItemChanged);
            }
        }

        private void root_Unloaded(object sender, RoutedEventArgs e)
        {
            if (treeListControl != null)
            {
				var property = DependencyPropertyDescriptor.FromProperty(MediaSourceTreeListControl.SelectedMediaSourceItemProperty, typeof(MediaSourceTreeListControl));
                // Removal must use the same instance and the same handler that Loaded added, or
                // the subscription stays in place.
                property.RemoveValueChanged(treeListControl, OnSelectedItemChanged);
            }
        }

        /// <summary>
        /// Sets <see cref="SelectedItemStreamContainer"/>.
        /// </summary>
        private void OnSelectedItemChanged(Object sender, EventArgs e)
        {
            var jobListVM = DataContext as RipDvdJobListVM;
            // If the DataContext is not a RipDvdJobListVM, or the job is not a RipDvdJobVM, the
            // property keeps its previous value.
            if (treeListControl != null && jobListVM != null)
            {
                var jobVM = jobListVM.JobViewModel as RipDvdJobVM;
                if (jobVM != null)
                {
                    var category = treeListControl.SelectedMediaSourceItem as IDvdCategory;
                    // Starts as null, so a missing category, non-DVD media info, an unlisted
                    // category type or a missing DVD part all clear the property below.
                    IStreamContainer child = null;
                    var mediaInfo = jobVM.MediaInfo as MediaInfoDvd;
                    if (category != null && mediaInfo != null)
                    {
                        // Example: selecting the extras node gives DvdCategoryType.Extras, which
                        // picks mediaInfo.Extras.StreamContainer. Types with no case here leave
                        // child null.
                        switch (category.Type)
                        {
                            case DvdCategoryType.Menus:
                                child = mediaInfo.Menus != null ? mediaInfo.Menus.StreamContainer : null;
                                break;

                            case DvdCategoryType.MainMovies:
                                child = mediaInfo.MainMovie != null ? mediaInfo.MainMovie.StreamContainer : null;
                                break;

                            case DvdCategoryType.Extras:
                                child = mediaInfo.Extras != null ? mediaInfo.Extras.StreamContainer : null;
                                break;
               
                        }
                    }
                    // Writing through the dependency property notifies anything bound to
                    // SelectedItemStreamContainer.
                    SelectedItemStreamContainer = child;
                }
            }
        }
    }
}
