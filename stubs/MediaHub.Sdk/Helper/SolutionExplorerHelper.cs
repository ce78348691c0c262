// Stand-in for the suite's host SDK (MediaHub.Sdk), which the first commit lacks.
// SolutionExplorerHelper: where the suite's shared parts are installed. The installer records the
// content folder (templates, menus) with the native Solution Explorer, which the stand-in does not
// have: the folder is unset (null, no content installed) until the host sets it.

namespace Elnolin.Sdk.Helper
{
    public static class SolutionExplorerHelper
    {
        public static string EllemexContentFolder { get; set; }
    }
}
