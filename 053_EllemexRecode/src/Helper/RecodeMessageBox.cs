using Ellemex.Framework.UXLibrary;
using Ellemex.Framework.UXLibrary.Dialogs;
using Ellemex.Framework.Wpf;
using Ellemex.Recode.Resources;
using System.Windows;
using MessageBox = Ellemex.Framework.UXLibrary.MessageBox;

namespace Ellemex.Recode.Helper
{
    /// <summary>
    /// The RecodeMessageBox class provides static methods for showing commonly used Ellemex Recode MessageBoxes
    /// </summary>
    internal class RecodeMessageBox
    {
        /// <summary>
        /// Displays a Ok only MessageBox.
        /// </summary>
        /// <param name="message">the message to be shown.</param>
        /// <param name="caption">the caption of the message box.</param>
        /// <param name="Parent">the parent window of the message box. Default is the MainWindow.</param>
        public static void Show(string message, string caption, Window Parent = null)
        {
            // A null parent falls back to the application's main window as owner.
            Window Owner = Parent == null ? EllemexApplication.Current.MainWindow : Parent;
            MessageBox.Show(message, caption, Owner);
        }

        /// <summary>
        /// Displays a Ok only MessageBox.
        /// </summary>
        /// <param name="messageKey">the string of the message to be shown.</param>
        /// <param name="captionKey">the string of the caption of the message box.</param>
        /// <param name="Parent">the parent window of the message box. Default is the MainWindow.</param>
        public static void ShowLocalized(string messageKey, string captionKey, Window Parent = null)
        {
            // Both keys are resolved through the string loader before the box is shown.
            Window Owner = Parent == null ? EllemexApplication.Current.MainWindow : Parent;
            MessageBox.Show(StringLoader.LoadString(messageKey), StringLoader.LoadString(captionKey), Owner);
        }

        /// <summary>
        /// Displays a YesNo MessageBox and returns the boolean value, whether the YesButton was selected.
        /// </summary>
        /// <param name="message">the message to be shown.</param>
        /// <param name="caption">the caption of the message box.</param>
        /// <param name="defButton">the default button.</param>
        /// <param name="Parent">the parent window of the message box. Default is the MainWindow.</param>
        /// <returns>whether the YesButton was selected.</returns>
        public static bool ShowYesNo(string message, string caption, PredefinedButtonId defButton = PredefinedButtonId.No, Window Parent = null)
        {
            Window Owner = Parent == null ? EllemexApplication.Current.MainWindow : Parent;
            // Defaults to No so that pressing Enter without choosing does not confirm.
            MessageBox m = new MessageBox(message, caption)
            {
                Buttons = new PredefinedButtonId[] { PredefinedButtonId.Yes, PredefinedButtonId.No },
                DefaultButton = defButton,
                Owner = Owner
            };
            var result = m.Show();
            // Closing the box any way other than Yes counts as false.
            return (result == PredefinedButtonId.Yes);
        }

        /// <summary>
        /// Displays a YesNo MessageBox and returns the boolean value, whether the YesButton was selected.
        /// </summary>
        /// <param name="message">the message to be shown.</param>
        /// <param name="caption">the caption of the message box.</param>
        /// <param name="neverShowAgainProperty">a reference to the neverShowAgain property.
        /// if the neverShowAgain property is true, return true and show nothing.</param>
        /// <param name="Parent">the parent window of the message box. Default is the MainWindow.</param>
        /// <returns>whether the YesButton was selected.</returns>
        public static bool ShowYesNo(string message, string caption, ref bool neverShowAgainProperty, Window Parent = null)
        {
            // Once the user has opted out, the question is skipped and treated as answered Yes.
            if (neverShowAgainProperty)
                return true;

            // The dialog edits a local copy because a ref parameter cannot be captured by the
            // lambdas below.
            bool neverShowAgain = neverShowAgainProperty;

            Window Owner = Parent == null ? EllemexApplication.Current.MainWindow : Parent;

            MessageBox m = new MessageBox(message, caption)
            {
                Buttons = new PredefinedButtonId[] { PredefinedButtonId.Yes, PredefinedButtonId.No },
                DefaultButton = PredefinedButtonId.No,
                NeverShowThisAgain = NeverShowThisAgain.FromCallbacks(() => { return neverShowAgain; }, v => { neverShowAgain = v; }),
                Owner = Owner
            };

            var result = m.Show();
            var isYes = result == PredefinedButtonId.Yes;
            // The checkbox choice is kept only on Yes, so ticking it and answering No leaves the
            // caller's flag unchanged and the question returns next time.
            if (isYes)
            {
                neverShowAgainProperty = neverShowAgain;
            }
            return isYes;
        }

        /// <summary>
        /// Displays a OkCancel MessageBox and returns the boolean value, whether the OkButton was selected.
        /// </summary>
        /// <param name="message">the message to be shown.</param>
        /// <param name="caption">the caption of the message box.</param>
        /// <param name="defButton">the default button.</param>
        /// <param name="Parent">the parent window of the message box. Default is the MainWindow.</param>
        /// <returns>whether the OkButton was selected.</returns>
        public static bool ShowOkCancel(string message, string caption, PredefinedButtonId defButton = PredefinedButtonId.Cancel, Window Parent = null)
        {
            Window Owner = Parent == null ? EllemexApplication.Current.MainWindow : Parent;

            MessageBox m1 = new MessageBox(message, caption)
            {
                Buttons = new PredefinedButtonId[] { PredefinedButtonId.Ok, PredefinedButtonId.Cancel },
                DefaultButton = defButton,
                Owner = Owner
            };
            var result = m1.Show();
            return result == PredefinedButtonId.Ok;
        }

        /// <summary>
        /// Displays a OkCancel MessageBox and returns the boolean value, whether the OkButton was selected.
        /// </summary>
        /// <param name="message">the message to be shown.</param>
        /// <param name="caption">the caption of the message box.</param>
        /// <param name="neverShowAgainProperty">a reference to the neverShowAgain property.
        /// if the neverShowAgain property is true, return true and show nothing.</param>
        /// <param name="defButton">the default button.</param>
        /// <param name="Parent">the parent window of the message box. Default is the MainWindow.</param>
        /// <returns>whether the OkButton was selected.</returns>
        public static bool ShowOkCancelWithCheckbox(string message, string caption, ref bool neverShowAgainProperty, PredefinedButtonId defButton = PredefinedButtonId.Cancel, Window Parent = null)
        {
            // An opted-out user gets true without seeing the dialog, as if OK had been pressed.
            if (neverShowAgainProperty)
                return true;

            // A local copy is needed because a ref parameter cannot be captured in the callbacks.
            bool neverShowAgain = neverShowAgainProperty;

            Window Owner = Parent == null ? EllemexApplication.Current.MainWindow : Parent;

            MessageBox m = new MessageBox(message, caption)
            {
                Buttons = new PredefinedButtonId[] { PredefinedButtonId.Ok, PredefinedButtonId.Cancel },
                DefaultButton = defButton,
                NeverShowThisAgain = NeverShowThisAgain.FromCallbacks(() => { return neverShowAgain; }, v => { neverShowAgain = v; }),
                Owner = Owner
            };

            var result = m.Show();
            var isOK = result == PredefinedButtonId.Ok;
            // The checkbox state is written back only when OK is chosen; Cancel discards it.
            if (isOK)
            {
                neverShowAgainProperty = neverShowAgain;
            }
            return isOK;
        }

        /// <summary>
        /// Displays a OkCancel MessageBox and returns the boolean value, whether the OkButton was selected.
        /// </summary>
        /// <param name="messageKey">the string of the message to be shown.</param>
        /// <param name="captionKey">the string of the caption of the message box.</param>
        /// <param name="defButton">the default button.</param>
        /// <param name="Parent">the parent window of the message box. Default is the MainWindow.</param>
        /// <returns>whether the OkButton was selected.</returns>
        public static bool ShowOkCancelLocalized(string messageKey, string captionKey, PredefinedButtonId defButton = PredefinedButtonId.Cancel, Window Parent = null)
        {
            // A null parent is passed through so ShowOkCancel picks the main window as owner.
            return ShowOkCancel(StringLoader.LoadString(messageKey), StringLoader.LoadString(captionKey), defButton, Parent);
        }
    }
}
