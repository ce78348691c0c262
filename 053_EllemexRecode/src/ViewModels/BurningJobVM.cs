/*
 * Keeps a burn job's choice of DVD recorder, copy count, disc name and burn speed in step with the
 * shared burn engine and the job record. The constructor subscribes to the engine's device list
 * and to target-device changes, then picks a recorder. Each later change to the device list runs
 * the same pick again and recomputes the two availability flags. Picking a recorder writes it into
 * the BurnHelper's BurnContext, which SelectedRecorder, CanStart and the validation indexer all
 * read. TargetDeviceChangedHandler writes the chosen device's ID back to the job and the settings,
 * and Dispose detaches both handlers before disposing the helper.
 */
using System;
using System.Collections.Specialized;
using System.ComponentModel.Composition;
using System.Linq;
using System.Windows;
using System.Windows.Input;

using Ellemex.Recode.JobManager;
using Ellemex.Recode.CommonContracts;
using Ellemex.Recode.Helper;
using Ellemex.Framework.Burn.ViewModel;
using Ellemex.Recode.Properties;


namespace Ellemex.Recode.ViewModels
{
    /// <summary>
    /// Viewmodel to handle burn jobs
    /// </summary>
    public abstract class BurningJobVM : MediaContentJobVM
    {
        #region Fields
        /// <summary>
        /// Created lazily by the BurnHelper property, so Dispose only cleans up when it is
        /// non-null.
        /// </summary>
        private BurnHelper _burnHelper;
        private OpticalDevicesViewLocator _ODViewLocator = null;
        private bool _isrecorderAvailable = false;
        private bool _isBurnToDiscAvailable = false;
        /// <summary>
        /// Set once a recorder has been picked; after that CheckDrivesOnJobSettings does nothing,
        /// so a later device list change never replaces the chosen recorder on its own.
        /// </summary>
        private bool _bDriveSet = false;
        private RelayCommand _discInfoCommand;
		private RelayCommand _eraseDiscCommand;

        #endregion

        #region Constructor/Destructor
        /// <summary>
        /// Attaching both handlers first lets later device-list changes and target changes reach
        /// this object; the first touch of BurnHelper here also creates the helper.
        /// </summary>
        public BurningJobVM(RecodeJob job) : base(job)
        {
			BurnHelper.TargetDeviceChanged += TargetDeviceChangedHandler;
            BurnHelper.BurnEngine.Devices.CollectionChanged += DriveChange;
            CheckDrivesOnJobSettings();
        }

        #endregion

        #region Helper Methods

        /// <summary>
        /// Picks a recorder only while none is set. With a saved RecoderID it takes the device
        /// whose UniqueMountID matches; otherwise it takes the first device in the engine's list.
        /// In both cases the device must write DVDs and must not be an image recorder. A saved ID
        /// that matches no suitable device leaves the selection untouched rather than falling back
        /// to the first one, and the flag stays false so the next device change tries again.
        /// </summary>
        private void CheckDrivesOnJobSettings()
        {
            if (!_bDriveSet)
            {
                if (Job.RecoderID != "")
                {
                    // Select the Device that is used in the last burn 
                    foreach (OpticalDevice item in BurnHelper.BurnEngine.Devices)
                    {
                        if (item.UniqueMountID == Job.RecoderID && (item.MediaWriteSupport.Contains(MediaType.MT_DVD_ANY)) && !item.IsImageRecorder)
                        {
                            BurnHelper.BurnContext.TargetDevice = item;
                            IsRecorderAvailable = true;
                            IsBurnToDiscAvailable = true;
                            _bDriveSet = true;
                            // Only this branch raises the SelectedRecorder change notification.
                            ReportPropertyChanged("SelectedRecorder");
                            break;
                        }
                    }
                }
                else
                {
                    // Select the  First Recorder Found in the list
                    foreach (OpticalDevice item in BurnHelper.BurnEngine.Devices)
                    {
                        if (item.MediaWriteSupport.Contains(MediaType.MT_DVD_ANY) && !item.IsImageRecorder)
                        {
                            BurnHelper.BurnContext.TargetDevice = item;
                            IsRecorderAvailable = true;
                            IsBurnToDiscAvailable = true;
                            _bDriveSet = true;
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Runs on every change of the engine's device list, first retrying the recorder pick and
        /// then recomputing both availability flags from the whole list.
        /// </summary>
        private void DriveChange(object sender, NotifyCollectionChangedEventArgs e)
        {
            CheckDrivesOnJobSettings();

            // A DVD-writing, non-image drive makes both flags true and ends the scan. A drive that
            // cannot write DVDs but reports DVDRECORDER_ONLY only makes burn-to-disc available.
            // For example, a single drive with DVDRECORDER_ONLY status gives IsRecorderAvailable
            // false and IsBurnToDiscAvailable true.
            bool bIntenalBurnFound = false;
            bool bPossibleBurnFound = false;

            foreach (OpticalDevice item in BurnHelper.BurnEngine.Devices)
            {
                if (!item.IsImageRecorder)
                {
                    if (item.MediaWriteSupport.Contains(MediaType.MT_DVD_ANY))
                    {
                        bIntenalBurnFound = true;
                        break;
                    }
                    else if (item.CurrentDriveStatus == DriveStatus.DVDRECORDER_ONLY)
                    {
                        bPossibleBurnFound = true;
                    }
                }
            }

            // IsRecorderAvailable is set first, and when it is false its setter may move the rip
            // list away from BurnToDisc before IsBurnToDiscAvailable is updated.
            IsRecorderAvailable = bIntenalBurnFound;
            IsBurnToDiscAvailable = (bIntenalBurnFound ? true : bPossibleBurnFound);
        }

        #endregion

        #region Public Properties
        //Get the current burn helper instance
        private BurnHelper BurnHelper { get { return _burnHelper ?? (_burnHelper = BurnHelper.getNewInstance()); } }

        //Get/Set the selected recorder
        public OpticalDevice SelectedRecorder
        {
            get
            {
                return BurnHelper.BurnContext.TargetDevice;
            }

            set
            {
                // Writes straight to the shared BurnContext, the same object that CanStart and the
                // indexer check.
                BurnHelper.BurnContext.TargetDevice = value;
                ReportPropertyChanged("SelectedRecorder");
            }
        }

       
        //Locator for the optical device views (DVD recorders only)
        public OpticalDevicesViewLocator ViewLocator
        {
            get
            {
                // Built once on first access and bound to the same burn engine. It is limited to
                // DVD recorders without the image recorder, matching the filter
                // CheckDrivesOnJobSettings applies.
                if (_ODViewLocator == null)
                {
                    _ODViewLocator = new OpticalDevicesViewLocator();
                    _ODViewLocator.BurnEngine = BurnHelper.BurnEngine;
                    _ODViewLocator.DevicesFilterMode = "DVDRecordersOnly";
                    _ODViewLocator.ShowImageRecorder = false;
                }

                return _ODViewLocator;
            }
        }

        /// <summary>
        /// returns if ther is a recorder available for Burn To Disc
        /// </summary>
        public bool IsBurnToDiscAvailable 
        {
            get
            {
                return _isBurnToDiscAvailable;
            }
            set
            {
                // The change notification is raised on every set, even when the value is
                // unchanged.
                _isBurnToDiscAvailable = value;
                ReportPropertyChanged("IsBurnToDiscAvailable");
            }
        }

        //Is recorders avalible(in the PC)  
        public bool IsRecorderAvailable 
        {
            get
            {
                return _isrecorderAvailable;
            }
            set
            {
                _isrecorderAvailable = value;
                ReportPropertyChanged("IsRecorderAvailable");
                // Losing the recorder moves the rip list's current target from BurnToDisc to the
                // first SaveToHDD target, if one exists; any other current target, or a missing
                // list, is left as is.
                if (! _isrecorderAvailable)
                {
                    // select the file browse target
                    var ripDvdJobListVM = Locator.Instance.RipDvdJobListVM;
                    if (ripDvdJobListVM != null && ripDvdJobListVM.CurrentTarget != null && ripDvdJobListVM.CurrentTarget.ID == Ellemex.Recode.CommonContracts.Encoding.TargetType.BurnToDisc)
                    {
                        var targets = ripDvdJobListVM.AllTargets.Where(target => target.ID == Ellemex.Recode.CommonContracts.Encoding.TargetType.SaveToHDD);

                        if ( targets.Count() > 0 )
                            ripDvdJobListVM.CurrentTarget = targets.ElementAt(0);
                    }
                }
            }
        }

        //Curent copies 
        public uint CurrentCopies
        {
            get
            {
                return (uint)Job.Copies;
            }
            set
            {
                // Equal values do nothing and raise no notification. Zero and uint.MaxValue are
                // replaced by 1: setting 0 stores Job.Copies = 1, while setting 3 stores 3.
                if (value != Job.Copies)
                {
                    if (value > 0 && value < uint.MaxValue)
                    {
                        Job.Copies = (int)value;
                    }
                    else
                    {
                        Job.Copies = 1;
                    }
                    ReportPropertyChanged("CurrentCopies");
                }
            }
        }


        //Current DiscName
        public string CurrentDiscName
        {
            get
            {
                return Job.DiscName;
            }
            set
            {
                // The stored name is cut to its first 15 characters: a 20-character name keeps
                // characters 0 to 14, and a shorter name is kept whole.
                Job.DiscName = value.Substring(0, Math.Min(value.Length, 15));                
                ReportPropertyChanged("CurrentDiscName");
            }
        }


        //Current burning speed
        public BurnSpeed CurrentSpeed
        {
            get
            {
                return (BurnSpeed)Job.RecorderSpeed;
            }
            set
            {
                // The speed is stored on the job as an int and is also recorded as the last
                // selected speed in the application settings.
                Job.RecorderSpeed = (int)value;
				Settings.Default.Options.DiscRipping.LastSelectedBurnSpeed = value;
                ReportPropertyChanged("CurrentSpeed");
            }
        }
       
        //Command to Show Currnet disc status
        public ICommand DiscInfoCommand
        {
            get
            {
                if (_discInfoCommand == null)
                {
                    // Created once and reused on later reads; the dialog call receives null as its
                    // argument.
                    _discInfoCommand = new RelayCommand(a => BurnHelper.ShowDiscInfoDialog(null));
                }
                return _discInfoCommand;
            }
        }
        //Command to Show the Erase dialog
        public ICommand EraseDiscCommand
        {
            get
            {
                if (_eraseDiscCommand == null)
                {
                    // Same lazy pattern as DiscInfoCommand, opening the erase dialog instead.
                    _eraseDiscCommand = new RelayCommand(a => BurnHelper.ShowEraseDialog(null));
                }
                return _eraseDiscCommand;
            }
        }
        #endregion

        #region Public Methods
        public void TargetDeviceChangedHandler(object sender, BurnHelper.OpticalMediaChangedArgs args)
        {
            // A null argument is ignored. Otherwise the new device's mount ID is saved on the job
            // and in the settings, and that is the ID CheckDrivesOnJobSettings matches against.
            if (args == null) 
                return;

            Job.RecoderID = args.Device.UniqueMountID;
            Settings.Default.Options.DiscRipping.LastSelectedRecorder = args.Device.UniqueMountID;
        }


        /// <summary>
        /// We can burn dvd with over 0 copies and including a target device
        /// </summary>
        /// <returns></returns>
        public override RecodeCanStart CanStart()
        {
            // A base result other than Yes is returned unchanged. The copy and device checks apply
            // only when the current profile targets BurnToDisc; any other target returns Yes.
            RecodeCanStart orginal = base.CanStart();
            if (orginal != RecodeCanStart.Yes)
                return orginal;

            if (CurrentBaseProfileInfo.TargetTypeID.ID == Ellemex.Recode.CommonContracts.Encoding.TargetType.BurnToDisc)
            {
                // CurrentCopies is unsigned, so this test is true only for zero.
                if (CurrentCopies <= 0 || BurnHelper.BurnContext.TargetDevice == null)
                    return RecodeCanStart.No;
            }
            return RecodeCanStart.Yes;
        }

        public override string this[string propertyName]
        {
            get
            {
                // When burning to disc, returns "err" for CurrentCopies at zero or for
                // SelectedRecorder at null, mirroring the CanStart checks. Every other name or
                // target gets an empty string.
                if (CurrentBaseProfileInfo.TargetTypeID.ID == Ellemex.Recode.CommonContracts.Encoding.TargetType.BurnToDisc)
                {
                    if ((propertyName == "CurrentCopies" && CurrentCopies <= 0) ||
                        (propertyName == "SelectedRecorder" && SelectedRecorder == null))
                        return "err";
                }
                return string.Empty;
            }
        }
        #endregion

        #region IDisposable Support
        protected override void Dispose(bool releaseManagedResources)
        {
            // check if already disposed and return immediately if so
            if (IsDisposed)
                return;
            // dispose all managed resources
            if (releaseManagedResources)
            {
                // Handlers are removed from the same helper they were added to before it is
                // disposed. Without this, the engine's device collection and the helper would keep
                // references to this object and keep calling it.
                if (_burnHelper != null)
                {
                    _burnHelper.BurnEngine.Devices.CollectionChanged -= DriveChange;
                    _burnHelper.TargetDeviceChanged -= TargetDeviceChangedHandler;
                    _burnHelper.Dispose();
                }
            }

            // unmanaged resources are not used in this class

            // base class finalization
            base.Dispose(releaseManagedResources);
        }
        #endregion
    }
}
