/*
 * Disc import task for the BD media source type; ImportDiscBase supplies the command, gated by the
 * ImportBDVr limitation and the licensed flag.
 */
using Ellemex.License;
using Ellemex.Recode.CommonContracts;
using Ellemex.Recode.Resources;

namespace Ellemex.Recode.Helper.TaskGroupsForQuickAccess.TasksForRecodeVideoDiscs
{
    public class ImportBD : ImportDiscBase
    {
        public ImportBD(bool licensed)
            : base("idsImportBD", "idsImportBDTooltip", MediaSourceType.BD, LicenseLimitationId.ImportBDVr, licensed)
        {
        }
    }
}
