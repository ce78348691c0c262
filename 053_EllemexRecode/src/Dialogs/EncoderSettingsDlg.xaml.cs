using System.Windows;
using Ellemex.Framework.UXLibrary.Controls;
using Ellemex.Recode.ViewModels;

namespace Ellemex.Recode.Dialogs
{
    /// <summary>
    /// Interaction logic for EncoderSettingsDlg.
    /// </summary>
    public partial class EncoderSettingsDlg : ToolWindow
    {
        /// <summary>
        /// Gets the view model for encoder settings.
        /// </summary>
        public EncoderSettingsVM EncoderSettingsVM { get; private set; }
        /// <summary>
        /// Initiates a new instance of EncoderSettingsDlg.
        /// </summary>
        /// <param name="editProfileVM">
        /// The view model of the profile for which the encoder settings should be changed.
        /// </param>
        public EncoderSettingsDlg(EditProfileVM editProfileVM)
        {
            InitializeComponent();
            // The settings view model is built from the profile's view model, so it works on that
            // profile.
            EncoderSettingsVM = new EncoderSettingsVM(editProfileVM);
            DataContext = EncoderSettingsVM;
        }

        #region EventHandlers

        private void OnOK(object sender, RoutedEventArgs e)
        {
            // Cancel closes through IsCancel without calling OnOK on the view model.
            EncoderSettingsVM.OnOK();
            Close();
        }

        #endregion
    }
}
