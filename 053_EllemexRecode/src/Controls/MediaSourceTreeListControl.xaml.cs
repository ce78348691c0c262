namespace Ellemex.Recode.Controls
{
    #region Using Directives

        using System;
        using System.Collections.Generic;
        using System.Collections.ObjectModel;
        using System.Diagnostics.CodeAnalysis;
        using System.ComponentModel;
        using System.Linq;
        using System.Threading;
        using System.Windows;
        using System.Windows.Controls;
        using System.Windows.Input;
        using System.Windows.Media;

        using Ellemex.Recode.CommonContracts;
        using Ellemex.Recode.Helper;
        using Ellemex.Recode.ViewModels;

    #endregion

    /// <summary>
    /// WPF control to show the content of the passed media sources. These could
    /// be for example titles (in the case of a blu-ray) or a combination of titles
    /// and items on the disc root (in the case of a Dvd).
    /// </summary>
    public partial class MediaSourceTreeListControl : UserControl, INotifyPropertyChanged
    {
        #region Member Variables

            public static readonly DependencyProperty JobViewModelProperty = DependencyProperty.Register("JobViewModel", typeof(MediaContentJobVM), typeof(MediaSourceTreeListControl));
            public static readonly DependencyProperty IsReadOnlyProperty = DependencyProperty.Register("IsReadOnly", typeof(bool), typeof(MediaSourceTreeListControl), new UIPropertyMetadata(false));
            public static readonly DependencyProperty RootItemProperty = DependencyProperty.Register("RootItem", typeof(IItem), typeof(MediaSourceTreeListControl));
            /// <summary>
            /// Holds the UI wrappers built from RootItem in OnRootItemChanged. It is a collection
            /// with a single root entry because the tree's ItemsSource binds to it directly.
            /// </summary>
            protected static readonly DependencyProperty RootUIItemProperty = DependencyProperty.Register("RootUIItem", typeof(ObservableCollection<MediaSourceTreeListUIItem>), typeof(MediaSourceTreeListControl));
            /// <summary>
            /// The callback runs only when the value actually changes, so assigning the same item
            /// again does not reselect its row.
            /// </summary>
            public static readonly DependencyProperty SelectedMediaSourceItemProperty = DependencyProperty.Register("SelectedMediaSourceItem", typeof(IItem), typeof(MediaSourceTreeListControl), new FrameworkPropertyMetadata(SelectionChangedHandler));
            /// <summary>
            /// Defaults to false, so InitColumnWidths gives the quality column zero width unless
            /// this is set before the control loads.
            /// </summary>
            public static readonly DependencyProperty ShowQualityColumnProperty = DependencyProperty.Register("ShowQualityColumn", typeof(bool), typeof(MediaSourceTreeListControl));
            public static readonly DependencyProperty HideChildrenProperty = DependencyProperty.Register("HideChildren", typeof(bool), typeof(MediaSourceTreeListControl), new UIPropertyMetadata(false));
            /// <summary>
            /// Defaults to true. Every slider in the template binds its IsEnabled to this one
            /// value, so it affects all rows at once.
            /// </summary>
            public static readonly DependencyProperty CanChangeQualityProperty = DependencyProperty.Register("CanChangeQuality", typeof(bool), typeof(MediaSourceTreeListControl), new UIPropertyMetadata(true));

            private double _nameColumnWidth;
            private double _sizeColumnWidth;
            private double _qualityColumnWidth;
            private double _durationColumnWidth;

        #endregion

        #region Constructor

            /// <summary>
            /// Initializes the static field members of the MediaSourceTreeListControl class.
            /// </summary>
            static MediaSourceTreeListControl()
            {
                DesignerSupport.Initialize();
            }

            /// <summary>
            /// Initializes a new instance of the MediaSourceTreeListControl class.
            /// </summary>
            public MediaSourceTreeListControl()
                :base()                
            {
                // Must run first, because treeListControl and the RootUIItem binding only exist
                // after it, and OnRootItemChanged uses both.
                this.InitializeComponent();

                // RootItem has no change callback in its metadata, so its changes are observed
                // through the property descriptor instead. Every change, including to null,
                // rebuilds RootUIItem.
                DependencyPropertyDescriptor d = DependencyPropertyDescriptor.FromProperty(RootItemProperty, typeof(MediaSourceTreeListControl));
                d.AddValueChanged(this, OnRootItemChanged);

                // The descriptor would otherwise keep this control alive, so the handler is
                // detached while unloaded and attached again on the next load. A RootItem change
                // made in between is applied on that load.
                bool detached = false;
                IItem rootItemAtUnload = null;
                this.Unloaded += (s, e) =>
                {
                    d.RemoveValueChanged(this, OnRootItemChanged);
                    detached = true;
                    rootItemAtUnload = this.RootItem;
                };
                this.Loaded += (s, e) =>
                {
                    if (detached)
                    {
                        detached = false;
                        d.AddValueChanged(this, OnRootItemChanged);
                        if (!ReferenceEquals(this.RootItem, rootItemAtUnload))
                        {
                            this.OnRootItemChanged(this, EventArgs.Empty);
                        }

                        rootItemAtUnload = null;
                    }
                };
            }

            /// <summary>
            /// Called when the value of the SelectedMediaSourceItem property changes
            /// in order to properly set the selected media source item in threelist control.
            /// </summary>
            /// <param name="d">
            /// The <see cref="DependencyObject"/> on which the selection changed.
            /// </param>
            /// <param name="e">
            /// The <see cref="DependencyPropertyChangedEventArgs"/> instance containing the event arguments.
            /// </param>
            private static void SelectionChangedHandler(DependencyObject d, DependencyPropertyChangedEventArgs e)
            {
                MediaSourceTreeListControl control = d as MediaSourceTreeListControl;

                // check the parameters
                if (control == null || control.SelectedMediaSourceItem == null)
                {
                    // A null selection returns here and leaves the row that is already selected in
                    // the tree as it is.
                    return;
                }                

                // set the selected item in the TreeListControl control
                string uniqueId = control.SelectedMediaSourceItem.UniqueId;

                // Only rows exactly two levels below a top-level row are searched. That is the
                // grandchildren of the single root, for example titles under a category. The root
                // and the categories themselves are never selected from here.
                foreach(MediaSourceTreeListUIItem item in control.treeListControl.Items)
                {
                    foreach (MediaSourceTreeListUIItem item2 in item.Children)
                    {
                        foreach (MediaSourceTreeListUIItem item3 in item2.Children)
                        {
                            // Rows whose UniqueId is null never match. A null selected id also
                            // matches nothing, because a non-null string compared with null is
                            // never 0.
                            if (item3.MediaSourceItem.UniqueId != null && item3.MediaSourceItem.UniqueId.CompareTo(uniqueId) == 0)
                            {
                                item3.IsSelected = true;
                                // This only leaves the innermost loop. The outer loops keep
                                // scanning, so a row with the same id under another category is
                                // also selected.
                                break;
                            }
                        }
                    }
                }
            }

        #endregion

        #region Instance Members

            /// <summary>
            /// Starts with an empty delegate so the field is never null. Remove can only take out
            /// subscribers, never this private no-op, which is why OnPropertyChanged can invoke it
            /// without a null check.
            /// </summary>
            private PropertyChangedEventHandler propertyChanged = delegate { };

            /// <summary>
            /// Occurs when a property is changed.
            /// </summary>
            public event PropertyChangedEventHandler PropertyChanged
            {
                add
                {
                    PropertyChangedEventHandler original = propertyChanged;
                    PropertyChangedEventHandler combined = (PropertyChangedEventHandler)Delegate.Combine(original, value);

                    // Lock-free add. If another thread replaced the field between the read and the
                    // exchange, the combine is redone on the fresh value, so neither subscription
                    // is lost.
                    while (original != Interlocked.CompareExchange<PropertyChangedEventHandler>(ref propertyChanged, combined, original))
                    {
                        original = propertyChanged;
                        combined = (PropertyChangedEventHandler)Delegate.Combine(original, value);
                    }
                }
                remove
                {
                    PropertyChangedEventHandler original = propertyChanged;
                    PropertyChangedEventHandler combined = (PropertyChangedEventHandler)Delegate.Remove(original, value);

                    // Same retry loop as add. Removing a handler that was never added leaves the
                    // list unchanged, and the exchange still succeeds.
                    while (original != Interlocked.CompareExchange<PropertyChangedEventHandler>(ref propertyChanged, combined, original))
                    {
                        original = propertyChanged;
                        combined = (PropertyChangedEventHandler)Delegate.Remove(original, value);
                    }
                }
            }

            #region UI Actions

                /// <summary>
                /// Gets called when the value of the RootItem dependency property has changed 
                /// in order to update the RootUIItem accordingly.
                /// </summary>
                /// <param name="sender">
                /// The object that sent the event.
                /// </param>
                /// <param name="e">
                /// The event arguments.
                /// </param>
                private void OnRootItemChanged(object sender, EventArgs e)
                {
                    // generate UI items only if there is a valid root item
                    if (this.RootItem != null)
                    {
                        /*
                         * remote rip dvd workaround: if we are dealing with only one single
                         * movie title (only the "All Movies" item is displayed) on DVD input 
                         * and the item is not enabled, we need to set it enabled as otherwise 
                         * the progress will jump from 50% to 100% without encoding anything 
                         * (because the title won't be enabled).
                         */
                        if (Locator.Instance.MasterVM.CurrentViewModel.OverlayType == "MainViewMode.RipDvdMainMovieOverlay" &&
                            this.RootItem.Parent != null &&
                            this.RootItem.Parent.ImmediateChildren().Count() == 1 &&
                            this.RootItem.Parent.Enabled == false)
                        {
                            this.RootItem.Parent.Enabled = true;
                        }

                        // decide which display mode to use
                        MediaSourceTreeListDisplayMode displayMode = MediaSourceTreeListDisplayMode.ShowMovies | MediaSourceTreeListDisplayMode.ShowExtras;

                        // With no job view model the output is treated like a DVD, so menus are
                        // listed too.
                        if (this.JobViewModel == null || this.JobViewModel.OutputIsDVD)
                        {
                            displayMode |= MediaSourceTreeListDisplayMode.ShowMenus;
                        }

                        // ShowChildren decides whether items below the categories get rows. The
                        // root adds its categories whatever this flag says.
                        if (!this.HideChildren)
                        {
                            displayMode |= MediaSourceTreeListDisplayMode.ShowChildren;
                        }

                        // create the UI items
                        this.RootUIItem = new ObservableCollection<MediaSourceTreeListUIItem>
                        {
                            new MediaSourceTreeListUIItem(null, this.RootItem, displayMode) { IsRoot = true }
                        };
                    }
                    else
                    {
                        // Clearing RootItem empties the tree. The expansion below then finds no
                        // container and does nothing.
                        this.RootUIItem = null;
                    }

                    // expand the root item of the treelistcontrol
                    TreeListViewItem treeListViewItem = this.treeListControl.ItemContainerGenerator.ContainerFromIndex(0) as TreeListViewItem;

                    // The container may not exist yet right after ItemsSource changes. In that
                    // case ContainerFromIndex returns null and the root stays collapsed.
                    if (treeListViewItem != null)
                    {
                        treeListViewItem.IsExpanded = true;
                    }
                }

                /// <summary>
                /// Called when the selected tree list items changed.
                /// </summary>
                /// <param name="sender">The event sender (unused).</param>
                /// <param name="e">The event argument (unused).</param>
                private void OnSelectedItemChanged(
                    object sender, 
                    RoutedPropertyChangedEventArgs<object> e)
                {
                    // what did the user want to select?
                    if (this.JobViewModel != null)
                    {
                        // Only a MediaSourceTreeListUIItem is forwarded. If nothing is selected,
                        // the job keeps its previous SelectedItem.
                        MediaSourceTreeListUIItem selectedItem = this.treeListControl.SelectedItem as MediaSourceTreeListUIItem;

                        if (selectedItem != null)
                        {
                            // set the item that should become the selected media source and update the thumbnails accordingly
                            this.JobViewModel.SelectedItem = selectedItem.MediaSourceItem;
                        }
                    }
                }

                /// <summary>
                /// Clicks inside a row land on the CheckBox or Slider, which handle the mouse
                /// themselves, so the row would not get selected. This selects the enclosing row
                /// explicitly. On the CheckBox it is hooked to the preview event so it runs before
                /// the box consumes the click.
                /// </summary>
                private void OnTreeItemActivated(object sender, RoutedEventArgs e)
                {
                    DependencyObject dep = (DependencyObject)e.OriginalSource;            
                   
                    // Walks up the visual tree to the nearest TreeListViewItem. Because it stops
                    // at the first one, a click in a nested row selects that row and not its
                    // ancestors.
                    while ((dep != null) && !(dep is TreeListViewItem))
                    {
                        dep = VisualTreeHelper.GetParent(dep);
                    }

                    // Did the user click on actual item or the empty space:
                    if (dep == null)
                    {
                        return;
                    }      

                    // set the item selected:
                    ((TreeListViewItem)dep).IsSelected = true;
                }

                /// <summary>
                /// Called when the user presses a mouse button on a row element of the Tree List.
                /// No action is performed.
                /// </summary>
                /// <param name="sender">What has send the event (Unused).</param>
                /// <param name="e">The argument of the event (Unused).</param>
                private void OnMouseDown(object sender, MouseButtonEventArgs e)
                {   
                }                

                /// <summary>
                /// Depending on if the playback gets paused, the play button will be handled
                /// as unpause an therefore the preview player gets paused.
                /// This will reset the pausing status from the playback component.
                /// </summary>
                /// <param name="sender">What has send the event (Unused).</param>
                /// <param name="e">The argument of the event (Unused).</param>
                private void OnPauseChanged(object sender, EventArgs e)
                {
                    IPlaybackViewModel vm = Locator.Instance.MasterVM.CurrentPlaybackViewModel;

                    // The handler detaches itself before calling Play, so it acts once per
                    // subscription. If there is no view model or controller, it stays attached and
                    // runs again on the next pause change.
                    if (vm != null && vm.Controller != null)
                    {
                        // Remove this delegate so it's getting detached correctly from the handler list
                        PlaybackController.IsPausedChanged -= this.OnPauseChanged;

                        vm.Controller.Play();
                    }
                }

                /// <summary>
                /// Called when the MediaSourceTreeListControl:s root object has loaded.
                /// This method will call InitColumnWidths().
                /// </summary>
                /// <param name="sender">
                /// The object that sent the event.
                /// </param>
                /// <param name="e">
                /// The event arguments.
                /// </param>
                private void root_Loaded(object sender, RoutedEventArgs e)
                {
                    // Widths are computed once, on load, from the ActualWidth at that moment.
                    // Later resizing or a later ShowQualityColumn change does not recompute them.
                    this.InitColumnWidths();
                }

            #endregion
            #region Public Methods

                /// <summary>
                /// Notifies the tree list UI item that its enabled state has changed.
                /// </summary>
                public void NotifyEnabledStateChanged()
                {
                    // There is only one root wrapper. Re-reporting "Enabled" from it makes every
                    // row in the tree re-read its tri-state value, which is needed after IItem
                    // states are changed outside the wrappers.
                    if (this.RootUIItem != null && this.RootUIItem.FirstOrDefault() != null)
                    {
                        this.RootUIItem.FirstOrDefault().ReportPropertyChanged("Enabled");
                    }
                }

            #endregion

        #endregion     

        #region Properties

            /// <summary>
            /// Gets or sets the job view model whose selected item follows the selection in this control.
            /// </summary>
            public MediaContentJobVM JobViewModel
            {
                get
                {
                    return (MediaContentJobVM)this.GetValue(JobViewModelProperty);
                }

                set
                {
                    this.SetValue(JobViewModelProperty, value);
                }
            }

            /// <summary>
            /// Gets or sets a value indicating whether this control is read-only.
            /// The default value is false.
            /// </summary>
            public bool IsReadOnly
            {
                get
                {
                    return (bool)this.GetValue(IsReadOnlyProperty);
                }

                set
                {
                    this.SetValue(IsReadOnlyProperty, value);
                }
            }

            /// <summary>
            /// Gets or sets the root item displayed by the control.
            /// </summary>
            /// <value>The root item.</value>
            public IItem RootItem
            {
                get
                {
                    return (IItem)this.GetValue(RootItemProperty);
                }

                set
                {
                    this.SetValue(RootItemProperty, value);
                }
            }

            /// <summary>
            /// Gets or sets the root UI item.
            /// In contrast to the RootItem property this property is protected and holds UI items rather than
            /// drive/movie items. The UI items wrap a drive/movie item 
            /// internally so the information is never copied but always up-to-date in relation to the user configuration.
            /// </summary>
            /// <value>The root UI item.</value>
            protected ObservableCollection<MediaSourceTreeListUIItem> RootUIItem
            {
                get
                {
                    return (ObservableCollection<MediaSourceTreeListUIItem>)this.GetValue(RootUIItemProperty);
                }

                set
                {
                    this.SetValue(RootUIItemProperty, value);
                }
            }

            /// <summary>
            /// Gets or sets the selected media source.
            /// </summary>
            /// <value>
            /// The selected media source.
            /// </value>
            public IItem SelectedMediaSourceItem
            {
                get 
                { 
                    return (IItem)this.GetValue(SelectedMediaSourceItemProperty);
                }

                set 
                { 
                    this.SetValue(SelectedMediaSourceItemProperty, value);
                }
            }

            /// <summary>
            /// Gets or sets a value indicating whether the quality column should be shown.
            /// If this property is set to false the name column will have more free space.
            /// </summary>
            /// <value>
            /// <c>true</c> if the quality column should be shown; otherwise, <c>false</c>.
            /// </value>
            public bool ShowQualityColumn 
            {
                get
                {
                    return (bool)this.GetValue(ShowQualityColumnProperty);
                }

                set
                {
                    this.SetValue(ShowQualityColumnProperty, value);
                }
            }

            /// <summary>
            /// Gets or sets a value indicating whether the children should be hidden (only valid for movie titles).
            /// </summary>
            /// <value>
            /// <c>true</c> if it hides children; otherwise, <c>false</c>.
            /// </value>
            public bool HideChildren
            {
                get
                {
                    return (bool)this.GetValue(HideChildrenProperty);
                }

                set
                {
                    this.SetValue(HideChildrenProperty, value);
                }
            }

            /// <summary>
            /// Gets or sets a value indicating whether the user can select a different quality for a movie or not.
            /// <see langword="true"/> by default, meaning that the user is able to change the quality.
            /// </summary>
            /// <value>
            ///   <c>true</c> if the user is able to change the quality. Otherwise, <c>false</c>.
            /// </value>
            public bool CanChangeQuality
            {
                get
                {
                    return (bool)this.GetValue(CanChangeQualityProperty);
                }

                set
                {
                    this.SetValue(CanChangeQualityProperty, value);
                }
            }

        #endregion

        #region Column widths

            /// <summary>
            /// The name column is computed last because it takes whatever width the other three
            /// leave.
            /// </summary>
            private void InitColumnWidths()
            {
                this.DurationColumnWidth = 80;
                this.QualityColumnWidth = this.ShowQualityColumn ? 180 : 0;
                this.SizeColumnWidth = 80;
                // For example, at ActualWidth 600 with the quality column shown, the name column
                // gets 600 - 80 - 80 - 180 - 5 = 255, and 435 without it. At 300 the result would
                // be -45, so the 100 minimum applies and the row becomes wider than the control.
                this.NameColumnWidth = Math.Max(100, this.ActualWidth - this.SizeColumnWidth - this.DurationColumnWidth - this.QualityColumnWidth - 5); //5 is for the small margins.
            }

            /// <summary>
            /// Gets the width of the name column.
            /// </summary>
            /// <value>The width of the name column.</value>
            public double NameColumnWidth
            {
                get
                {
                    return this._nameColumnWidth;
                }

                private set
                {
                    this._nameColumnWidth = value;
                    // These are plain CLR properties. The template's ElementName width bindings
                    // only pick up new values through this notification.
                    this.OnPropertyChanged("NameColumnWidth");
                }
            }

            /// <summary>
            /// Gets the width of the size column.
            /// </summary>
            /// <value>The width of the size column.</value>
            public double SizeColumnWidth
            {
                get
                {
                    return this._sizeColumnWidth;
                }

                private set
                {
                    this._sizeColumnWidth = value;
                    this.OnPropertyChanged("SizeColumnWidth");
                }
            }

            /// <summary>
            /// Gets the width of the quality column.
            /// </summary>
            /// <value>The width of the quality column.</value>
            public double QualityColumnWidth
            {
                get
                {
                    return this._qualityColumnWidth;
                }

                private set
                {
                    this._qualityColumnWidth = value;
                    this.OnPropertyChanged("QualityColumnWidth");
                }
            }

            /// <summary>
            /// Gets the width of the duration column.
            /// </summary>
            /// <value>The width of the duration column.</value>
            public double DurationColumnWidth
            {
                get
                {
                    return this._durationColumnWidth;
                }

                private set
                {
                    this._durationColumnWidth = value;
                    this.OnPropertyChanged("DurationColumnWidth");
                }
            }

        #endregion

        #region Raising PropertyChanged

            /// <summary>
            /// Raises the property changed event.
            /// </summary>
            /// <param name="info">Indicates which property has changed.</param>
            public void OnPropertyChanged(string info)
            {
                // Never null, because the field starts with a no-op delegate and remove cannot
                // take that out.
                PropertyChangedEventHandler ph = this.propertyChanged;
                ph(this, new PropertyChangedEventArgs(info));
            }

        #endregion
    }
}
