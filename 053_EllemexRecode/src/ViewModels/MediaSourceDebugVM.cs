/*
 * Wraps one media source, exposing it both directly and as a one-item sequence, and tracks a
 * selected item with a command that re-announces that item. Setting MediaSource raises
 * notifications for both properties. Setting SelectedItem refreshes the command's can-execute
 * state, because the command is enabled only while an item is selected.
 */
using System.Collections.Generic;
using System.Windows.Input;

using Ellemex.Recode.CommonContracts;
using Ellemex.Recode.Helper;

namespace Ellemex.Recode.ViewModels
{
    internal class MediaSourceDebugVM : NotifyPropertyBase
    {
        public MediaSourceDebugVM(IMediaSource mediaSource)
        {
            MediaSource = mediaSource;
        }
        public IEnumerable<IMediaSource> MediaSourceEnumerable
        {
            get
            {
                // A new single-item list is built on each read, so it always reflects the current
                // MediaSource.
                return new List<IMediaSource>() { MediaSource };
            }
        }
        public IMediaSource MediaSource
        {
            get
            { 
                return _mediaSource;
            }
            protected set
            {
                _mediaSource = value;
                OnPropertyChanged("MediaSource");
                OnPropertyChanged("MediaSourceEnumerable");
            }
        }
        IMediaSource _mediaSource;
        public IItem SelectedItem
        {
            get { return _selectedItem; }
            set
            {
                _selectedItem = value;
                (RefreshCommand as RelayCommand).RaiseCanExecuteChanged();
                OnPropertyChanged("SelectedItem");
            }
        }
        IItem _selectedItem;

        public ICommand RefreshCommand 
        {
            get
            {
                if(_refreshCommand==null)
                {
                    // Executing only re-raises the SelectedItem notification so bindings read it
                    // again; the command can run only while SelectedItem is non-null.
                    _refreshCommand = new RelayCommand(a=>OnPropertyChanged("SelectedItem"),a=>SelectedItem!=null);
                }
                return _refreshCommand;
            }
        }

        RelayCommand _refreshCommand;
    }
}
