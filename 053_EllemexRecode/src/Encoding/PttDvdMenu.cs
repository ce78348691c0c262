/*
 * Marks a DVD title as a menu; it behaves as a title, but MediaTitles skips it because it
 * implements IDvdMenu.
 */
using NMTTranscoderLib;
using Ellemex.Recode.CommonContracts;
using NMCoFoundationLib;

namespace Ellemex.Recode.Encoding
{
    internal class PttDvdMenu : PttDvdTitle, IDvdMenu
    {
        public PttDvdMenu(INMTranscoderItemConfigurator configurator, PttItem parent, PttItem previous)
            : base(configurator, parent, previous)
        {
        }
    }
}
