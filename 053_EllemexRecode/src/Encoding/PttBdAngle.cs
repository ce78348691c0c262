/*
 * Angle node that is a PttBdTitle in every respect; its constructor only forwards its arguments to
 * the base.
 */
using System.Text;
using NMTTranscoderLib;
using Ellemex.Recode.CommonContracts;

namespace Ellemex.Recode.Encoding
{
    internal class PttBdAngle : PttBdTitle 
    {
        public PttBdAngle(INMTranscoderItemConfigurator _configurator, PttItem parent, PttItem previous, int internalIndex) : base(_configurator, parent, previous, internalIndex)
        {
        }
    }
}
