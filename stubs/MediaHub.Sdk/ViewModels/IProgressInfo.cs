// Stand-in for the suite's host SDK (MediaHub.Sdk), which the first commit lacks.
// IProgressInfo: a running job as the host's progress area shows it: title, details, total
// progress and remaining time, and the command to cancel it.

using System;
using System.Windows.Input;

namespace Elnolin.Sdk.ViewModels
{
    public interface IProgressInfo
    {
        string Description { get; }

        string ProgressDetails { get; }

        int TotalProgress { get; }

        TimeSpan TotalRemainTime { get; }

        bool IsIndeterminate { get; }

        ICommand CancelCommand { get; }
    }
}
