/*
 * Folder-based import for the DVD source type under the ImportDVDStrucVr limitation. Its
 * LastImportFolder reads and writes the DiscRipping options, so the picker starts from the folder
 * stored in the DiscRipping settings.
 */
using Ellemex.License;
using Ellemex.Recode.Contracts;
using Ellemex.Recode.Resources;
using Ellemex.Recode.Properties;

namespace Ellemex.Recode.Helper.TaskGroupsForQuickAccess.TasksForRecodeVideoDiscs
{
   public class ImportDVDStruct : ImportPathBase
   {
      public ImportDVDStruct(bool licensed)
         : base("idsImportDVDStructure", "idsImportDVDStructureTooltip", Ellemex.Recode.CommonContracts.MediaSourceType.DVD, LicenseLimitationId.ImportDVDStrucVr, licensed)
      {
      }

      public override string LastImportFolder
      {
         get { return Settings.Default.Options.DiscRipping.LastImportFolder; }
         protected set { Settings.Default.Options.DiscRipping.LastImportFolder = value; }
      }
   }
}
