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

        /// <summary>
        /// How the transcoder saves and loads the analysis of a DVD (see DvdAnalysis).
        /// </summary>
        public const string ContainerSerializationType = "NMT.SerializationType.Container";
    }
}
