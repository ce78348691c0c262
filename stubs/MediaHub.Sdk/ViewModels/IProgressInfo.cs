// Stand-in for the suite's host SDK (MediaHub.Sdk), which the first commit lacks.
// IProgressInfo: a running job as the host's progress area shows it: title, details, total
// progress and remaining time, and the commands to cancel it or go back to it.

using System;
using System.Windows.Input;

namespace Elnolin.Sdk.ViewModels
{
    public interface IProgressInfo
    {
        string Description { get; }

        string ProgressDetails { get; }

        int TotalProgress { get; }

        bool HasTotalRemainTime { get; }

        TimeSpan TotalRemainTime { get; }

        bool IsIndeterminate { get; }

        string ProgressBubble { get; }

        bool IsCancelButtonHidden { get; }

        bool IsSuccessfullyDone { get; }

        ICommand CancelCommand { get; }

        ICommand GoBackCommand { get; }
    }
}
