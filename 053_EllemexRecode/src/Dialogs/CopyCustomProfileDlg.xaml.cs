/*
 * Dialog that picks a target device and a new name for copying a custom profile, and is its own
 * data context. The caller sets JobManager, which AllDevices reads, and CustomProfile, which seeds
 * NewProfileName with the profile's current name. Selecting a device turns the OK button on or
 * off. OK returns DialogResult true.
 */
using System.Windows;
using System.Collections.ObjectModel;
using Ellemex.Recode.JobManager;

namespace Ellemex.Recode.Dialogs
{
    /// <summary>
    /// Interaction logic for CopyCustomProfileDlg.xaml
    /// </summary>
    public partial class CopyCustomProfileDlg
    {
        private RecodeDevice _selectedDevice;
        RecodeBaseProfile _customProfile;
        string _newProfileName;

        public CopyCustomProfileDlg()
        {
            InitializeComponent();
            DataContext = this;
        }

        private void okButton_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = true;
            Close();
        }

        private void cancelButton_Click(object sender, RoutedEventArgs e)
        {
            // DialogResult is left unset, so ShowDialog returns false.
            Close();
        }

        public string NewProfileName
        {
            get { return _newProfileName; }
            set { _newProfileName = value; }
        }

        public RecodeBaseProfile CustomProfile
        {
            get { return _customProfile; }
            set 
            {
                _customProfile = value;
                // Reading ProfileName means assigning null here throws.
                NewProfileName = _customProfile.ProfileName;
            }
        }

        public ObservableCollection<RecodeDevice> AllDevices
        {
            // Throws if read before JobManager has been set.
            get { return JobManager.AllDevices; }
        }

        public RecodeDevice SelectedDevice
        {
            get 
            {
                return _selectedDevice; 
            }
            set 
            {
                _selectedDevice = value;
                OKButton.IsEnabled = (_selectedDevice != null);
            }
        }
        
        /// <summary>
        /// Settable from outside only; the device list is read through AllDevices.
        /// </summary>
        public RecodeJobManager JobManager { private get; set; }
    }
}
