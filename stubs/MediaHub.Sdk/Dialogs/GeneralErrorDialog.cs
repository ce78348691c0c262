// Stand-in for the suite's host SDK (MediaHub.Sdk), which the first commit lacks.
// GeneralErrorDialog: tells the user that a job ended with errors: the text, and when asked for,
// the list of the failed items under it (a plain message box here).

using System.Collections.Generic;
using System.Linq;
using System.Windows;

namespace Elnolin.Sdk.Dialogs
{
    public static class GeneralErrorDialog
    {
        public static void Show(IList<ErrorItem> errors, string title, string text, bool showErrorList)
        {
            var message = text;
            if (showErrorList && errors != null && errors.Count > 0)
            {
                message += "\n\n" + string.Join("\n", errors.Select(error => error.ErrorMessage));
            }

            UXMessageBox.Show(message, title, MessageBoxButton.OK);
        }
    }
}
