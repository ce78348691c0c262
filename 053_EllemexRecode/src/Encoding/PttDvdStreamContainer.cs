/*
 * A DVD item that holds streams and exposes them by kind; each stream property filters its
 * descendants by interface type through one generic helper.
 */
using Ellemex.Recode.CommonContracts;
using NMTTranscoderLib;
using System.Collections.Generic;
using System.Linq;

namespace Ellemex.Recode.Encoding
{
    internal class PttDvdStreamContainer : PttDvdItem, IStreamContainer
    {
        public PttDvdStreamContainer(INMTranscoderItemConfigurator configurator, PttItem parent, PttItem previous)
            : base(configurator, parent, previous)
        { }

        private IEnumerable<T> GetStreams<T>() where T : IItem
        {
            // A lazy query: the descendant walk reruns on every enumeration and includes both
            // enabled and disabled streams.
            return this.Descendants().Where(a => a is T).Select(a => (T)a);
        }

        public IEnumerable<IAudioStream> AudioStreams
        {
            get { return GetStreams<IAudioStream>(); }
        }

        public IEnumerable<IVideoStream> VideoStreams
        {
            get { return GetStreams<IVideoStream>(); }
        }

        public IEnumerable<ISubtitleStream> SubtitleStreams
        {
            get { return GetStreams<ISubtitleStream>(); }
        }
    }
}
