/*
 * Exposes a node's direct children grouped by stream kind. Each property filters ImmediateChildren
 * by interface type.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;
using NMTTranscoderLib;
using Ellemex.Recode.CommonContracts;

namespace Ellemex.Recode.Encoding
{
    internal class PttBdStreamContainer : PttBdItem, IStreamContainer
    {
        public PttBdStreamContainer(INMTranscoderItemConfigurator _configurator, PttItem parent, PttItem previous, int internalIndex) : base(_configurator, parent, previous, internalIndex)
        {
        }

        #region IStreamContainer

        /// <summary>
        /// Deferred query: the children are read again on every enumeration, and children that
        /// implement none of the three interfaces are skipped.
        /// </summary>
        IEnumerable<T> GetStreams<T>()
        {
            return from c in this.ImmediateChildren() where c is T select (T)c;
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

        #endregion
    }
}
