/*
 * Multi-angle title node that adds no members of its own; it tags a PttBdItem as IMultiAngleTitle
 * and forwards constructor arguments unchanged.
 */
using System.Text;
using NMTTranscoderLib;
using Ellemex.Recode.CommonContracts;

namespace Ellemex.Recode.Encoding
{
    internal class PttBdMultiangleTitle : PttBdItem, IMultiAngleTitle 
    {
        #region Construction
        public PttBdMultiangleTitle(INMTranscoderItemConfigurator _configurator, PttItem parent, PttItem previous, int internalIndex)
                : base(_configurator, parent, previous, internalIndex)
        {
        }
        #endregion
    }
}
