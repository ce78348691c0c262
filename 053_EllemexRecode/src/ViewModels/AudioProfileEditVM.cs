using Ellemex.Recode.CommonContracts;
using Ellemex.Recode.CommonContracts.Encoding;
using Ellemex.Recode.JobManager;

namespace Ellemex.Recode.ViewModels
{
    /// <summary>
    /// A row of the audio stream list of a job: the stream, its own audio settings (for streams
    /// that have them), and whether the row is opened for editing.
    /// </summary>
    public class AudioProfileEditVM : ViewModelBase
    {
        private bool _isAudioEditingExpanded;

        public AudioProfileEditVM(RecodeBaseProfile baseProfile, IAudioEncoder encoder, IAudioStream audioStream)
        {
            AudioStream = audioStream;
        }

        public IAudioStream AudioStream { get; private set; }

        /// <summary>
        /// The stream's own audio settings; null for a stream without them.
        /// </summary>
        public ProfileAudioAttributes AudioAttributes
        {
            get
            {
                var withProfile = AudioStream as IAudioStreamWithProfile;
                return withProfile != null ? withProfile.AudioAttributes : null;
            }
        }

        public bool IsAudioEditingExpanded
        {
            get { return _isAudioEditingExpanded; }
            set
            {
                _isAudioEditingExpanded = value;
                ReportPropertyChanged("IsAudioEditingExpanded");
            }
        }
    }
}
