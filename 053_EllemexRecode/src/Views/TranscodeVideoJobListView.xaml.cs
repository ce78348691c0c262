namespace Ellemex.Recode.Views
{
    /// <summary>
    /// The list of the video file conversion jobs being set up.
    /// </summary>
    public partial class TranscodeVideoJobListView : JobListViewBase<ViewModels.TranscodeVideoJobListVM>
    {
        public TranscodeVideoJobListView()
        {
            InitializeComponent();
        }
    }
}
