namespace Ellemex.Recode.Controls
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Collections.ObjectModel;
    using Ellemex.Recode.Helper;
    using Ellemex.Recode.CommonContracts;

    /// <summary>
    /// MediaSourceTreeListUIItem MVVM UI item.
    /// </summary>
    public class MediaSourceTreeListUIItem : NotifyPropertyBase
    {
        private bool _isSelected;

        /// <summary>
        /// Initializes a new instance of the MediaSourceTreeListUIItem class.
        /// </summary>
        /// <param name="parent">The parent item.</param>
        /// <param name="item">The underlying IItem which contains file/movie information.</param>
        /// <param name="displayMode">Flags indicating how the structure should be displayed.</param>
        public MediaSourceTreeListUIItem(MediaSourceTreeListUIItem parent, IItem item, MediaSourceTreeListDisplayMode displayMode)
        {            
            // Parent must be set before the check below, since a null parent is what marks the
            // root.
            this.Parent = parent;
            this.MediaSourceItem = item;
            this.Children = new ObservableCollection<MediaSourceTreeListUIItem>();
            this.NonVisibleChildren = new List<IItem>();

            // show all children if we are the root otherwise as requested
            if (this.Parent == null || (displayMode & MediaSourceTreeListDisplayMode.ShowChildren) != 0)
            {
                this.AddChildren(this, item, displayMode);                
            }
        }

        /// <summary>
        /// Adds the children recursively.
        /// </summary>
        /// <param name="parent">The parent item.</param>
        /// <param name="item">The underlying IItem which contains file/movie information.</param>
        /// <param name="displayMode">Flags indicating how the structure should be displayed.</param>
        private void AddChildren(MediaSourceTreeListUIItem parent, IItem item, MediaSourceTreeListDisplayMode displayMode)
        {
            foreach (IItem child in item.ImmediateChildren())
            {
                // Categories pass according to their type flag. Other items need ShowChildren and
                // must not be audio, video or subtitle streams.
                if ((child is IDvdCategory && CanAddDvdCategory(displayMode, child as IDvdCategory)) ||
                    (!(child is IDvdCategory) && (displayMode & MediaSourceTreeListDisplayMode.ShowChildren) != 0 && !(child is IAudioStream) && !(child is IVideoStream) && !(child is ISubtitleStream)))
                {
                    this.Children.Add(new MediaSourceTreeListUIItem(parent, child, displayMode));
                }
                else if (child is IAudioStream || child is ISubtitleStream)
                {
                    this.NonVisibleChildren.Add(child);
                }
            }
        }

        /// <summary>
        /// Determines whether the specified category can be added depending on the display mode.
        /// </summary>
        /// <param name="displayMode">The smode to be evaluated.</param>
        /// <param name="category">The category that has to be checked.</param>
        /// <returns><c>true</c> if the specified category should be added, otherwise <c>false</c></returns>
        private static bool CanAddDvdCategory(MediaSourceTreeListDisplayMode displayMode, IDvdCategory category)
        {
            // Category types other than these three are never shown.
            return
                (category.Type == DvdCategoryType.Menus && (displayMode & MediaSourceTreeListDisplayMode.ShowMenus) != 0) ||
                (category.Type == DvdCategoryType.MainMovies && (displayMode & MediaSourceTreeListDisplayMode.ShowMovies) != 0) ||
                (category.Type == DvdCategoryType.Extras && (displayMode & MediaSourceTreeListDisplayMode.ShowExtras) != 0);
        }

        /// <summary>
        /// Reports a property changed event.
        /// </summary>
        /// <param name="propName">Name of the property that has changed.</param>
        public void ReportPropertyChanged(string propName)
        {
            // Notifies this item and then recurses through all visible descendants. Ancestors are
            // not notified.
            this.OnPropertyChanged(propName);

            if (this.Children != null)
            {
                foreach (MediaSourceTreeListUIItem child in this.Children)
                {
                    child.ReportPropertyChanged(propName);
                }
            }
        }

        #region Properties

            /// <summary>
            /// Gets or sets a value indicating whether this instance is root.
            /// </summary>
            /// <value><c>true</c> if this instance is root; otherwise, <c>false</c>.</value>
            public bool IsRoot { get; set; }              

            /// <summary>
            /// Gets or sets a value indicating whether this instance is enabled.
            /// </summary>
            /// <value><c>true</c> if enabled; otherwise, <c>false</c>.</value>
            public bool? Enabled
            {
                get
                {
                    // Tri-state result. If the item's own state is null, any audio or subtitle
                    // child makes the result null. Otherwise a single child that differs does. For
                    // example, true with streams [true, false] gives null.
                    bool? wasEnabled = this.MediaSourceItem.Enabled;

                    // is there any child (non-AV) which was marked with a different state or which is undefined?
                    foreach (IItem child in this.NonVisibleChildren)
                    {
                        if (child.Enabled != wasEnabled.GetValueOrDefault() ||
                            !wasEnabled.HasValue)
                        {
                            return null;
                        }
                    }

                    // (no undefined non-AV children): is there any visible child which was marked with a different state?
                    if (this.Children.Count > 0)
                    {
                        bool anyEnabled = false, anyDisabled = false;
                        
                        foreach (MediaSourceTreeListUIItem child in this.Children)
                        {
                            // A partially ticked child counts as enabled. So [null, null] gives
                            // true, [null, false] gives null, and all false gives false.
                            if (child.Enabled.GetValueOrDefault() ||
                                child.Enabled == null)
                            {
                                anyEnabled = true;
                            }
                            else
                            {
                                anyDisabled = true;
                            }

                            if (anyDisabled && anyEnabled)
                            {
                                return null;
                            }
                        }                        

                        return anyEnabled;
                    }

                    // (no visible children): continue with current state.
                    return wasEnabled;
                }

                set
                {
                    // setttings go through the wrapped IItem
                    this.MediaSourceItem.Enabled = value.Value;

                    // update the parent as well so parents get notified too
                    for (MediaSourceTreeListUIItem parent = this.Parent; parent != null; parent = parent.Parent)
                    {
                        parent.OnPropertyChanged("Enabled");
                    }

                    // update this and all children
                    this.ReportPropertyChanged("Enabled");
                }    
            }  

            /// <summary>
            /// Gets or sets a value indicating whether this instance is selected.
            /// </summary>
            /// <value>
            /// 	<c>true</c> if this instance is selected; otherwise, <c>false</c>.
            /// </value>
            public bool IsSelected
            {
                get
                {
                    return this._isSelected;
                }

                set
                {
                    this._isSelected = value;
                    // Also reports "IsSelected" on every descendant, so they re-read their own
                    // unchanged flags.
                    this.ReportPropertyChanged("IsSelected");
                }
            }

            /// <summary>
            /// Gets a value indicating whether this instance can be disabled.
            /// No title within a DVD single title set should be disabled at once.
            /// </summary>
            /// <value>
            /// 	<c>true</c> if this instance can be disabled; otherwise, <c>false</c>.
            /// </value>
            public bool CanBeDisabled
            {
                get
                {
                    IItem thisItem = this.MediaSourceItem;

                    // The only title in a movie-title category cannot be unticked, because the
                    // CheckBox binds its IsEnabled to this.
                    if (thisItem.Parent is IDvdCategory &&
                        (thisItem.Parent as IDvdCategory).Type == DvdCategoryType.MainMovies &&
                        thisItem.Parent.ImmediateChildren().Count() == 1)
                    {
                        // this item cannot be disabled because it's the only one in a SVT DVD
                        return false;
                    }

                    // otherwise the wrapped item decides
                    return thisItem.CanBeDisabled;
                }
            }

            /// <summary>
            /// Gets the parent item.
            /// </summary>
            /// <value>The parent item.</value>
            public MediaSourceTreeListUIItem Parent { get; private set; }

            /// <summary>
            /// Gets the child items.
            /// </summary>
            /// <value>The children.</value>
            public ObservableCollection<MediaSourceTreeListUIItem> Children { get; private set; }

            /// <summary>
            /// Gets the wrapped IItem representing the item which is connected to this wrapper.
            /// </summary>
            /// <value>The media source item.</value>
            public IItem MediaSourceItem { get; private set; }

            /// <summary>
            /// Gets or sets the absolute non-visible child items (e.g. audio streams, subtitle streams).
            /// </summary>
            /// <value>The non-visible child items.</value>
            private ICollection<IItem> NonVisibleChildren { get; set; }

        #endregion
    }
}
