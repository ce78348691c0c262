namespace Ellemex.Recode.Helper
{
    /// <summary>
    /// Scan progress timings in milliseconds: a delay before showing the dialog, then the update
    /// interval.
    /// </summary>
    internal static class Constants
    {
        public const int scanWaitBeforeProgressDlg = 1000;
        public const int scanProgressUpdateInterval = 300;
    }
}
