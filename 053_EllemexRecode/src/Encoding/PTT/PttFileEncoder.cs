/*
 * Builds a PTT encoder from a base profile's container, audio and video IDs, then replaces
 * TargetSize with an in-memory property fixed at 0.
 */
using System.Text;
using Ellemex.Recode.JobManager;

namespace Ellemex.Recode.Encoding.PTT
{
    public class PttFileEncoder: PttEncoder
    {
        public PttFileEncoder(RecodeBaseProfile baseProfile, int audioStreamCount) : base(PttProfileFactory.CreateProfile(baseProfile.ContainerID.ID, baseProfile.Audio.AudioFormatID.ID, baseProfile.VideoFormatID.ID), baseProfile, audioStreamCount)
        {
            TargetSize = new PttEncodingPropertyFake<long>(0);
        }
    }
}
