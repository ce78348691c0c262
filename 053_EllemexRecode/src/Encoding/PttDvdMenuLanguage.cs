/*
 * A DVD item for a menu language unit; it inherits compression and disable-strategy handling from
 * PttDvdItem and adds a Language property for IDvdMenuLanguageUnit.
 */
using Ellemex.Recode.CommonContracts;
using NMTTranscoderLib;
using NMCoFoundationLib;
using Ellemex.Recode.Helper;

namespace Ellemex.Recode.Encoding
{
    internal class PttDvdMenuLanguage : PttDvdItem, IDvdMenuLanguageUnit
    {
        public PttDvdMenuLanguage(INMTranscoderItemConfigurator configurator, PttItem parent, PttItem previous)
            : base(configurator, parent, previous)
        {
        }

        #region IDvdMenuLanguageUnit Members

        public string Language
        {
            get
            {
                return "TODO: Fix me";
            }
        }

        #endregion
    }
}
