/*
 * Playback and editing outcomes: errors on starting playback, errors while running, a general
 * editing engine error, an editing engine loading success, and insufficient video memory.
 */
namespace Ellemex.Recode.Helper
{
    public enum PlaybackError
    {
        PlaybackStartFileNotFound,
        PlaybackStartFileLocked,
        PlaybackStartAccessDenied,
        PlaybackStartFileCorrupt,
        PlaybackStartNoAudioDevice,
        PlaybackRunningFileCorrupt,
        PlaybackRunningFileNotFound,
        GeneralEditingEngineError,
        EditingEngineFileLoadingSuccess,
        PlaybackRunningInsufficientVideoMemory
    }
}
