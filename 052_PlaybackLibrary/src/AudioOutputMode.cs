/*
 * Lists the audio output modes taken by a player's SetAudioOutputMode, each with a fixed value
 * from 0 to 9.
 */
namespace PlaybackLibrary
{
    public enum AudioOutputMode
    {
        UseWindowsAudioSettings = 0,
        EllemexSurround20 = 1,
        DolbySurroundCompatible20 = 2,
        EllemexSurround51 = 3,
        DolbyProLogic51 = 4,
        EllemexSurround71 = 5,
        DolbyEX71 = 6,
        SPDIF = 7,
        Stereo = 8,
        Mono = 9
    }
}
