namespace Ellemex.Recode.Views
{
    /// <summary>
    /// The list of the audio file conversion jobs being set up.
    /// </summary>
    public partial class TranscodeAudioJobListView : JobListViewBase<ViewModels.TranscodeAudioJobListVM>
    {
        public TranscodeAudioJobListView()
        {
            InitializeComponent();
        }
    }
}
