namespace Ellemex.Recode.ViewModels
{
    /// <summary>
    /// The names of the views (and of the overlays of a job list) that the main window shows.
    /// </summary>
    public static class MainViewMode
    {
        public const string Home = "MainViewMode.Home";
        public const string DiscPlayback = "MainViewMode.DiscPlayback";
        public const string RipDvdCustomOverlay = "MainViewMode.RipDvdCustomOverlay";
        public const string RipDvdEntireDiscOverlay = "MainViewMode.RipDvdEntireDiscOverlay";
        public const string RipDvdMainMovieOverlay = "MainViewMode.RipDvdMainMovieOverlay";
        public const string RipDvdSeveralMainMoviesOverlay = "MainViewMode.RipDvdSeveralMainMoviesOverlay";
        public const string ProgressOverlay = "MainViewMode.ProgressOverlay";
    }
}
