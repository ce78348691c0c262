using System;
using System.Linq;
using System.Collections.Generic;
using Ellemex.Recode.CommonContracts;
using Ellemex.Recode.CommonContracts.Encoding;
using Ellemex.Recode.Encoding;

namespace Ellemex.Recode
{
    /// <summary>
    /// This class provides DVD specific methods.
    /// </summary>
    public class DvdHelper
    {
        /// <summary>
        /// Disables all subtitles, independent if they are enabled, except
        /// the first maxItemsToKeep subtitle streams.
        /// </summary>
        /// <param name="mediaTitle">The dvdtitle to modify.</param>
        /// <param name="maxItemsToKeep">Maximum number of subtitles to keep.</param>
        public static void RemoveSubtitlesAutomatically(PttItem mediaTitle, int maxItemsToKeep)
        {
            // Streams are taken in Descendants order, so "first" means tree order, not stream
            // index.
            foreach (var subtitle in mediaTitle.Descendants().Where(a => a is ISubtitleStream))
            {
                // Disabled subtitles neither use up the quota nor change.
                if (subtitle.Enabled)
                {
                    /// If the max. number of subtitles is reached
                    /// all other subtitles beeing disabled.
                    if (maxItemsToKeep == 0)
                    {
                        subtitle.Enabled = false;
                    }
                    else
                    {
                        // With maxItemsToKeep 2 and five enabled subtitles, the first two stay and
                        // the other three are disabled.
                        maxItemsToKeep--;
                    }
                }
            }
        }

        /// <summary>
        /// Disables all audiostreams, independent if they are enabled, except
        /// the first maxItemsToKeep audio streams.
        /// </summary>
        /// <param name="mediaTitle">The dvdtitle to modify.</param>
        /// <param name="maxItemsToKeep">Maximum number of audio streams to keep.</param>
        public static void RemoveAudiostreamsAutomatically(PttItem mediaTitle, int maxItemsToKeep)
        {
            // Only enabled audio streams count, sorted by Index so the lowest indexes are kept.
            IEnumerable<PttItem> audioStreams = mediaTitle.Descendants()
                .Where(x => x.Enabled == true &&
                x is IAudioStream &&
                x is PttItem)

                .OrderBy(x => (x as PttItem).Index)
                .Select(x => x as PttItem);

            foreach (var audio in audioStreams)
            {
                // A negative maxItemsToKeep never reaches zero, so nothing gets disabled.
                if (maxItemsToKeep == 0)
                {
                    audio.Enabled = false;
                }
                else
                {
                    maxItemsToKeep--;
                }
            }
        }
    }
}
