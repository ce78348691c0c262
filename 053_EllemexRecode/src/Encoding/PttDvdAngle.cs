/*
 * Represents a DVD angle as a stream container node, built from a configurator with parent and
 * previous items.
 */
using System.Text;
using NMTTranscoderLib;
using Ellemex.Recode.CommonContracts;

namespace Ellemex.Recode.Encoding
{
    class PttDvdAngle : PttDvdStreamContainer, IDvdAngle
    {
        public PttDvdAngle(INMTranscoderItemConfigurator configurator, PttItem parent, PttItem previous) :
            base(configurator, parent, previous) { }
    }
}
