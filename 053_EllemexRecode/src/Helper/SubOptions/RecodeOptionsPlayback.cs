/*
 * Playback settings whose constructor starts Volume at 1 and Mute off.
 */
namespace Ellemex.Recode.Helper.SubOptions
{
    public class RecodeOptionsPlayback
    {
        public RecodeOptionsPlayback()
        {
            Volume = 1;
            Mute = false;
        }

        public double Volume { get; set; }

        public bool Mute { get; set; }
    }
}
