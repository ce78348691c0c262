using System.Collections.ObjectModel;
using Ellemex.Recode.ViewModels;

namespace Ellemex.Recode.Helper.SubOptions
{
    /// <summary>
    /// Options of the device lists: the devices the user hid, and the device last chosen for
    /// custom profiles.
    /// </summary>
    public class RecodeOptionsDevicesAndProfiles
    {
        public RecodeOptionsDevicesAndProfiles()
        {
            HiddenDevices = new ObservableCollection<MiniRecodeDevice>();
        }

        public ObservableCollection<MiniRecodeDevice> HiddenDevices { get; set; }
        public string SelectedDevice { get; set; }
    }
}
