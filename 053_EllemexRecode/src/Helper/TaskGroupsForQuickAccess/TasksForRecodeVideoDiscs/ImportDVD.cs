/*
 * Home-view task for importing a DVD, which passes the DVD media type, the DvdRipping limitation
 * and the licensed flag to ImportDiscBase.
 */
using Ellemex.Recode.CommonContracts;
using Ellemex.License;

namespace Ellemex.Recode.Helper.TaskGroupsForQuickAccess.TasksForRecodeVideoDiscs
{
    public class ImportDVD : ImportDiscBase
    {
        public ImportDVD(bool licensed)
            : base("idsImportDVD", "idsImportDVDTooltip", MediaSourceType.DVD, LicenseLimitationId.DvdRipping, licensed)
        { }
    }
}
