/*
 * Backs the profile save-as dialog. The constructor sets the name and a title chosen by whether
 * the profile is new, loads the selectable devices for the media type, and preselects the given
 * device. CanOk drives the OK button and is re-reported whenever the name or device changes. OnOK
 * then checks name uniqueness and device selection, showing a localized message and returning
 * false at the first failure.
 */
using System;
using Ellemex.Recode.Resources;
using System.Collections.ObjectModel;
using Ellemex.Recode.JobManager;

namespace Ellemex.Recode.ViewModels
{
    public sealed class ProfileSaveAsDialogVM : ViewModelBase
    {
        private RecodeDevice _selectedDevice;
        private string _profileName;

        public ProfileSaveAsDialogVM(string profileName, RecodeDevice device, CommonContracts.MediaSourceType mediaType, bool newProfile)
        {
            this.ProfileName = profileName;
            this.DlgTitle = StringLoader.LoadString(newProfile ? "idsSaveNewProfile" : "idsSaveIportedProfile");

            // With no job manager, AllDevices stays null and no device is preselected.
            if (JobStack.JobManager == null) return;

            this.AllDevices = Helper.DeviceHelper.SelectableDevices(JobStack.JobManager, mediaType, false);

            if (AllDevices == null) return;

            // find the corresponding device - we cannot do "contains" for this, as different
            // devices might have identical properties.
            if (device != null)
            {
                // The search runs over the manager's full device list rather than the filtered
                // AllDevices. On a GUID match, the instance that was passed in is stored, not the
                // matched one.
                foreach (RecodeDevice var in JobStack.JobManager.AllDevices)
                {
                    // GUIDs are compared ignoring case, so "AB" and "ab" match.
                    if (string.Equals(var.GUID, device.GUID, StringComparison.CurrentCultureIgnoreCase))
                    {
                        _selectedDevice = device;
                        break;
                    }
                }
            }
        }

        public ObservableCollection<RecodeDevice> AllDevices
        {
            get;
            private set;
        }

        public RecodeDevice SelectedDevice
        {
            get { return _selectedDevice; }
            set 
            { 
                _selectedDevice = value;
                this.ReportPropertyChanged("SelectedDevice");
                this.ReportPropertyChanged("CanOk");
            }
        }

        public bool CanOk
        {
            // A name of only spaces still counts as non-empty here. OnOK's uniqueness check is the
            // only other name check.
            get { return (SelectedDevice != null && !string.IsNullOrEmpty(_profileName)); }
        }

        public bool OnOK()
        {
            // check for unique profile name
            if (false == JobStack.JobManager.IsUniqueProfileName(ProfileName))
            {
                Helper.RecodeMessageBox.ShowLocalized("idsDlgMessageEnterUniqueProfileName", "idsDlgCaptionProfileAlreadyExists", null);
                return false;
            }

            // check for device selected
            if (SelectedDevice == null)
            {
                Helper.RecodeMessageBox.ShowLocalized("idsDlgMessageSelectDevice", "idsDlgMessageSelectDeviceError", null);
                return false;
            }
            return true;
        }

        public string ProfileName
        {
            get { return _profileName; }
            set 
            { 
                _profileName = value;
                this.ReportPropertyChanged("ProfileName");
                this.ReportPropertyChanged("CanOk");
            }
        }

        public string DlgTitle
        {
            get;
            private set;
        }
    }
}
