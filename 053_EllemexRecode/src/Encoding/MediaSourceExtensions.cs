/*
 * Extension helpers that query a media source's item tree by walking its descendants and filtering
 * them by interface type and enabled flag. They find title containers, count enabled audio and
 * subtitle streams, test a video stream's pixel shape, and fill audio settings from a profile.
 * Each call walks Descendants() again, so results always reflect the tree at call time.
 */
using System.Linq;
using System.Collections.Generic;
using Ellemex.Recode.CommonContracts;
using Ellemex.Recode.JobManager;

namespace Ellemex.Recode.Encoding
{
    public static class MediaSourceExtensions
    {
        public static IEnumerable<PttItem> MediaTitles(this IMediaSource mediaSource, bool onlySelected = false)
        {
            // DVD menus are stream containers too, so they are excluded explicitly; with
            // onlySelected true, disabled items are also dropped.
            return (from a in mediaSource.Descendants()
                    where (!onlySelected || a.Enabled) && a is IStreamContainer && !(a is IDvdMenu)
                    select a as PttItem);
        }

        public static int SelectedAudioTracks(this PttItem mediaItem)
        {
            return mediaItem.Descendants().Where(a => a is IAudioStream && a.Enabled).Count();
        }

        public static int SelectedSubtitles(this PttItem mediaItem)
        {
            return mediaItem.Descendants().Where(a => a is ISubtitleStream && a.Enabled).Count();
        }

        public static bool HasSquarePixels(this IVideoStream videoStream)
        {
            // Square pixels when width divided by height matches the aspect ratio within 0.01;
            // e.g. 1920x1080 gives 1.778 and passes at 16:9, while 720x576 gives 1.25 and fails at
            // 4:3 (1.333).
            return System.Math.Abs(videoStream.VideoResolution.Horizontal / (double) videoStream.VideoResolution.Vertical - videoStream.AspectRatio) < 0.01;
        }

        public static void SetDefaultAudioAttributes(this IMediaSource mediaSource, RecodeBaseProfile baseProfile,
                                                     bool forceUpdate)
        {
            if (mediaSource == null) return;
            if (baseProfile == null) return;
            if (baseProfile.VideoFormatID.ID == CommonContracts.Encoding.VideoEncoding.HEVC) // do not touch audio when profile is HEVC
                return;

            var audioStreams = mediaSource.Descendants().Where(a => a is IAudioStreamWithProfile).Select(a => a as IAudioStreamWithProfile).ToArray();
            foreach (var audioStream in audioStreams)
            {
                // Without forceUpdate, only streams whose audio format is still Unknown get the
                // profile's audio, so settings already chosen are kept.
                if (forceUpdate || audioStream.AudioAttributes.AudioFormatID.ID == CommonContracts.Encoding.AudioEncoding.Unknown)
                {
                    audioStream.AudioAttributes.CopyFrom(baseProfile.Audio);
                }
            }
        }
    }
}
