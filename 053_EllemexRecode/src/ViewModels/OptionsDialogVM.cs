/*
 * Backs the options dialog by copying the stored settings into a working RecodeOptions object and
 * exposing its parts for binding: paths, warning toggles, language lists, device visibility,
 * custom profiles, processor affinity and the media player choice. The constructor creates the
 * bound collections first, then InitOptions fills them, then delete handlers are attached to the
 * language items. Commands are relay wrappers created on first access, and the selection setters
 * raise CanExecuteChanged on the matching commands. Device and profile edits go straight to the
 * job manager and set a dirty flag, which ApplyPermanentChanges consumes to refresh the job
 * presenter. SaveOptions writes the working options back to the stored settings.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Linq.Expressions;
using System.Windows;
using System.Windows.Input;
using Microsoft.Win32;
using Ellemex.Recode.CommonContracts;
using Ellemex.Recode.CommonContracts.Encoding;
using Ellemex.Recode.Controls;
using Ellemex.Recode.Dialogs;
using Ellemex.Recode.Encoding;
using Ellemex.Recode.Helper;
using Ellemex.Recode.Helper.SubOptions;
using Ellemex.Recode.JobManager;
using Ellemex.Recode.Properties;
using Ellemex.Recode.Resources;
using Ellemex.Recode.Utilities;
using System.Xml.Linq;

namespace Ellemex.Recode.ViewModels
{
    /// <summary>
    /// This is a view-model-class for the Ellemex Recode options dialog.
    /// </summary>
    public sealed class OptionsDialogVM : ViewModelBase
    {

        #region Fields

        /// <summary>
        /// Defaults to false; the constructor sets it from whether a media browser file name was
        /// found, and LaunchWithMediaBrowser reads it to decide whether it has any text.
        /// </summary>
        public static readonly DependencyProperty IsInstalledMediaBrowserProperty =
            DependencyProperty.Register("IsInstalledMediaBrowser",
                typeof(bool),
                typeof(OptionsGeneralPage),
                new UIPropertyMetadata(false)
            );

        /// <summary>
        /// Holds the user-defined profiles of the device in SelectedDeviceForCustomProfile.
        /// SetCustomProfiles clears and refills this same instance rather than replacing it, so
        /// bindings stay attached.
        /// </summary>
        public static readonly DependencyProperty CustomProfilesProperty = DependencyProperty.Register(
            "CustomProfiles",
            typeof(ObservableCollection<ProfileListItemWithDeleteButton>),
            typeof(OptionsDialogVM));

        /// <summary>
        /// Visible devices. InitOptions builds it from every job manager device whose name is not
        /// in HiddenDevices. The hide, include, create and delete handlers then edit it in place.
        /// </summary>
        public static readonly DependencyProperty AvailableDevicesProperty = DependencyProperty.Register(
            "AvailableDevices",
            typeof(ObservableCollection<MiniRecodeDevice>),
            typeof(OptionsDialogVM));

        /// <summary>
        /// The change callback puts the old value back whenever a null or empty path arrives, so
        /// the bound output path cannot be blanked from the UI.
        /// </summary>
        public static readonly DependencyProperty DefaultOutputPathProperty = DependencyProperty.Register(
            "DefaultOutputPath",
            typeof(string),
            typeof(OptionsDialogVM),
            new FrameworkPropertyMetadata(DefaultOutputPathPropertyChanged));

        /// <summary>
        /// Bindings write through SetValue directly and bypass the CLR setter's own empty check, so
        /// this callback is what rejects an empty temp path coming from the UI.
        /// </summary>
        public static readonly DependencyProperty DefaultTempPathProperty = DependencyProperty.Register(
            "DefaultTempPath",
            typeof(string),
            typeof(OptionsDialogVM),
            new FrameworkPropertyMetadata(DefaultTempPathPropertyChanged));



        #endregion //Fields

        #region Events

        /// <summary>
        /// Starts with an empty handler, so raising the event never needs a null check even when
        /// nobody subscribed.
        /// </summary>
        public event MoveFocusToDefaultButton MoveFocusToDefaultButtonEvent = (a, b) => { };
        /// <summary>
        /// Ignores the incoming sender and args and re-raises with this view model as sender and
        /// empty args, so it can be attached directly as a handler to another event.
        /// </summary>
        public void FireMoveFocusToDefaultButtonEvent(object sender, EventArgs args)
        {
            MoveFocusToDefaultButtonEvent(this, EventArgs.Empty);
        }

        #endregion //Events

        #region Command Handlers

        /// <summary>
        /// The picker opens at the current working output path. A cancelled or empty result leaves
        /// the path unchanged.
        /// </summary>
        private void BrowseForDefaultOutputPath()
        {
            string folder = Ellemex.Recode.Helper.RecodePickerDialog.SelectFolder(Options.Pathes.OutputPath);
            if (!string.IsNullOrEmpty(folder))
            {
                // Assigning the property updates both the dependency value and
                // Options.Pathes.OutputPath.
                DefaultOutputPath = folder;
            }
        }

        /// <summary>
        /// Same flow as the output path, but it starts at the working temp path and writes through
        /// DefaultTempPath.
        /// </summary>
        private void BrowseForTempOutputPath()
        {
            string folder = Ellemex.Recode.Helper.RecodePickerDialog.SelectFolder(Options.Pathes.TempPath);

            if (!string.IsNullOrEmpty(folder))
            {
                DefaultTempPath = folder;
            }
        }

        /// <summary>
        /// The current audio list is handed to the dialog for preselection. Only an OK result
        /// replaces it.
        /// </summary>
        private void AddAudioLanguage()
        {
            Window dlg = new DVDLanguageSelection();
            (dlg as DVDLanguageSelection).PreselectedStrings = Options.OutputOptions.ListOfPreselectedLanguagesForAudio;
            dlg.Owner = Application.Current.MainWindow;
            bool? res = dlg.ShowDialog();
            if (res == true)
            {
                // The dialog returns a new collection, so bindings are told about the new instance
                // and delete handlers must be attached to its items.
                Options.OutputOptions.ListOfPreselectedLanguagesForAudio = (dlg as DVDLanguageSelection).GetSelectionList();
                ReportPropertyChanged("ListOfPreselectedLanguagesForAudio");
                RegisterAudioListeItems(true);
            }
        }

        /// <summary>
        /// Attaches AudioLangListStateChanged to each audio item's delete event. With reset true,
        /// every item is unsubscribed first. Calling it again on the same items therefore still
        /// leaves one subscription per item, not two. Removing a handler that was never attached
        /// does nothing, so the reset pass is harmless on a fresh list.
        /// </summary>
        private void RegisterAudioListeItems(bool reset)
        {
            if (reset)
            {
                foreach (var item in Options.OutputOptions.ListOfPreselectedLanguagesForAudio)
                {
                    item.DeleteSelectedItemEvent -= AudioLangListStateChanged;
                }
            }
            foreach (var item in Options.OutputOptions.ListOfPreselectedLanguagesForAudio)
            {
                item.DeleteSelectedItemEvent += AudioLangListStateChanged;
            }
        }


        /// <summary>
        /// Reads through to the working options on every get. After AddAudioLanguage swaps the
        /// collection, the property-changed notification is what makes bindings fetch the new
        /// instance.
        /// </summary>
        public ObservableCollection<StringListItemWithDeleteButton> ListOfPreselectedLanguagesForAudio
        {
            get
            {
                return Options.OutputOptions.ListOfPreselectedLanguagesForAudio;
            }
        }

        /// <summary>
        /// Same read-through as the audio list; AddSubtitleLanguage raises the change notification
        /// after swapping the collection.
        /// </summary>
        public ObservableCollection<StringListItemWithDeleteButton> ListOfPreselectedLanguagesForSubtitle
        {
            get
            {
                return Options.OutputOptions.ListOfPreselectedLanguagesForSubtitle;
            }
        }

        /// <summary>
        /// Mirrors AddAudioLanguage for subtitle languages, using the subtitle list and its own
        /// delete handler.
        /// </summary>
        private void AddSubtitleLanguage()
        {
            Window dlg = new DVDLanguageSelection();
            (dlg as DVDLanguageSelection).PreselectedStrings = Options.OutputOptions.ListOfPreselectedLanguagesForSubtitle;
            dlg.Owner = Application.Current.MainWindow;
            bool? res = dlg.ShowDialog();
            if (res == true)
            {
                Options.OutputOptions.ListOfPreselectedLanguagesForSubtitle = (dlg as DVDLanguageSelection).GetSelectionList();
                RegisterSubtitleLanguageListeItems(true);
                ReportPropertyChanged("ListOfPreselectedLanguagesForSubtitle");
            }
        }
        /// <summary>
        /// Same subscribe pattern as RegisterAudioListeItems, wired to
        /// SubtitleLangListStateChanged.
        /// </summary>
        private void RegisterSubtitleLanguageListeItems(bool reset)
        {
            if (reset)
            {
                foreach (var item in Options.OutputOptions.ListOfPreselectedLanguagesForSubtitle)
                {
                    item.DeleteSelectedItemEvent -= SubtitleLangListStateChanged;
                }
            }
            foreach (var item in Options.OutputOptions.ListOfPreselectedLanguagesForSubtitle)
            {
                item.DeleteSelectedItemEvent += SubtitleLangListStateChanged;
            }
        }



        /// <summary>
        /// Moves the selected visible device into HiddenDevices and selects whichever device slid
        /// into its old slot. Example: devices A, B, C with B selected give index 1. After B is
        /// removed, C sits at index 1 and becomes selected. With C selected, index 2 is past the
        /// new count of 2, so the selection clears.
        /// </summary>
        private void RemoveAvailableDevice()
        {
            if (SelectedAvailableDevice != null)
            {
                int index = 0;
                // The loop only finds the position before removal. If the device were not found,
                // index would end equal to Count and the selection would clear.
                for (; index < AvailableDevices.Count; index++)
                {
                    if (AvailableDevices[index] == SelectedAvailableDevice)
                        break;
                }
                // HiddenDevices belongs to the working Options, so the hidden state is stored only
                // when SaveOptions runs.
                Options.DevicesAndProfilesOptions.HiddenDevices.Add(SelectedAvailableDevice);
                AvailableDevices.Remove(SelectedAvailableDevice);
                if (index >= AvailableDevices.Count)
                    SelectedAvailableDevice = null;
                else
                    SelectedAvailableDevice = AvailableDevices[index];
                // Marks the device set as changed so ApplyPermanentChanges refreshes the job
                // presenter.
                _profileAndDeviceDirty = true;
                // The setter has already raised CanExecuteChanged. Only the binding notification
                // is added here.
                ReportPropertyChanged("SelectedAvailableDevice");
            }
        }

        /// <summary>
        /// Reverse of RemoveAvailableDevice. The hidden device is appended to the end of
        /// AvailableDevices, and the hidden entry that slid into its old position becomes selected,
        /// or none when it was the last.
        /// </summary>
        private void IncludeHiddenDevice()
        {
            if (SelectedHiddenDevice != null)
            {
                int index = 0;
                for (; index < Options.DevicesAndProfilesOptions.HiddenDevices.Count; index++)
                {
                    if (Options.DevicesAndProfilesOptions.HiddenDevices[index] == SelectedHiddenDevice)
                        break;
                }
                AvailableDevices.Add(SelectedHiddenDevice);
                Options.DevicesAndProfilesOptions.HiddenDevices.Remove(SelectedHiddenDevice);
                if (index >= Options.DevicesAndProfilesOptions.HiddenDevices.Count)
                    SelectedHiddenDevice = null;
                else
                    SelectedHiddenDevice = Options.DevicesAndProfilesOptions.HiddenDevices[index];
                _profileAndDeviceDirty = true;
                ReportPropertyChanged("SelectedHiddenDevice");
            }
        }

        /// <summary>
        /// Builds a new profile from the job manager's custom template and opens the edit dialog
        /// for the selected device. A missing piece ends the method without any UI: no selected
        /// device, an unknown device name, no template, or no encoder.
        /// </summary>
        private void CreateCustomProfile()
        {
            if (SelectedDeviceForCustomProfile == null) { return; }

            RecodeDevice device = JobStack.JobManager.GetDeviceByName(SelectedDeviceForCustomProfile.Name);
            RecodeBaseProfile custom = RecodeJobManager.GetCustomProfile();
            RecodeBaseProfile profile = new RecodeBaseProfile();

            if (device == null || custom == null || profile == null)
                return;

            // After copying, ParentGUID points back to the template and the name becomes "Custom".
            // Import later requires a non-empty ParentGUID that resolves through GetProfileByGUID.
            profile.CopyFrom(custom, true);
            profile.ParentGUID = custom.GUID;
            profile.ProfileName = "Custom";

            // The encoder is built from the profile and configured before the edit dialog receives
            // it along with the device.
            IEncoder encoder = EncoderFactory.CreateEncoder(profile, (int)MediaSourceType.VideoFile);
            if (encoder != null)
            {
                EncoderFactory.SetEncoderProperties(encoder, profile, null);
                EditProfileDlg editProfileDlg = new EditProfileDlg(profile, device, encoder,
                    MediaSourceType.DVD, null, null, false);
                if (editProfileDlg != null)
                {
                    editProfileDlg.ShowDialog();
                    // The list is reloaded after the dialog closes, whatever its result, so a
                    // profile created by the dialog appears.
                    SetCustomProfiles();
                }
            }
        }

        /// <summary>
        /// Writes the selected profile as XML: a RecodeBaseProfileUser root containing
        /// BaseProfiles, which holds the profile node. This is the shape DoImportCustomProfile
        /// checks, by root name and by the BaseProfiles/BaseProfile path. The profile name is
        /// suggested as the file name.
        /// </summary>
        private void ExportCustomProfile()
        {
            if (SelectedCustomProfile == null || SelectedCustomProfile.Profile == null) { return; }

            SaveFileDialog dlg = new SaveFileDialog();
            dlg.Filter = StringLoader.LoadString("idsXmlFileExtension");
            dlg.FileName = SelectedCustomProfile.Profile.ProfileName;

            bool? res = dlg.ShowDialog();
            if (res == true)
            {
                // Wrapping the single profile node in BaseProfiles gives import the element path
                // it looks up.
                XElement node = new XElement("RecodeBaseProfileUser",
                     new XElement("BaseProfiles",
                         SelectedCustomProfile.Profile.SaveToNode()
                         ));
                XmlDoc doc = new XmlDoc(node);

                doc.Save(dlg.FileName);
            }
        }

        /// <summary>
        /// Splits the import into three outcomes. Cancelled shows nothing, failed shows a message,
        /// and success reloads the custom profile list.
        /// </summary>
        private void ImportCustomProfile()
        {
            bool canceled = false;
            bool ok = DoImportCustomProfile(ref canceled);
            if (canceled == false)
            {
                if (ok == false)
                {
                    // The same localized string is used as both message text and caption.
                    RecodeMessageBox.Show(StringLoader.LoadString("idsFailedToImport"), StringLoader.LoadString("idsFailedToImport"));
                }
                else
                {
                    SetCustomProfiles();
                }
            }
        }

        /// <summary>
        /// Returns true only when GetNewProfile produced a profile. canceled becomes true only when
        /// the user dismisses the file dialog or the name prompt. The early returns before the file
        /// dialog, for no selected device or an unknown device, report failure with canceled still
        /// false, so the caller shows the error.
        /// </summary>
        private bool DoImportCustomProfile(ref bool canceled)
        {
            canceled = false;
            if (!(SelectedDeviceForCustomProfile is MiniRecodeDevice)) { return false; }
            RecodeDevice selectedDevice = JobStack.JobManager.GetDeviceByName((SelectedDeviceForCustomProfile as MiniRecodeDevice).Name);
            if (selectedDevice == null) { return false; }
            OpenFileDialog fileDlg = new OpenFileDialog();
            fileDlg.Filter = StringLoader.LoadString("idsXmlFileExtension");
            bool? result = fileDlg.ShowDialog();
            if (result == true)
            {
                XmlDoc doc = new XmlDoc(fileDlg.FileName);
                // The root element name must match what ExportCustomProfile writes, or the file is
                // rejected.
                if (doc == null || doc.IsLoaded == false || doc.Xml.Name != XName.Get("RecodeBaseProfileUser")) { return false; }
                XElement profileNode = doc.GetElement("BaseProfiles/BaseProfile");
                if (profileNode == null) { return false; }
                RecodeBaseProfile profile = new RecodeBaseProfile(profileNode);
                if (profile == null || string.IsNullOrEmpty(profile.ParentGUID)) { return false; }
                // The parent must exist in the job manager. Its supported media types choose the
                // type passed to the name prompt.
                RecodeBaseProfile parent = JobStack.JobManager.GetProfileByGUID(profile.ParentGUID);
                if (parent == null) { return false; }
                MediaSourceType type = MediaSourceType.VideoFile;

                // DVD wins when the parent supports it. Otherwise the type stays VideoFile.
                if (parent.SupportedMediaTypes.Contains(MediaSourceType.DVD))
                {
                    type = MediaSourceType.DVD;
                }
                string name = profile.ProfileName;
                // Name and device are passed by ref, so whatever the prompt leaves in them is what
                // GetNewProfile uses. A false result counts as a cancel, not a failure.
                if (DeviceHelper.EnterProfileName(type, ref name, ref selectedDevice, false) == false)
                {
                    canceled = true;
                    return false;
                }
                return JobStack.JobManager.GetNewProfile(name, profile, selectedDevice) != null;
            }
            else
            {
                canceled = true;
            }
            return false;
        }

        /// <summary>
        /// Opens the copy dialog for the selected custom profile. If the chosen name is unique, the
        /// copy is made directly. Otherwise the user is warned and asked for another name through
        /// EnterProfileName, using the same parent-based media type rule as import. Each successful
        /// copy saves profiles, marks the device set dirty and reloads the list.
        /// </summary>
        private void CustomProfileCopyToDevice()
        {
            if (SelectedCustomProfile != null)
            {
                CopyCustomProfileDlg dlg = new CopyCustomProfileDlg();
                dlg.JobManager = JobStack.JobManager;
                dlg.CustomProfile = SelectedCustomProfile.Profile as RecodeBaseProfile;
                dlg.Owner = Application.Current.MainWindow;
                bool? result = dlg.ShowDialog();
                if (result == true)
                {
                    if (JobStack.JobManager.IsUniqueProfileName(dlg.NewProfileName) == true)
                    {
                        // The returned value is the new profile. Null means creation failed, and
                        // then nothing is saved or reloaded.
                        RecodeBaseProfile device = JobStack.JobManager.GetNewProfile(dlg.NewProfileName, SelectedCustomProfile.Profile as RecodeBaseProfile, dlg.SelectedDevice);
                        if (device != null)
                        {
                            JobStack.JobManager.SaveProfiles();
                            _profileAndDeviceDirty = true;
                            SetCustomProfiles();
                        }
                    }
                    else
                    {
                        // The warning comes first; the renaming prompt below then starts from the
                        // rejected name and the device picked in the dialog.
                        RecodeMessageBox.ShowLocalized("idsDlgMessageEnterUniqueProfileName", "idsDlgCaptionProfileAlreadyExists");
                        RecodeDevice selectedDevice = dlg.SelectedDevice;
                        // Without a resolvable parent the copy is dropped silently after the
                        // warning.
                        RecodeBaseProfile parent = JobStack.JobManager.GetProfileByGUID(SelectedCustomProfile.Profile.ParentGUID);
                        if (parent == null) { return; }
                        MediaSourceType type = MediaSourceType.VideoFile;

                        if (parent.SupportedMediaTypes.Contains(MediaSourceType.DVD))
                        {
                            type = MediaSourceType.DVD;
                        }
                        string name = dlg.NewProfileName;
                        // A false result means the user backed out of renaming, so no copy is
                        // made.
                        if (DeviceHelper.EnterProfileName(type, ref name, ref selectedDevice, true) == false)
                        {
                            return;
                        }
                        else
                        {
                            RecodeBaseProfile profile = JobStack.JobManager.GetNewProfile(name, SelectedCustomProfile.Profile as RecodeBaseProfile, selectedDevice);
                            if (profile != null)
                            {
                                JobStack.JobManager.SaveProfiles();
                                _profileAndDeviceDirty = true;
                                SetCustomProfiles();
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Show the dialog to create a new device and add it to the list of devices.
        /// </summary>
        private void CreateNewDevice()
        {
            // The dialog receives this view model and writes NewDeviceName, which is read after
            // the dialog closes.
            Window dlg = new CreateNewDeviceDlg(this);
            dlg.Owner = Application.Current.MainWindow;
            dlg.ShowDialog();
            // An empty name, for example after cancelling, creates nothing.
            if (string.IsNullOrEmpty(NewDeviceName) == false)
            {
                if (JobStack.JobManager.IsUniqueDeviceName(NewDeviceName) == true)
                {
                    // The device is created in the job manager and saved at once, not deferred to
                    // SaveOptions. The visible list gets a lightweight entry whose name doubles as
                    // its localized name, flagged as user-created.
                    JobStack.JobManager.GetNewDevice(NewDeviceName);
                    JobStack.Save();
                    MiniRecodeDevice newDev = new MiniRecodeDevice(this);
                    newDev.LocalizedName = newDev.Name = NewDeviceName;
                    newDev.UserCreatedDevice = true;
                    AvailableDevices.Add(newDev);
                    _profileAndDeviceDirty = true;
                }
                else
                {
                    // Duplicate names only produce a message; no device is created or listed.
                    RecodeMessageBox.Show(StringLoader.LoadString("idsDeviceNameExists"), "EllemexRecode");
                }


            }
        }

        #endregion //Command Handlers

        #region Misc Stuff

        /// <summary>
        /// Load the custom profiles from the selected device.
        /// </summary>
        private void SetCustomProfiles()
        {
            // Always clears first, so with no device selected the list ends empty. When the device
            // has no user-defined profiles, SelectedCustomProfile is not changed here.
            CustomProfiles.Clear();
            if (SelectedDeviceForCustomProfile != null)
            {
                // Looks the device up by name among all job manager devices. The result is used
                // without a null check, so the selected name is expected to exist in AllDevices.
                RecodeDevice device = JobVMBase.FindDeviceWithName(AllDevices, SelectedDeviceForCustomProfile.Name);
                foreach (RecodeBaseProfile profile in device.BaseProfiles)
                {
                    if (profile.IsUserDefined == true)
                    {
                        ProfileListItemWithDeleteButton listItem = new ProfileListItemWithDeleteButton();
                        listItem.Profile = profile;
                        CustomProfiles.Add(listItem);
                        // Each list item's delete button routes to CustomProfileListStateChanged,
                        // which removes that profile after confirmation.
                        listItem.DeleteSelectedItemEvent += CustomProfileListStateChanged;

                        // Only the first user-defined profile added becomes the selection, so
                        // reloading selects the device's first custom profile.
                        if (CustomProfiles.Count == 1)
                        {
                            SelectedCustomProfile = listItem;
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Replaces the stored settings with defaults and a fresh RecodeOptions, then rebuilds all
        /// working state from them. The dirty flag makes the next ApplyPermanentChanges refresh the
        /// job presenter.
        /// </summary>
        public void ResetOptions()
        {
            Settings.Default.Reset();
            Settings.Default.Options = new RecodeOptions();
            _profileAndDeviceDirty = true;
            InitOptions();
        }
        /// <summary>
        /// Rebuilds the working state. It copies the stored options, falling back to a fresh
        /// object, then sets paths, the warning tree, devices and selection, processors and
        /// affinity, and the media player list. It runs from the constructor after the collections
        /// exist, and from ResetOptions.
        /// </summary>
        private void InitOptions()
        {
            Options = RecodeOptions.CopyFrom(Settings.Default.Options);
            if (Options == null)
                Options = new RecodeOptions();

            // Paths are read from the stored settings, and the setters mirror them into the
            // working Options.
            DefaultOutputPath = Settings.Default.Options.Pathes.OutputPath;
            DefaultTempPath = Settings.Default.Options.Pathes.TempPath;

            // The title item is added first and passed as parent to each warning item. Each item
            // gets the current flag and a setter lambda into the working Options, which runs when
            // SaveOptions calls Save on it.
            WarningMessageItems = new ObservableCollection<CheckboxTreeItemBase>();
            CheckboxTreeItemBase dialogItems = new CheckboxTreeItemBase("idsWarningMessagesTitle", null);
            WarningMessageItems.Add(dialogItems);
            WarningMessageItems.Add(new WarningMessageItem("idsWarnIfJobDeleted", Options.Warnings.QuietDeleteJob, v => Options.Warnings.QuietDeleteJob = v, dialogItems));
            WarningMessageItems.Add(new WarningMessageItem("idsWarnIfJobCreationCancelled", Options.Warnings.QuietDiscardJob, v => Options.Warnings.QuietDiscardJob = v, dialogItems));
            WarningMessageItems.Add(new WarningMessageItem("idsWarnIfJobListCleared", Options.Warnings.QuietClearJobList, v => Options.Warnings.QuietClearJobList = v, dialogItems));
            WarningMessageItems.Add(new WarningMessageItem("idsWarnIfProfileChanged", Options.Warnings.QuietApplyProfileChange, v => Options.Warnings.QuietApplyProfileChange = v, dialogItems));
            WarningMessageItems.Add(new WarningMessageItem("idsWarnIfJobPaused", Options.Warnings.QuietPauseJob, v => Options.Warnings.QuietPauseJob = v, dialogItems));
            WarningMessageItems.Add(new WarningMessageItem("idsWarnIfExtraStreamsRemoved", Options.Warnings.QuietRemoveExtraStreams, v => Options.Warnings.QuietRemoveExtraStreams = v, dialogItems));

            #region Devices and Profiles
            // Clearing keeps the same collection instance that the binding already holds.
            AvailableDevices.Clear();
            foreach (RecodeDevice device in JobStack.JobManager.AllDevices)
            {
                bool addIt = false;
                // The flag turns true when any hidden entry has the device's name. Only devices
                // with no match are added to the visible list.
                foreach (MiniRecodeDevice hiddenDevice in Options.DevicesAndProfilesOptions.HiddenDevices)
                {
                    if (hiddenDevice.Name == device.Name)
                    {
                        addIt = true;
                    }
                }
                if (addIt == false)
                {
                    MiniRecodeDevice item = new MiniRecodeDevice(this);
                    item.Name = device.Name;
                    item.LocalizedName = device.LocalizedName;
                    item.UserCreatedDevice = device.IsUserDefined;
                    AvailableDevices.Add(item);
                }


            }

            // Restores the last chosen device by name. If several match, the last wins. If none
            // match, the selection is not touched. Each assignment reloads custom profiles through
            // the setter.
            if (!string.IsNullOrEmpty(Options.DevicesAndProfilesOptions.SelectedDevice))
            {
                foreach (MiniRecodeDevice item in AvailableDevices)
                {
                    if (item.Name == Options.DevicesAndProfilesOptions.SelectedDevice)
                    {
                        SelectedDeviceForCustomProfile = item;

                    }
                }
            }
            else
            {
                // With no stored name, the first visible device is chosen.
                SelectedDeviceForCustomProfile = AvailableDevices[0];

            }

            // Also covers the case where the stored name matched nothing and the setter never ran.
            SetCustomProfiles();
            #endregion //Devices and Profiles

            #region Performance
            // Start by enabling all the processors if no processors are enabled.
            if ((Options.PerformanceOptions.ProcessorAffinityMask & RecodeOptionsPerformance.MaxAffinityMask) == 0)
            {
                // Sets one bit per logical processor. With 4 processors, bits 0 to 3 are set,
                // giving mask 15.
                for (int i = 0; i < Environment.ProcessorCount; i++)
                {
                    long bitMask = 1L << i;
                    Options.PerformanceOptions.ProcessorAffinityMask |= bitMask;
                }
            }

            // Falls back to MaxAffinityMask if the mask is still zero at this point.
            if (Options.PerformanceOptions.ProcessorAffinityMask == 0)
            {
                Options.PerformanceOptions.ProcessorAffinityMask = RecodeOptionsPerformance.MaxAffinityMask;
            }

            // One entry per logical processor, enabled when its bit is set. Example: mask 5,
            // binary 101, enables CPU 0 and CPU 2 and disables CPU 1.
            Processors.Clear();
            for (int i = 0; i < Environment.ProcessorCount; i++)
            {
                ProcessorInfo ps = new ProcessorInfo();
                ps.Name = "CPU " + i;
                ps.Index = i;
                ps.IsEnabled = ((1 << i) & Options.PerformanceOptions.ProcessorAffinityMask) == 0 ? false : true;
                // The change listener is attached after IsEnabled gets its initial value, so
                // building the list does not run OnAllProcessorsStateChanged. Later checkbox
                // changes keep the mask in sync.
                DependencyPropertyDescriptor pd = DependencyPropertyDescriptor.FromProperty(ProcessorInfo.IsEnabledProperty, typeof(OptionsDialogVM));
                pd.AddValueChanged(ps, OnAllProcessorsStateChanged);
                Processors.Add(ps);
            }
            // Tells bindings to reread every property, including AllProcessors, which is derived
            // from the rebuilt list.
            ReportAllPropertiesChanged();
            #endregion //Performance

            #region General Options
            // Fills AutoPlayers with the descriptions of the players AutoPlayInfos reports for
            // folders, plus the default player label passed to it.
            AutoPlayers = new ObservableCollection<string>();
            string playerDescription;
            AutoPlayInfos applications = new AutoPlayInfos(AutoPlayType.Folder, StringLoader.LoadString("idsDefaultPlayer"));
            int indexOfEllemex = 0;
            // Null players are skipped. The first player found, or the one named by
            // IsEllemexPlayer, becomes the default only when no media player is selected yet.
            foreach (var app in applications.Players)
            {
                if (app != null)
                {
                    playerDescription = app.Description;
                    string strAppFullPath = app.AppFullPath;
                    AutoPlayers.Add(playerDescription);
                    // If several players report IsEllemexPlayer, indexOfEllemex ends at the last
                    // one. SelectedMediaPlayer keeps the first, because it is set only while
                    // empty.
                    if (app.IsEllemexPlayer())
                    {
                        indexOfEllemex = AutoPlayers.Count - 1;
                        if (string.IsNullOrEmpty(Options.GeneralOptions.SelectedMediaPlayer))
                            Options.GeneralOptions.SelectedMediaPlayer = playerDescription;
                    }
                }
            }
            // When no Ellemex player is found, indexOfEllemex stays 0, so the first listed player
            // becomes the default; the count check skips this when the list is empty.
            if (string.IsNullOrEmpty(Options.GeneralOptions.SelectedMediaPlayer) && AutoPlayers.Count > indexOfEllemex)
                Options.GeneralOptions.SelectedMediaPlayer = AutoPlayers[indexOfEllemex];

            #endregion //General Options
        }
        /// <summary>
        /// Built by InitOptions. SaveOptions calls Save on every entry, the title item included.
        /// </summary>
        public ObservableCollection<CheckboxTreeItemBase> WarningMessageItems { get; private set; }
        /// <summary>
        /// Consumes the dirty flag by refreshing the job presenter once and clearing it, so
        /// repeated calls do nothing until another device or profile change.
        /// </summary>
        public void ApplyPermanentChanges()
        {
            if (_profileAndDeviceDirty)
            {
                _profileAndDeviceDirty = false;
                //Tell the job list to update itself based on the differences of the devices/profiles.
                Locator.Instance.MasterVM.RefreshJobPresenter();
            }
        }

        /// <summary>
        /// Saves the current options.  Logic is to copy values from UI to the options.
        /// </summary>
        public void SaveOptions()
        {
            // The path setters already mirror into Options. These comparisons re-sync the working
            // paths with the dialog values before storing.
            if (DefaultTempPath.CompareTo(Options.Pathes.TempPath) != 0)
            {
                Options.Pathes.TempPath = DefaultTempPath;
            }

            if (DefaultOutputPath.CompareTo(Options.Pathes.OutputPath) != 0)
            {
                Options.Pathes.OutputPath = DefaultOutputPath;
            }
            // Each warning item pushes its checkbox state into the working Options through the
            // setter lambda given in InitOptions.
            foreach (CheckboxTreeItemBase item in WarningMessageItems)
            {
                item.Save();
            }

            // With no device selected, the previously stored device name is kept.
            if (SelectedDeviceForCustomProfile != null)
            {
                Options.DevicesAndProfilesOptions.SelectedDevice = SelectedDeviceForCustomProfile.Name;
            }

            // Stores the open page so the constructor reopens the dialog on it next time.
            Options.Misc.DefOptionsPage = CurrentPage;

            // The settings receive the result of RecodeOptions.CopyFrom, the same call InitOptions
            // uses to build the working object, and are then persisted.
            Settings.Default.Options = Ellemex.Recode.Helper.RecodeOptions.CopyFrom(Options);

            Settings.Default.Save();

            // Runs only after the settings have been saved.
            Ellemex.Recode.Helper.SubOptions.RecodeOptionsPerformance.ApplyCPUPerformanceValues();
        }


        #endregion //Misc Stuff

        #region Commands

        /// <summary>
        /// Each command property creates its RelayCommand on first access and returns the cached
        /// instance afterwards.
        /// </summary>
        public ICommand BrowseDefaultPathCommand
        {
            get
            {
                if (_browseDefaultPathCommand == null)
                {
                    _browseDefaultPathCommand = new RelayCommand((a) => BrowseForDefaultOutputPath());
                }
                return _browseDefaultPathCommand;
            }
        }

        public ICommand BrowseTempPathCommand
        {
            get
            {
                if (_browseTempPathCommand == null)
                {
                    _browseTempPathCommand = new RelayCommand((a) => BrowseForTempOutputPath());
                }
                return _browseTempPathCommand;
            }
        }

        public ICommand AddAudioLanguageCommand
        {
            get
            {
                if (_addAudioLanguageCommand == null)
                    _addAudioLanguageCommand = new RelayCommand((a) => AddAudioLanguage());
                return _addAudioLanguageCommand;
            }
        }
        public ICommand AddSubTitleLanguageCommand
        {
            get
            {
                if (_addSubTitleLanguageCommand == null)
                    _addSubTitleLanguageCommand = new RelayCommand((a) => AddSubtitleLanguage());
                return _addSubTitleLanguageCommand;
            }
        }

        /// <summary>
        /// CanExecute follows SelectedAvailableDevice, and that setter raises CanExecuteChanged on
        /// this command.
        /// </summary>
        public ICommand RemoveAvailableDeviceCommand
        {
            get
            {
                if (_removeAvailableDeviceCommand == null)
                    _removeAvailableDeviceCommand = new RelayCommand((a) => RemoveAvailableDevice(), (a) => SelectedAvailableDevice != null);
                return _removeAvailableDeviceCommand;
            }
        }

        /// <summary>
        /// CanExecute follows SelectedHiddenDevice, and that setter raises CanExecuteChanged on
        /// this command.
        /// </summary>
        public ICommand IncludeHiddenDeviceCommand
        {
            get
            {
                if (_includeHiddenDeviceCommand == null)
                    _includeHiddenDeviceCommand = new RelayCommand((a) => IncludeHiddenDevice(), (a) => SelectedHiddenDevice != null);
                return _includeHiddenDeviceCommand;
            }
        }

        public ICommand CreateNewDeviceCommand
        {
            get
            {
                if (_createNewDeviceCommand == null)
                    _createNewDeviceCommand = new RelayCommand((a) => CreateNewDevice());
                return _createNewDeviceCommand;
            }
        }
        /// <summary>
        /// Enabled only while a custom profile is selected; the SelectedCustomProfile setter
        /// refreshes this state.
        /// </summary>
        public ICommand CustomProfileCopyToDeviceCommand
        {
            get
            {
                if (_customProfileCopyToDeviceCommand == null)
                {
                    _customProfileCopyToDeviceCommand =
                        new RelayCommand((a) => CustomProfileCopyToDevice(),
                            (a) =>
                                SelectedCustomProfile != null);
                }
                return _customProfileCopyToDeviceCommand;
            }
        }

        /// <summary>
        /// Uses the same enable rule as copy-to-device. ExportCustomProfile also checks that the
        /// selected item has a profile.
        /// </summary>
        public ICommand CustomProfileExportCommand
        {
            get
            {
                if (_customProfileExportCommand == null)
                {
                    _customProfileExportCommand =
                        new RelayCommand((a) => ExportCustomProfile(),
                            (a) => SelectedCustomProfile != null);
                }
                return _customProfileExportCommand;
            }
        }



        /// <summary>
        /// Has no CanExecute; CreateCustomProfile returns early when no device is selected.
        /// </summary>
        public ICommand CreateCustomProfileCommand
        {
            get
            {
                if (_createCustomProfileCommand == null)
                    _createCustomProfileCommand =
                        new RelayCommand((a) => CreateCustomProfile());
                return _createCustomProfileCommand;
            }
        }

        /// <summary>
        /// Always enabled; DoImportCustomProfile reports missing devices as a failed import.
        /// </summary>
        public ICommand CustomProfileImportCommand
        {
            get
            {
                if (_customProfileImportCommand == null)
                {
                    _customProfileImportCommand =
                        new RelayCommand((a) => ImportCustomProfile());
                }
                return _customProfileImportCommand;
            }
        }

        #endregion //Commands

        #region Constructors

        /// <summary>
        /// Constructor, initializes the view-model from the stored options.
        /// </summary>
        public OptionsDialogVM()
        {
            //before initializing the option dialog we need to get the filename of the media browser (see JIRA issue SMMXP-2703), since the localization is based on this filename
            _appNameMediaBrowser = Utils.GetKwikMediaFileName();
            // Any non-empty media browser file name counts as installed.
            IsInstalledMediaBrowser = string.IsNullOrEmpty(_appNameMediaBrowser) ? false : true;
            if (IsInstalledMediaBrowser == true)
            {
                // LaunchWithMediaBrowser depends on the flag just set, so bindings are told to
                // reread it.
                ReportPropertyChanged("LaunchWithMediaBrowser");
            }
            // The starting page comes straight from the stored settings, before the working copy
            // is built.
            CurrentPage = Settings.Default.Options.Misc.DefOptionsPage;
            // The collections must exist before InitOptions, which clears and fills them.
            AvailableDevices = new ObservableCollection<MiniRecodeDevice>();
            CustomProfiles = new ObservableCollection<ProfileListItemWithDeleteButton>();

            Processors = new ObservableCollection<ProcessorInfo>();

            InitOptions();

            // Runs after InitOptions, because the language lists live in the working Options built
            // there. Reset is false because their items have no handlers yet.
            RegisterAudioListeItems(false);
            RegisterSubtitleLanguageListeItems(false);
        }

        #endregion //Constructors

        #region Additional Events

        /// <summary>
        /// Keeps the affinity mask in step with one processor's checkbox. Checking ORs in its bit,
        /// and unchecking XORs it, which clears a set bit. If the mask drops to zero, the processor
        /// is re-checked and its bit restored, so at least one stays enabled. Example: mask 2 with
        /// CPU 1 unchecked gives 0, so CPU 1 is re-enabled and the mask returns to 2. Re-checking
        /// re-enters this handler, which ORs the same bit again.
        /// </summary>
        void OnAllProcessorsStateChanged(object sender, EventArgs e)
        {
            if (sender is ProcessorInfo)
            {
                ProcessorInfo p = sender as ProcessorInfo;
                if (p.IsEnabled)
                {
                    Options.PerformanceOptions.ProcessorAffinityMask |= (uint)(1 << p.Index);
                }
                else
                {
                    Options.PerformanceOptions.ProcessorAffinityMask ^= (uint)(1 << p.Index);
                }
                if (Options.PerformanceOptions.ProcessorAffinityMask == 0)
                {
                    p.IsEnabled = true;
                    Options.PerformanceOptions.ProcessorAffinityMask |= (uint)(1 << p.Index);
                }
            }
            // AllProcessors is derived from the processor list, so its binding is refreshed after
            // every change.
            ReportPropertyChanged("AllProcessors");
        }

        /// <summary>
        /// Removes the audio language item whose delete button fired from the working list, found
        /// by its position.
        /// </summary>
        private void AudioLangListStateChanged(object sender, EventArgs e)
        {
            if (sender is StringListItemWithDeleteButton)
            {
                StringListItemWithDeleteButton deleteProfile = sender as StringListItemWithDeleteButton;
                if (deleteProfile != null)
                {
                    ObservableCollection<StringListItemWithDeleteButton> optionLangList = Options.OutputOptions.ListOfPreselectedLanguagesForAudio;
                    optionLangList.RemoveAt(optionLangList.IndexOf(deleteProfile));
                }
            }
        }

        /// <summary>
        /// Same removal as AudioLangListStateChanged, applied to the subtitle language list.
        /// </summary>
        private void SubtitleLangListStateChanged(object sender, EventArgs e)
        {
            if (sender is StringListItemWithDeleteButton)
            {
                StringListItemWithDeleteButton deleteProfile = sender as StringListItemWithDeleteButton;
                if (deleteProfile != null)
                {
                    ObservableCollection<StringListItemWithDeleteButton> optionLangList = Options.OutputOptions.ListOfPreselectedLanguagesForSubtitle;
                    optionLangList.RemoveAt(optionLangList.IndexOf(deleteProfile));
                }
            }
        }

        /// <summary>
        /// Refuses to delete a device that a job uses, showing a message. Otherwise it asks for
        /// confirmation, deletes the device in the job manager, removes the sender from the hidden
        /// and visible lists wherever present, and marks the device set dirty.
        /// </summary>
        public void CustomDevicveDeleteRequest(object sender, EventArgs e)
        {
            if (sender is MiniRecodeDevice)
            {
                string deviceName = ((MiniRecodeDevice)sender).Name;
                if (JobStack.IsDeviceInUse(deviceName))
                {
                    string settingInUseText = String.Format(StringLoader.LoadString("idsDlgDeleteCustomProfileOrDeviceInUse"), deviceName);
                    RecodeMessageBox.Show(settingInUseText, StringLoader.LoadString("idsDlgDeleteCustomProfileInUseCaption"));
                }
                else
                {
                    string content = String.Format(StringLoader.LoadString("idsDlgDeleteCustomDeviceContent"), deviceName);
                    if (RecodeMessageBox.ShowOkCancel(content, StringLoader.LoadString("idsDlgDeleteCustomDeviceTitle")))
                    {
                        //delete profile in JobManager as well, so it will be really deleted after closing the options dialog
                        JobStack.JobManager.DeleteDevice(JobStack.JobManager.GetDeviceByName(deviceName));
                        //remove hidden device from options if available
                        int index = Options.DevicesAndProfilesOptions.HiddenDevices.IndexOf(sender as MiniRecodeDevice);
                        // IndexOf looks for this sender instance, so a missing entry gives -1 and
                        // is skipped.
                        if (index >= 0)
                            Options.DevicesAndProfilesOptions.HiddenDevices.RemoveAt(index);
                        // remove available device from options
                        index = AvailableDevices.IndexOf(sender as MiniRecodeDevice);
                        if (index >= 0)
                            AvailableDevices.RemoveAt(index);
                        _profileAndDeviceDirty = true;
                    }
                }
            }
        }

        /// <summary>
        /// Deletes the profile whose delete button fired, which need not be the selected one. It
        /// requires some custom profile to be selected and refuses profiles used by a job. After
        /// confirmation the profile is removed from the job manager and the list, and the device
        /// set is marked dirty.
        /// </summary>
        private void CustomProfileListStateChanged(object sender, EventArgs e)
        {
            if (SelectedCustomProfile != null)
            {
                if (sender is ProfileListItemWithDeleteButton)
                {
                    // remove clicked profile from list
                    ProfileListItemWithDeleteButton deleteProfile = sender as ProfileListItemWithDeleteButton;
                    if (deleteProfile != null)
                    {
                        if (JobStack.IsProfileInUse(deleteProfile.Profile))
                        {
                            string settingInUseText = String.Format(StringLoader.LoadString("idsDlgDeleteCustomProfileOrDeviceInUse"), deleteProfile.Profile.ProfileName);
                            RecodeMessageBox.Show(settingInUseText, StringLoader.LoadString("idsDlgDeleteCustomProfileInUseCaption"));
                        }
                        else
                        {
                            string content = String.Format(StringLoader.LoadString("idsDlgDeleteCustomProfileContent"), deleteProfile.Profile.ProfileName);
                            if (RecodeMessageBox.ShowOkCancel(content, StringLoader.LoadString("idsDlgDeleteCustomProfileTitle")))
                            {
                                //delete profile in JobManager as well, so it will be really deleted after closing the options dialog
                                JobStack.JobManager.DeleteProfile(deleteProfile.Profile);
                                CustomProfiles.RemoveAt(CustomProfiles.IndexOf(deleteProfile));
                                _profileAndDeviceDirty = true;
                            }
                        }
                    }
                }
            }
        }
        #endregion //Additional Events

        #region DependencyProperty Callbacks

        /// <summary>
        /// Restoring the old value sets the property again and re-enters this callback with a
        /// non-empty value, so no loop occurs.
        /// </summary>
        private static void DefaultOutputPathPropertyChanged(DependencyObject sender, DependencyPropertyChangedEventArgs args)
        {
            OptionsDialogVM vm = sender as OptionsDialogVM;

            // Check to see if the new value is valid, if not restore the old value.
            if (string.IsNullOrEmpty(args.NewValue as string))
            {
                vm.DefaultOutputPath = args.OldValue as string;
            }
        }

        /// <summary>
        /// Same restore rule as the output path callback.
        /// </summary>
        private static void DefaultTempPathPropertyChanged(DependencyObject sender, DependencyPropertyChangedEventArgs args)
        {
            OptionsDialogVM vm = sender as OptionsDialogVM;

            // Check to see if the new value is valid, if not restore the old value.
            if (string.IsNullOrEmpty(args.NewValue as string))
            {
                vm.DefaultTempPath = args.OldValue as string;
            }
        }


        #endregion //DependencyProperty Callbacks

        #region Public Properties
        /// <summary>
        /// Raises change notification on every set, even when the value is unchanged.
        /// </summary>
        public OptionsPage CurrentPage
        {
            get { return _currentPage; }
            set
            {
                _currentPage = value;
                ReportPropertyChanged("CurrentPage");
            }
        }

        /// <summary>
        /// Null when no media browser is installed. Otherwise it inserts the media browser subtitle
        /// resource into the launch text.
        /// </summary>
        public string LaunchWithMediaBrowser
        {
            get
            {
                if (IsInstalledMediaBrowser == true)
                {
                    return string.Format(StringLoader.LoadString("idsLaunchWithMediaBrowser"), StringLoader.LoadString("idsMediaBrowserSubTitle"));
                }
                return null;
            }
        }

        /// <summary>
        /// Gets or sets the flag associated with all processors, not all the processors.  A
        /// more appropriate name would have been AllProcessorsSeleced, or HasSelectedAllProcessorsFlag,
        /// but we are trying to match the setting name in the options file.  The choice was
        /// OptionsPerformance.AllProcessors, or OptionsPerformance.HasSelectedAllProcessorsFlag.
        /// </summary>
        public bool AllProcessors
        {
            // True when no processor is disabled, which includes an empty list.
            get
            {
                var v = Processors.Where(p => p.IsEnabled == false).Count();
                return v > 0 ? false : true;
            }
            set
            {
                // Assigning false does nothing. Assigning true checks every processor, and each
                // change runs OnAllProcessorsStateChanged, which sets its bit.
                if (value == true && Processors != null)
                {
                    foreach (ProcessorInfo p in Processors)
                    {
                        p.IsEnabled = true;
                    }
                }
            }
        }

        /// <summary>
        /// The working copy that every page edits; it reaches the stored settings only through
        /// SaveOptions.
        /// </summary>
        public RecodeOptions Options { get; set; }
        public MiniRecodeDevice SelectedAvailableDevice
        {
            get
            {
                return _selectedAvailableDevice;
            }
            set
            {
                _selectedAvailableDevice = value;
                // Calls the command field directly, so RemoveAvailableDeviceCommand has been
                // created before the selection changes.
                _removeAvailableDeviceCommand.RaiseCanExecuteChanged();
            }
        }
        public MiniRecodeDevice SelectedHiddenDevice
        {
            get
            {
                return _selectedHiddenDevice;
            }
            set
            {
                _selectedHiddenDevice = value;
                // Calls the command field directly, like SelectedAvailableDevice.
                _includeHiddenDeviceCommand.RaiseCanExecuteChanged();
            }
        }

        public MiniRecodeDevice SelectedDeviceForCustomProfile
        {
            get
            {
                return _recodeDev;
            }
            set
            {
                _recodeDev = value;
                // Every assignment, even of the same device, reloads CustomProfiles and resets its
                // selection.
                SetCustomProfiles();
            }
        }

        public ProfileListItemWithDeleteButton SelectedCustomProfile
        {
            get
            {
                return _selectedCustomProfile;
            }
            set
            {
                _selectedCustomProfile = value;
                ReportPropertyChanged("SelectedCustomProfile");
                // The commands may not be created yet, so each one is refreshed only when it
                // exists.
                if (_customProfileCopyToDeviceCommand != null)
                {
                    _customProfileCopyToDeviceCommand.RaiseCanExecuteChanged();
                }
                if (_customProfileExportCommand != null)
                {
                    _customProfileExportCommand.RaiseCanExecuteChanged();
                }
            }
        }

        /// <summary>
        /// Written by CreateNewDeviceDlg, which receives this view model, and read by
        /// CreateNewDevice after the dialog closes.
        /// </summary>
        public string NewDeviceName { get; set; }
        public string SelectedDeviceForProfileCopyTo { get; set; }
        public ObservableCollection<string> AutoPlayers
        {
            get;
            set;
        }
        public string DefaultOutputPath
        {
            get { return (string)GetValue(DefaultOutputPathProperty); }
            set
            {
                SetValue(DefaultOutputPathProperty, value);
                // Mirrors the value into the working options right after the dependency value
                // changes.
                Options.Pathes.OutputPath = value;
            }
        }
        public string DefaultTempPath
        {
            get { return (string)GetValue(DefaultTempPathProperty); }
            set
            {
                // Null or empty values are ignored entirely here, leaving both the property and
                // the working path unchanged.
                if (!string.IsNullOrEmpty(value))
                {
                    SetValue(DefaultTempPathProperty, value);
                    Options.Pathes.TempPath = value;
                }
            }
        }

        public ObservableCollection<RecodeDevice> AllDevices
        {
            // A live view of the job manager's devices; SetCustomProfiles searches it by name.
            get { return JobStack.JobManager.AllDevices; }
        }

        public ObservableCollection<MiniRecodeDevice> AvailableDevices
        {
            // Created once in the constructor. Every later change edits that instance.
            get { return (ObservableCollection<MiniRecodeDevice>)GetValue(AvailableDevicesProperty); }
            set { SetValue(AvailableDevicesProperty, value); }
        }

        public ObservableCollection<ProfileListItemWithDeleteButton> CustomProfiles
        {
            get
            {
                return (ObservableCollection<ProfileListItemWithDeleteButton>)GetValue(CustomProfilesProperty);
            }
            set
            {
                SetValue(CustomProfilesProperty, value);
            }
        }

        /// <summary>
        /// Filled by InitOptions, one entry per logical processor, each watched for IsEnabled
        /// changes.
        /// </summary>
        public ObservableCollection<ProcessorInfo> Processors { get; set; }

        public bool IsInstalledMediaBrowser
        {
            get { return (bool)GetValue(IsInstalledMediaBrowserProperty); }
            set { SetValue(IsInstalledMediaBrowserProperty, value); }
        }

        #endregion Public Properties

        #region Private Properties/Methods/Commands

        /// <summary>
        /// Backing field for SelectedDeviceForCustomProfile.
        /// </summary>
        private MiniRecodeDevice _recodeDev;
        private ProfileListItemWithDeleteButton _selectedCustomProfile;

        //sync update of _appNameMediaBrowser and localized name (for more info see SMMXP-2703)
        private string _appNameMediaBrowser;

        /// <summary>
        /// Set by every device or profile change and cleared only by ApplyPermanentChanges.
        /// </summary>
        private bool _profileAndDeviceDirty;

        private OptionsPage _currentPage;

        /// <summary>
        /// Selected Available device from list.
        /// </summary>
        private MiniRecodeDevice _selectedAvailableDevice;

        /// <summary>
        /// Selected hidden device from list.
        /// </summary>
        private MiniRecodeDevice _selectedHiddenDevice;

        #endregion //Properties

        #region Commands Declarations

        // Commands
        private RelayCommand _browseDefaultPathCommand;
        /// <summary>
        /// Backing caches for the lazily created commands. The selection setters raise
        /// CanExecuteChanged through some of these fields.
        /// </summary>
        private RelayCommand _browseTempPathCommand;
        private RelayCommand _addAudioLanguageCommand;
        private RelayCommand _addSubTitleLanguageCommand;
        private RelayCommand _removeAvailableDeviceCommand;
        private RelayCommand _includeHiddenDeviceCommand;
        private RelayCommand _createNewDeviceCommand;
        private RelayCommand _customProfileCopyToDeviceCommand;
        private RelayCommand _customProfileExportCommand;
        private RelayCommand _createCustomProfileCommand;
        private RelayCommand _customProfileImportCommand;


        #endregion //Commands
    }
}
