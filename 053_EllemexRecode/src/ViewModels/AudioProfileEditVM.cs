using Ellemex.Recode.CommonContracts;
using Ellemex.Recode.CommonContracts.Encoding;
using Ellemex.Recode.JobManager;

namespace Ellemex.Recode.ViewModels
{
    /// <summary>
    /// A row of the audio stream list of a job: the stream, its own audio settings (for streams
    /// that have them) with the encoder that offers their values, and whether the row is opened
    /// for editing.
    /// </summary>
    public class AudioProfileEditVM : ViewModelBase
    {
        private bool _isAudioEditingExpanded;

        public AudioProfileEditVM(RecodeBaseProfile baseProfile, IAudioEncoder encoder, IAudioStream audioStream)
        {
            BaseProfile = baseProfile;
            Encoder = encoder;
            AudioStream = audioStream;
        }

        public RecodeBaseProfile BaseProfile { get; private set; }

        /// <summary>
        /// The audio encoder of the job; null where the stream is copied unchanged (DVD output).
        /// </summary>
        public IAudioEncoder Encoder { get; private set; }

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
