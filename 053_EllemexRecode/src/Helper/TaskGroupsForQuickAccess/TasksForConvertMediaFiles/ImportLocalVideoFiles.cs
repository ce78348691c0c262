/*
 * Quick-access task that lets the user pick local video files and imports them into the home view
 * model with the Replace strategy. Each read of Command returns a new GenericCommand. When the
 * task is unlicensed, its action only consumes the license limitation; otherwise it opens the
 * import dialog at the folder stored in the transcoding options.
 */
using System.Linq;
using Ellemex.License;
using Ellemex.Recode.CommonContracts;
using Ellemex.Recode.Dialogs;
using Ellemex.Recode.Resources;
using Ellemex.Recode.Utilities;
using System;
using System.IO;
using System.Windows.Input;
using Ellemex.Recode.Properties;

namespace Ellemex.Recode.Helper.TaskGroupsForQuickAccess.TasksForConvertMediaFiles
{
   public class ImportLocalVideoFiles : ImportTaskBaseWithLimitation
   {
      public ImportLocalVideoFiles(bool licensed)
         : base("idsImportLocalVideoFiles", "idsImportLocalVideoTooltip", LicenseLimitationId.MediaInputSources, licensed)
      {
      }

      public override ICommand Command
      {
         get
         {
            return new GenericCommand(
               a =>
               {
						if (!IsLicensed)
						{
							LicenseHelper.ConsumeLicenseLimitation(LicenseLimitationId);
              				return;
						}
               // A stored folder that no longer exists, or was never set, is replaced by the
               // Videos known folder, falling back to My Videos, which the Create option creates
               // if it is missing.
               if (!Directory.Exists(Settings.Default.Options.Transcoding.LastImportFolder))
               {
                  string libraryVideosPath;
                  if (KnownFolderWrapper.GetKnownFolder(NativeMethods.KnownFolder.Videos, out libraryVideosPath))
                  {
                     Settings.Default.Options.Transcoding.LastImportFolder = libraryVideosPath;
                  }
                  else
                  {
                     Settings.Default.Options.Transcoding.LastImportFolder = Environment.GetFolderPath(
                            Environment.SpecialFolder.MyVideos, Environment.SpecialFolderOption.Create);
                  }
               }

               var importDialog = new ImportFilesDialog()
               {
                  Filter = ImportFilesDialog.FileFilter.Any | ImportFilesDialog.FileFilter.VideoFiles,
                  FilterIndex = ImportFilesDialog.FileFilter.VideoFiles,
                  InitialDirectory = Settings.Default.Options.Transcoding.LastImportFolder
               };

               if (importDialog.Show())
               {
                  // The first selected file's folder is saved for the next dialog; the dialog's
                  // filter starts on video files but also offers all files.
                  Settings.Default.Options.Transcoding.LastImportFolder = Path.GetDirectoryName(importDialog.Files.FirstOrDefault());
                  Locator.Instance.HomeVM.ImportMedia(MediaSourceType.VideoFile, importDialog.Files.ToArray(), AddingStrategy.Replace, false);
               }
               });
         }
      }
   }
}
