// Stand-in for the suite's sync engine library (SyncLibrary), which the first commit lacks.
// SyncEngineHelper: the sync engine's shared state; IsCanceled is set when the user cancels the
// running sync and cleared when the next one starts.

namespace SyncLibrary.Framework
{
    public sealed class SyncEngineHelper
    {
        private static readonly SyncEngineHelper instance = new SyncEngineHelper();

        private SyncEngineHelper()
        {
        }

        public static SyncEngineHelper Instance
        {
            get { return instance; }
        }

        public bool IsCanceled { get; set; }
    }
}
