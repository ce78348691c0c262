namespace Ellemex.Recode.JobManager
{
    /// <summary>
    /// An audio stream that carries its own audio settings of the output.
    /// </summary>
    public interface IAudioStreamWithProfile
    {
        ProfileAudioAttributes AudioAttributes { get; set; }
    }
}
