using System.Collections.ObjectModel;
using Ellemex.Recode.CommonContracts;
using Ellemex.Recode.ViewModels;

namespace Ellemex.Recode.Helper.SubOptions
{
    /// <summary>
    /// Output options: the languages and audio format preselected on import, and the quality of
    /// shrunk DVDs.
    /// </summary>
    public class RecodeOptionsOutput
    {
        public RecodeOptionsOutput()
        {
            ListOfPreselectedLanguagesForAudio = new ObservableCollection<StringListItemWithDeleteButton>();
            ListOfPreselectedLanguagesForSubtitle = new ObservableCollection<StringListItemWithDeleteButton>();
            PreferedAudioFormat = AudioFormat.All;
            QualityOption = QualityDistribution.EvenQuality;
        }

        public ObservableCollection<StringListItemWithDeleteButton> ListOfPreselectedLanguagesForAudio { get; set; }
        public ObservableCollection<StringListItemWithDeleteButton> ListOfPreselectedLanguagesForSubtitle { get; set; }
        public bool PreselectFollowingLanguagesForAudio { get; set; }
        public bool PreselectFollowingLanguagesForSubtitle { get; set; }
        public AudioFormat PreferedAudioFormat { get; set; }

        /// <summary>
        /// Which titles of a shrunk DVD keep the most quality.
        /// </summary>
        public QualityDistribution QualityOption { get; set; }

        /// <summary>
        /// Whether the menus of a shrunk DVD are kept in their original quality.
        /// </summary>
        public bool KeepOriginalQuality { get; set; }
    }
}
