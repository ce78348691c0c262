/*
 * Ready-made id sets for PredefinedButtons; the array order is the order in which the buttons are
 * added to the dialog.
 */
using System.Windows.Controls;

namespace Ellemex.Framework.UXLibrary.Dialogs
    {
    public static class UseButtons
        {
        /// <summary>
        /// Each field is one shared array, so writing to an element changes it for every dialog
        /// given that field afterwards.
        /// </summary>
        public static readonly PredefinedButtonId[] Ok = { PredefinedButtonId.Ok };
        public static readonly PredefinedButtonId[] OkCancel = { PredefinedButtonId.Ok, PredefinedButtonId.Cancel };
        public static readonly PredefinedButtonId[] CancelTryContinue = { PredefinedButtonId.Cancel, PredefinedButtonId.TryAgain, PredefinedButtonId.Continue };
        public static readonly PredefinedButtonId[] RetryCancel = { PredefinedButtonId.Retry, PredefinedButtonId.Cancel };
        public static readonly PredefinedButtonId[] YesNo = { PredefinedButtonId.Yes, PredefinedButtonId.No };
        public static readonly PredefinedButtonId[] YesNoCancel = { PredefinedButtonId.Yes, PredefinedButtonId.No, PredefinedButtonId.Cancel };
        }
    }
