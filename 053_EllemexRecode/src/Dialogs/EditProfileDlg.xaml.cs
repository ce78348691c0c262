using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using Ellemex.Recode.JobManager;
using Ellemex.Framework.UXLibrary.Controls;
using Ellemex.Recode.ViewModels;
using Ellemex.Recode.Helper;
using Ellemex.Recode.Resources;
using Ellemex.Recode.CommonContracts;
using Ellemex.Recode.CommonContracts.Encoding;
using Ellemex.License;
using Ellemex.Recode.Encoding.PTT.Helpers;
using Ellemex.Recode.Properties;
using Ellemex.Recode.MediaInfo;


namespace Ellemex.Recode.Dialogs
{
	/// <summary>
	/// Interaktionslogik für EditProfileDlg.xaml
	/// </summary>
	public partial class EditProfileDlg : ToolWindow
	{
        #region Interface

        /// <summary>
        /// The created profile when the dlg ended with OK.
        /// If one changes the profile settings, one need a new profile for the device. It is saved as this.
        /// </summary>
        public RecodeBaseProfile CreatedProfile { get; private set; }
        /// <summary>
        /// The profile belongs to device. When one changes the profile twice (so that the profile-name should not be changed),
        /// we need to remember the last device, so that we can see if device changes (e.g. used profile becomes DVD => select DVD as device).
        /// </summary>
        public RecodeDevice DeviceForCreatedProfile { get; private set; }

        #endregion

        #region Internal

        // Member
        EditProfileVM _editProfileViewModel;
        /// <summary>
        /// Taken from the view model's job stack; OnSaveAs uses it to create the new profile.
        /// </summary>
        RecodeJobManager _jobManager;
        RecodeDevice _device;
        MediaSourceType _mediaSourceType;

        /// <summary>
        /// Initiates a new instance of EditProfileDlg.
        /// </summary>
        public EditProfileDlg(RecodeBaseProfile currentProfile, RecodeDevice device, IEncoder encoder, MediaSourceType mediaSourceType,
            IVideoMediaInfo mediaInfo = null, IMediaSource mediaSource = null, bool editExistingProfile = true)
        {
            InitializeComponent();

            Owner = Application.Current.MainWindow;
            _mediaSourceType = mediaSourceType;            

            // Without a profile or an encoder the window closes at once, leaving
            // _editProfileViewModel null.
            if (currentProfile == null || encoder == null)
            {
                this.Close();
                return;
            }

            _editProfileViewModel = new EditProfileVM(currentProfile, encoder, mediaInfo, mediaSource, editExistingProfile);
            _jobManager = _editProfileViewModel.JobStack.JobManager;
            _device = device;

            this.DataContext = _editProfileViewModel;
            this.Loaded += new RoutedEventHandler(self_Loaded);
            this.Unloaded += new RoutedEventHandler(self_Unloaded);
        }

        private void self_Loaded(object sender, RoutedEventArgs e)
        {
            if (_editProfileViewModel != null)
            {
                // Cleared once loading is complete, so only edits made after the window appears
                // count as changes.
                _editProfileViewModel.ProfileIsChanged = false;
            }
        }
        private void self_Unloaded(object sender, RoutedEventArgs e)
        {
            // Drops the window's event subscriptions and its binding to the view model before the
            // view model is told the view is gone.
            Loaded -= self_Loaded;
            Unloaded -= self_Unloaded;

            this.DataContext = null;

            if (_editProfileViewModel != null)
            {
                _editProfileViewModel.OnUnloaded();
            }
        }

        #endregion

        #region EventHandlers
        /// <summary>
        /// Applies the changes made in the dialog and close the dialog.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnOK(object sender, RoutedEventArgs e)
        {
            // The flag says something was touched; the IsEqualTo test against OriginalProfile then
            // skips the prompt when edits were reverted.
            if (_editProfileViewModel.ProfileIsChanged)
            {
                // if nothing was really changed, don't show the message box
                if (!_editProfileViewModel.CurrentProfile.IsEqualTo(_editProfileViewModel.OriginalProfile))
                {
                    bool userSaidNo = false;
                    // An empty ParentGUID selects the wording for a user profile; otherwise the
                    // custom-profile wording is used.
                    bool bUserProfile = string.IsNullOrEmpty(_editProfileViewModel.CurrentProfile.ParentGUID);
                    // When saving profiles is licensed the prompt is OK/Cancel; otherwise a Yes/No
                    // prompt with the "save to instead" text is shown.
                    if (_editProfileViewModel.IsSaveProfilesLicensed == RecodeLimitationState.LimOK)
                    {
                        // The setting is passed by reference so the checkbox can store the user's
                        // choice to skip this prompt.
                        if (!RecodeMessageBox.ShowOkCancelWithCheckbox(
                            StringLoader.LoadString(bUserProfile ? "idsEditProfileOK" : "idsEditCustomProfileOK"),
                            StringLoader.LoadString("idsEditProfileChangedDlgTitle"),
                            ref Settings.Default.Options.Warnings.QuietApplyProfileChange)
                            )
                        {
                            userSaidNo = true;
                        }
                    }
                    else
                    {
                        if (!RecodeMessageBox.ShowYesNo(
                            StringLoader.LoadString(bUserProfile ? "idsEditProfileSaveToInsteadOK" : "idsEditCustomProfileSaveToInsteadOK"),
                            StringLoader.LoadString("idsEditProfileChangedDlgTitle"),
                            ref Settings.Default.Options.Warnings.QuietApplyProfileChange)
                            )
                        {
                            userSaidNo = true;
                        }
                    }

                    if (userSaidNo)
                    {
                        // leave the dialog open, if the user doesn't want to quit.
                        return;
                    }
                }

                if (_editProfileViewModel != null)
                {
                    // false here, while OnSave passes true, which its doc comment describes as
                    // saving with overwrite.
                    _editProfileViewModel.UpdateProfile(false);
                }
            }

            this.Close();
        }

        /// <summary>
        /// Saves the profile, with overwrite
        /// </summary>
        /// <param name="sender">The object sending the event</param>
        /// <param name="e">The event arguments</param>
        private void OnSave(object sender, RoutedEventArgs e)
        {
            if (_editProfileViewModel != null)
            {
                // Updates the current profile and writes all profiles to XML; the dialog stays
                // open.
                _editProfileViewModel.UpdateProfile(true);
                _editProfileViewModel.SaveProfilesToXml();
            }
            _editProfileViewModel.ProfileIsChanged = false;
        }

        /// <summary>
        /// Takes back the edits not yet applied: the working copy becomes the profile edited again.
        /// </summary>
        private void OnReset(object sender, RoutedEventArgs e)
        {
            if (_editProfileViewModel != null)
            {
                _editProfileViewModel.UpdateCurrentProfile(_editProfileViewModel.OriginalProfile, true);
                _editProfileViewModel.ProfileIsChanged = false;
            }
        }

        private void OnSaveAs(object sender, RoutedEventArgs e)
        {
            // Consumes a license limitation; when that fails nothing is saved.
            if (!LicenseHelper.ConsumeLicenseLimitation(LicenseLimitationId.kSaveProfilesAs))
            {
                return;
            }

            // A local copy, since EnterProfileName may change the device by reference; _device
            // itself is not updated.
            RecodeDevice device = _device;

            string newProfileName = _editProfileViewModel.CurrentProfile.ProfileName;
            // A false return means the name entry was cancelled, so nothing is created or saved.
            if (!DeviceHelper.EnterProfileName(_mediaSourceType, ref newProfileName, ref device, true))
            {
                return;
            }

            RecodeBaseProfile profNew = _jobManager.GetNewProfile(newProfileName, _editProfileViewModel.CurrentProfile, device);
            if (profNew != null)
            {
                // Exposed to the caller together with the device chosen above; the new profile
                // then becomes OriginalProfile, the baseline for the comparison in OnOK.
                CreatedProfile = profNew;
                DeviceForCreatedProfile = device;

                // Set new original profile
                _editProfileViewModel.OriginalProfile.CopyFrom(CreatedProfile, true);
            }

            // Save profile to Xml-File
            _editProfileViewModel.SaveProfilesToXml();
            // The saved state now matches, so a following OK does not prompt again.
            _editProfileViewModel.ProfileIsChanged = false;
            _editProfileViewModel.EditProfileCaption = newProfileName;

            // Refresh the job presenter
            Locator.Instance.MasterVM.RefreshJobPresenter();
           
            // Update calculated values
            _editProfileViewModel.UpdateCurrentProfile(profNew, true);


            // If we just wanted to create a new profile, we can already close the dialog.
            if (!_editProfileViewModel.EditExistingProfile)
            {
                // When only creating a new profile the dialog ends here; when editing an existing
                // one it stays open.
                this.Close();
                return;
            }
        }

        /// <summary>
        /// A value typed into the editor has reached the working copy, so OnOK applies it.
        /// </summary>
        private void OnProfileEdited(object sender, DataTransferEventArgs e)
        {
            _editProfileViewModel.ProfileIsChanged = true;
        }

        private void OnShowItemMenusOnAlt(object sender, KeyEventArgs e)
        {
            // Alt key presses arrive as Key.System with the actual key in SystemKey, so only left
            // Alt opens the menu.
            if (e.SystemKey == Key.LeftAlt)
            {
                OnShowItemMenus(sender, e);
            }
        }

        private void OnShowItemMenus(object sender, RoutedEventArgs e)
        {
            btnSaveExt.ContextMenu.IsEnabled = true;
            // Placement is set explicitly because the menu is opened in code rather than by
            // right-clicking the button.
            btnSaveExt.ContextMenu.PlacementTarget = btnSaveExt;
            btnSaveExt.ContextMenu.Placement = System.Windows.Controls.Primitives.PlacementMode.Bottom;
            btnSaveExt.ContextMenu.IsOpen = true;
        }

        #endregion
    }
}
