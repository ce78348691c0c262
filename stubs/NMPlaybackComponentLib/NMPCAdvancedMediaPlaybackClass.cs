// Stand-in for the native playback engine's COM interop (NMPlaybackComponentLib), which the first commit lacks.
// NMPCAdvancedMediaPlaybackClass: the engine's playback object (content handler, setup, runtime and settings interfaces). Creating it fails like an unregistered class.
using System;

namespace NMPlaybackComponentLib
{
    public class NMPCAdvancedMediaPlaybackClass
    {
        public NMPCAdvancedMediaPlaybackClass()
        {
            throw PlaybackComponentNotAvailable.Create();
        }

        public object RequestSetupInterface(Guid riid)
        {
            throw PlaybackComponentNotAvailable.Create();
        }

        public object RequestRuntimeControlInterface(Guid riid)
        {
            throw PlaybackComponentNotAvailable.Create();
        }

        public object RequestSettingsInterface(Guid riid)
        {
            throw PlaybackComponentNotAvailable.Create();
        }

        public bool IsInterfaceSupported(Guid riid)
        {
            throw PlaybackComponentNotAvailable.Create();
        }

        public void CreateContentHandler(INMPCMediaSource source, INMPCMediaTarget target)
        {
            throw PlaybackComponentNotAvailable.Create();
        }

        public bool HasContentHandler()
        {
            throw PlaybackComponentNotAvailable.Create();
        }

        public void RemoveContentHandler()
        {
            throw PlaybackComponentNotAvailable.Create();
        }

        public void EndSetup()
        {
            throw PlaybackComponentNotAvailable.Create();
        }

        public void Shutdown()
        {
            throw PlaybackComponentNotAvailable.Create();
        }
    }
}
