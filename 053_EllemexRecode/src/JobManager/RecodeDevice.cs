using System.Collections.ObjectModel;

namespace Ellemex.Recode.JobManager
{
    /// <summary>
    /// A target device (a player, a phone, a disc …) with the profiles made for it. Devices the
    /// user created are stored with the user's profiles.
    /// </summary>
    public class RecodeDevice
    {
        public RecodeDevice()
        {
            GUID = string.Empty;
            Name = string.Empty;
            BaseProfiles = new ObservableCollection<RecodeBaseProfile>();
        }

        public string GUID { get; set; }
        public string Name { get; set; }

        /// <summary>
        /// The name shown; the device name when there is no translation of it.
        /// </summary>
        public string LocalizedName
        {
            get { return string.IsNullOrEmpty(_localizedName) ? Name : _localizedName; }
            set { _localizedName = value; }
        }
        private string _localizedName;

        public bool IsUserDefined { get; set; }

        public ObservableCollection<RecodeBaseProfile> BaseProfiles { get; private set; }

        /// <summary>
        /// The profile the device database suggests first.
        /// </summary>
        public string PreselectedProfileGUID { get; set; }

        /// <summary>
        /// The profile the user chose last for the device.
        /// </summary>
        public string UserSelectedProfileGUID { get; set; }

        public override string ToString()
        {
            return LocalizedName;
        }
    }
}
