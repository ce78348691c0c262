/*
 * A file item that holds streams and exposes its audio and subtitle descendants by interface type;
 * its video list is always empty because the VideoStreams getter yields nothing.
 */
using Ellemex.Recode.CommonContracts;
using Ellemex.Framework.SmmContracts;
using System.Collections.Generic;
using System.Linq;
using NMTTranscoderLib;

namespace Ellemex.Recode.Encoding
{
    internal class PttFileStreamContainer : PttFileItem, IStreamContainer
    {
        public PttFileStreamContainer(IPropertyContainer streamMetaData, INMTranscoderItemConfigurator configurator,
                                          PttFileItem parent, PttFileItem previous, string uniqueId)
            : base(streamMetaData, configurator, parent, previous, uniqueId)
        {
        }

        #region IStreamContainer Members

        public IEnumerable<IAudioStream> AudioStreams
        {
            get { return this.Descendants().Where(a => a is IAudioStream).Select(a => (IAudioStream) a); }
        }

        public IEnumerable<IVideoStream> VideoStreams
        {
            // An iterator with no elements, so callers get an empty sequence and never null.
            get { yield break; }
        }

        public IEnumerable<ISubtitleStream> SubtitleStreams
        {
            get { return this.Descendants().Where(a => a is ISubtitleStream).Select(a => (ISubtitleStream)a); }
        }

        #endregion
    }
}
