// Stand-in for the suite's host SDK (MediaHub.Sdk), which the first commit lacks.
// ErrorItem: one line of the list GeneralErrorDialog shows.

namespace Elnolin.Sdk.Dialogs
{
    public class ErrorItem
    {
        public string ErrorMessage { get; set; }
    }
}
