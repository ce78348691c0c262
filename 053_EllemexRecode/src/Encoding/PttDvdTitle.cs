/*
 * A DVD title: a stream container with no added behavior, marked as a title through IDvdTitle.
 */
using NMTTranscoderLib;
using Ellemex.Recode.CommonContracts;

namespace Ellemex.Recode.Encoding
{
    internal class PttDvdTitle : PttDvdStreamContainer, IDvdTitle
    {
        public PttDvdTitle(INMTranscoderItemConfigurator configurator, PttItem parent, PttItem previous)
            : base(configurator, parent, previous)
        {
        }
    }
}
