/*
 * View for a photo/video album that sizes its thumbnails from a per-album setting. On load it
 * subscribes to ItemContext changes on its data context. Whenever that context is a
 * PlaylistViewModel with a non-null ItemContext, ThumbnailSize is bound two-way to the matching
 * entry in MiniHubViewSettingsHelper. The subscription is made and removed on the same stored
 * object. Unloading also detaches the Loaded and Unloaded handlers, so the same instance does not
 * subscribe again if it is loaded later.
 */
#region Using Namespaces

using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using Ellemex.MediaLibrary;
using EvdaZa.Extensions;
using MiniHub.ViewModels;
using Elnolin.Sdk.Attributes;
using EvdaZa;
using System.ComponentModel;
using System.ComponentModel.Composition;
using Elnolin.Sdk;
using Elnolin.Sdk.ViewModels;
using System.Diagnostics.CodeAnalysis;
using MiniHub.Helper;
using System.Globalization;
using Ellemex.Framework.Wpf;

#endregion

namespace MiniHub.Views
{
    /// <summary>
    /// Interaction logic for PhotoVideoAlbumView.xaml
    /// </summary>
    [PartCreationPolicy(CreationPolicy.NonShared)]
    [ExportView("MainViewMode.PhotoVideoAlbum")]
    public partial class PhotoVideoAlbumView : CommonBrowsingView
    {
        /// <summary>
        /// Created lazily by ItemContextPropertyDescriptor and reused for both subscribing and
        /// unsubscribing.
        /// </summary>
        private DependencyPropertyDescriptor itemContextPropertyDescriptor;
        /// <summary>
        /// Holds the exact object passed to AddValueChanged. RemoveValueChanged must receive that
        /// same object to detach the handler.
        /// </summary>
        private object subscribedDataContext;

        public PhotoVideoAlbumView()
        {
            this.InitializeComponent();
            this.Loaded += self_Loaded;
            this.Unloaded += self_Unloaded;
        }

        private void self_Loaded(object sender, RoutedEventArgs e)
        {
            this.subscribedDataContext = this.DataContext;
            this.ItemContextPropertyDescriptor.AddValueChanged(this.subscribedDataContext, this.ItemContextChanged);
            // AddValueChanged reports only later changes, so the current ItemContext is applied
            // immediately by calling the handler here.
            this.ItemContextChanged();
        }

        private void self_Unloaded(object sender, RoutedEventArgs e)
        {
            // RemoveValueChanged uses the DataContext that was subscribed in self_Loaded, even if
            // the DataContext changed after loading.
            this.ItemContextPropertyDescriptor.RemoveValueChanged(this.subscribedDataContext, this.ItemContextChanged);
            this.subscribedDataContext = null;
            // After this, a re-loaded instance neither subscribes nor unsubscribes again.
            this.Loaded -= self_Loaded;
            this.Unloaded -= self_Unloaded;
        }

        protected override ListBox ContentView
        {
            get { return this.contentView; }
        }

        private DependencyPropertyDescriptor ItemContextPropertyDescriptor
        {
            get
            {
                return this.itemContextPropertyDescriptor ?? (this.itemContextPropertyDescriptor =
                    DependencyPropertyDescriptor.FromProperty(MainViewModelBase.ItemContextProperty, typeof(MainViewModelBase)));
            }
        }
        public double ThumbnailSize
        {
            get { return (double)GetValue(ThumbnailSizeProperty); }
            set { SetValue(ThumbnailSizeProperty, value); }
        }

        /// <summary>
        /// The 50.0 default applies until ItemContextChanged sets a binding.
        /// </summary>
        public static readonly DependencyProperty ThumbnailSizeProperty =
            DependencyProperty.Register("ThumbnailSize", typeof(Double), typeof(PhotoVideoAlbumView), new UIPropertyMetadata(50.0));

        private void ItemContextChanged(object sender, EventArgs e)
        {
            this.ItemContextChanged();
        }

        /// <summary>
        /// With an ItemContext whose string form is "Holidays", ThumbnailSize is bound to
        /// Settings[PhotoVideoAlbum.Holidays].ThumbnailSize. Because the binding is two-way, size
        /// changes are written back to that setting. Each call replaces the previous binding. A
        /// non-playlist DataContext or a null context leaves the earlier binding in place.
        /// </summary>
        private void ItemContextChanged()
        {
            var viewModel = this.DataContext as PlaylistViewModel;
            if (viewModel != null)
            {
                var itemContext = viewModel.ItemContext;
                if (itemContext != null)
                {
                    SetBinding(ThumbnailSizeProperty, new Binding(String.Format(CultureInfo.CurrentCulture, "Settings[PhotoVideoAlbum.{0}].ThumbnailSize", itemContext.ToString()))
                         {
                             Source = MiniHubViewSettingsHelper.Instance,
                             Mode = BindingMode.TwoWay
                         }
                        );
                }
            }
        }
    }
}
