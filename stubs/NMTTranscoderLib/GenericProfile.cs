// Stand-in for the native transcoder's COM interop (NMTTranscoderLib, the "PTT" engine), which the first commit lacks.
// GenericProfile: a profile of the plain engine: a general, a video and one property container per audio
// stream, each keeping the values set on it. An audio profile type ("NMT.ProfileType.Audio.*") holds one audio
// stream and no video; any other type holds a video stream and as many audio (8) and subpicture (32) streams as
// a DVD-Video title. A profile starts with one audio stream.
using System.Collections.Generic;

namespace NMTTranscoderLib
{
    internal class GenericProfile : INMTranscoderProfileGeneric
    {
        private readonly ProfilePropertyContainer _general = new ProfilePropertyContainer();
        private readonly ProfilePropertyContainer _video = new ProfilePropertyContainer();
        private readonly List<ProfilePropertyContainer> _audio = new List<ProfilePropertyContainer> { new ProfilePropertyContainer() };
        private readonly bool _isAudio;

        public GenericProfile(string type)
        {
            Type = type;
            _isAudio = type != null && type.StartsWith("NMT.ProfileType.Audio.", System.StringComparison.Ordinal);
        }

        public string Type { get; private set; }

        public INMProfilePropertyContainer PropertyContainer
        {
            get { return _general; }
        }

        public INMProfilePropertyContainer get_VideoPropertyContainer(int index)
        {
            if (index < 0 || index >= SupportedVideoStreamCount)
            {
                throw EngineError.InvalidArgument("The profile has no video stream " + index + ".");
            }
            return _video;
        }

        public INMProfilePropertyContainer get_AudioPropertyContainer(int index)
        {
            if (index < 0 || index >= _audio.Count)
            {
                throw EngineError.InvalidArgument("The profile has no audio stream " + index + ".");
            }
            return _audio[index];
        }

        public void AddAudioStream()
        {
            if (_audio.Count >= SupportedAudioStreamCount)
            {
                throw EngineError.InvalidArgument("The profile holds no more audio streams.");
            }
            _audio.Add(new ProfilePropertyContainer());
        }

        public int CurrentAudioStreamCount
        {
            get { return _audio.Count; }
        }

        public int SupportedAudioStreamCount
        {
            get { return _isAudio ? 1 : 8; }
        }

        public int SupportedVideoStreamCount
        {
            get { return _isAudio ? 0 : 1; }
        }

        public int SupportedSubpictureStreamCount
        {
            get { return _isAudio ? 0 : 32; }
        }
    }
}
