/*
 * Provides list item view models whose delete button raises an event that a parent view model can
 * handle; derived items carry a name, a device or a profile. The delete command is created on
 * first read and, when run, raises DeleteSelectedItemEvent with the item as sender.
 * MiniRecodeDevice subscribes the dialog view model's handler in its constructor, so only devices
 * built with a non-null view model pass deletes on to it.
 */
using System;
using Ellemex.Recode.Helper;
using System.Windows.Input;
using System.Windows;
using Ellemex.Recode.JobManager;

namespace Ellemex.Recode.ViewModels
{
    /// <summary>
    /// Parent class for a list box item containing a delete button.
    /// Clicking on the delete button calls OptionsDialogVM.CustomDevicveDeleteRequest()
    /// </summary>
    public abstract class ListItemWithDeleteButton : DependencyObject
    {
        /// <summary>
        /// Starts with an empty delegate, so raising the event needs no null check even when
        /// nothing has subscribed.
        /// </summary>
        public event EventHandler DeleteSelectedItemEvent = delegate { };
        private void FireDeleteSelectedItemEvent()
        {
            DeleteSelectedItemEvent(this, EventArgs.Empty);
        }

        private RelayCommand _deleteSelectedItemCommand;
        public ICommand DeleteSelectedItemCommand
        {
            get
            {
                if (_deleteSelectedItemCommand == null)
                {
                    // The command parameter is ignored, so every execution raises the event for
                    // this item.
                    _deleteSelectedItemCommand = new RelayCommand(a => FireDeleteSelectedItemEvent());
                }
                return _deleteSelectedItemCommand;
            }
        }
    }




    public class MiniRecodeDevice : ListItemWithDeleteButton
    {
        public string Name { get; set; }
        public string LocalizedName { get; set; }
        public bool UserCreatedDevice { get; set; }

        public MiniRecodeDevice(OptionsDialogVM vm)
        {
            if (vm != null)
            {
                base.DeleteSelectedItemEvent += vm.CustomDevicveDeleteRequest;
            }
        }

        /// <summary>
        /// With no subscriber attached, running the delete command has no effect beyond the empty
        /// delegate.
        /// </summary>
        public MiniRecodeDevice()
        {
        }

    }




    public class StringListItemWithDeleteButton : ListItemWithDeleteButton
    {
        public string Name { get; set; }
    }



    public class ProfileListItemWithDeleteButton : ListItemWithDeleteButton
    {
        public RecodeBaseProfile Profile { get; set; }
    }
}
