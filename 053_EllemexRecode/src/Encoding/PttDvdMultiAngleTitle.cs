/*
 * Represents a DVD title that has several angles; it adds no members and inherits all item
 * behaviour from its base.
 */
using System.Text;
using Ellemex.Recode.CommonContracts;
using NMTTranscoderLib;

namespace Ellemex.Recode.Encoding
{
    class PttDvdMultiAngleTitle : PttDvdItem, IMultiAngleTitle
    {
        public PttDvdMultiAngleTitle(INMTranscoderItemConfigurator _configurator, PttItem parent, PttItem previous) :
            base(_configurator, parent, previous) { }

    }
}
