namespace Ellemex.Recode.ViewModels
{
    /// <summary>
    /// Preview of a Blu-ray or AVCHD title of a rip job; it plays like a file's preview (VideoPlaybackVM).
    /// </summary>
    public sealed class BDPlaybackVM : VideoPlaybackVM
    {
        protected override string JobListView
        {
            get { return "MainViewMode.BDDiscRippingJobs"; }
        }
    }
}
