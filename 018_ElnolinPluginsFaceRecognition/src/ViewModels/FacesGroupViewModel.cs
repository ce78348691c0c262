/*
 * Holds one face group for binding: its key, name, person keys, face count, sorting mode and last
 * selection. Setting GroupName to a new non-blank value keeps the previous name and raises the
 * static GroupChanged with Rename. A listener that refuses the rename can call SetOldName to put
 * the previous name back. SaveCurrentSortingMode writes GroupingMode to the group's row in the
 * local library and saves only when the stored value differs.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Ellemex.Framework.MediaLibrary;
using Ellemex.MediaLibrary;

namespace Elnolin.Plugins.FaceRecognition.ViewModels
{
    /// <summary>
    /// A face group: its name (a rename by the user is reported through GroupChanged), its
    /// persons and their confirmed face count, the selection last made in it and its sorting.
    /// </summary>
    public class FacesGroupViewModel : INotifyPropertyChanged
    {
        private string groupName;
        /// <summary>
        /// Holds the name from before the latest rename. It is null until the first rename, so
        /// SetOldName called before then sets the name to null.
        /// </summary>
        private string oldGroupName;
        private bool isEditingName;
        private int facesCount;
        private IList<IUIMediaItem> selectedItems = new List<IUIMediaItem>();

        public FacesGroupViewModel(long groupKey, string groupName, int groupingMode)
        {
            this.GroupKey = groupKey;
            this.groupName = groupName;
            this.GroupingMode = groupingMode;
            // Starts empty rather than null, until UpdatePersonCount supplies the keys.
            this.PersonKeys = new long[0];
        }

        /// <summary>
        /// Static, so one handler hears renames of every group; a subscriber stays referenced by
        /// the type until it unsubscribes.
        /// </summary>
        public static event EventHandler<FacesGroupEventArgs> GroupChanged;

        public event PropertyChangedEventHandler PropertyChanged;

        public long GroupKey { get; private set; }

        public string GroupName
        {
            get { return this.groupName; }
            set
            {
                // Blank names and the unchanged name are ignored and raise no event.
                // PropertyChanged is raised before GroupChanged, so bindings already show the new
                // name when listeners run.
                if (!string.IsNullOrWhiteSpace(value) && value != this.groupName)
                {
                    this.oldGroupName = this.groupName;
                    this.groupName = value;
                    this.ReportPropertyChanged("GroupName");
                    var handler = GroupChanged;
                    if (handler != null)
                    {
                        handler(this, new FacesGroupEventArgs(this, FacesGroupAction.Rename));
                    }
                }
            }
        }

        public bool IsEditingName
        {
            get { return this.isEditingName; }
            set
            {
                this.isEditingName = value;
                this.ReportPropertyChanged("IsEditingName");
            }
        }

        /// <summary>
        /// The sorting of the group's view (stored with the group).
        /// </summary>
        public int GroupingMode { get; set; }

        public IEnumerable<long> PersonKeys { get; private set; }

        public int FacesCount
        {
            get { return this.facesCount; }
            set
            {
                this.facesCount = value;
                this.ReportPropertyChanged("FacesCount");
            }
        }

        public IList<IUIMediaItem> SelectedItems
        {
            get { return this.selectedItems; }
        }

        public void UpdatePersonCount(long[] personKeys)
        {
            // The array is stored as given, with no copy; FacesCount is set separately.
            this.PersonKeys = personKeys;
            this.ReportPropertyChanged("PersonKeys");
        }

        public void SetSelectedItems(IList<IUIMediaItem> items)
        {
            // Null becomes an empty list; no change notification is raised.
            this.selectedItems = items ?? new List<IUIMediaItem>();
        }

        /// <summary>
        /// Takes back a rename that was refused.
        /// </summary>
        public void SetOldName()
        {
            // Sets the field directly, so no GroupChanged follows and the undo is not taken as
            // another rename.
            this.groupName = this.oldGroupName;
            this.ReportPropertyChanged("GroupName");
        }

        /// <summary>
        /// Stores the group's sorting with the group.
        /// </summary>
        public void SaveCurrentSortingMode()
        {
            MediaLibraries.LocalLibrary.Invoke(mediaLibrary =>
                {
                    // A missing group row or an unchanged mode saves nothing.
                    var group = mediaLibrary.Entities.FaceGroup.FirstOrDefault(item => item.PKGroup == this.GroupKey);
                    if (group != null && group.FaceGroupSortingMode != this.GroupingMode)
                    {
                        group.FaceGroupSortingMode = this.GroupingMode;
                        mediaLibrary.Save();
                    }
                });
        }

        private void ReportPropertyChanged(string propertyName)
        {
            var handler = this.PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
