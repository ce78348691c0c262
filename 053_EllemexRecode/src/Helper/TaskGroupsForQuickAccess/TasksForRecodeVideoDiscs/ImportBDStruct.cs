/*
 * Folder-based import for the BD source type under the ImportBDVr limitation. ImportPathBase runs
 * the folder picker, and this LastImportFolder reads and writes the BD options, so the chosen
 * folder becomes the next start folder.
 */
using Ellemex.License;
using Ellemex.Recode.Contracts;
using Ellemex.Recode.Resources;
using Ellemex.Recode.Properties;

namespace Ellemex.Recode.Helper.TaskGroupsForQuickAccess.TasksForRecodeVideoDiscs
{
    public class ImportBDStruct : ImportPathBase
    {
        public ImportBDStruct(bool licensed)
            : base("idsImportBDStructure", "idsImportBDStructureTooltip", Ellemex.Recode.CommonContracts.MediaSourceType.BD, LicenseLimitationId.ImportBDVr, licensed)
        {

        }

        public override string LastImportFolder
        {
            get { return Settings.Default.Options.BD.LastImportFolder; }
            protected set { Settings.Default.Options.BD.LastImportFolder = value; }
        }
    }
}
