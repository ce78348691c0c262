// Stand-in for the suite's host SDK (MediaHub.Sdk), which the first commit lacks.
// UXMessageBox: the host's message box in the WPF MessageBox form (text, caption, buttons, icon,
// default answer), shown through the suite's UX library message box (046's
// Ellemex.Framework.UXLibrary.MessageBox) over the application's main window.

using System.Windows;
using System.Windows.Media;
using Ellemex.Framework.UXLibrary.Dialogs;

namespace Elnolin.Sdk.Dialogs
{
    public static class UXMessageBox
    {
        public static MessageBoxResult Show(string messageBoxText)
        {
            return Show(messageBoxText, string.Empty, MessageBoxButton.OK);
        }

        public static MessageBoxResult Show(string messageBoxText, string caption, MessageBoxButton button)
        {
            return Show(messageBoxText, caption, button, null, MessageBoxResult.None);
        }

        public static MessageBoxResult Show(string messageBoxText, string caption, MessageBoxButton button, ImageSource icon, MessageBoxResult defaultResult)
        {
            var messageBox = new Ellemex.Framework.UXLibrary.MessageBox(messageBoxText, caption)
            {
                Icon = icon,
                Buttons = ToButtons(button),
                DefaultButton = ToButton(defaultResult),
            };
            return ToResult(messageBox.Show());
        }

        private static PredefinedButtonId[] ToButtons(MessageBoxButton button)
        {
            switch (button)
            {
                case MessageBoxButton.OKCancel:
                    return UseButtons.OkCancel;
                case MessageBoxButton.YesNo:
                    return UseButtons.YesNo;
                case MessageBoxButton.YesNoCancel:
                    return UseButtons.YesNoCancel;
                default:
                    return UseButtons.Ok;
            }
        }

        private static PredefinedButtonId? ToButton(MessageBoxResult result)
        {
            switch (result)
            {
                case MessageBoxResult.OK:
                    return PredefinedButtonId.Ok;
                case MessageBoxResult.Cancel:
                    return PredefinedButtonId.Cancel;
                case MessageBoxResult.Yes:
                    return PredefinedButtonId.Yes;
                case MessageBoxResult.No:
                    return PredefinedButtonId.No;
                default:
                    return null;
            }
        }

        /// <summary>
        /// The dialog closed by its close button answers Cancel.
        /// </summary>
        private static MessageBoxResult ToResult(PredefinedButtonId button)
        {
            switch (button)
            {
                case PredefinedButtonId.Ok:
                    return MessageBoxResult.OK;
                case PredefinedButtonId.Yes:
                    return MessageBoxResult.Yes;
                case PredefinedButtonId.No:
                    return MessageBoxResult.No;
                default:
                    return MessageBoxResult.Cancel;
            }
        }
    }
}
