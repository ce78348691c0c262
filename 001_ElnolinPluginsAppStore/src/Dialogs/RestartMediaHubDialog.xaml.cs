using System.ComponentModel;
using System.Windows;

namespace Elnolin.Plugins.AppStore.Dialogs
{
    /// <summary>
    /// Asks the user to restart the application after a store product that needs it was installed:
    /// restart now (AppStoreViewModel.RestartNowCommand) or later (RestartLaterCommand). One dialog
    /// at a time; the caller's handler is told when it closes.
    /// </summary>
    public partial class RestartMediaHubDialog : Window
    {
        private static RestartMediaHubDialog current;

        public RestartMediaHubDialog()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Shows the dialog over the main window (modal) unless it is shown already.
        /// </summary>
        public static void ShowRestartDialog(CancelEventHandler closing)
        {
            if (current != null)
            {
                current.Activate();
                return;
            }

            var dialog = new RestartMediaHubDialog();
            Window owner = Application.Current != null ? Application.Current.MainWindow : null;
            if (owner != null && owner.IsLoaded)
            {
                dialog.Owner = owner;
            }

            if (closing != null)
            {
                dialog.Closing += closing;
            }

            dialog.Closed += (sender, e) => current = null;
            current = dialog;
            dialog.ShowDialog();
        }

        /// <summary>
        /// Closes the dialog if it is shown.
        /// </summary>
        public static void HideRestartDialog()
        {
            if (current != null)
            {
                current.Close();
            }
        }
    }
}
