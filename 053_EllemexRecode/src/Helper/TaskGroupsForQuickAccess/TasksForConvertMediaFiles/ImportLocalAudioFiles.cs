/*
 * Quick-access task that lets the user pick local audio files and imports them into the home view
 * model, replacing the current list. Command builds a new GenericCommand on every read. When the
 * task is unlicensed, its action only consumes the license limitation and stops; otherwise it
 * opens the import dialog in the remembered audio folder.
 */
using Ellemex.License;
using Ellemex.Recode.CommonContracts;
using Ellemex.Recode.Dialogs;
using Ellemex.Recode.Resources;
using Ellemex.Recode.Utilities;
using System;
using System.IO;
using System.Linq;
using System.Windows.Input;
using Ellemex.Recode.Properties;

namespace Ellemex.Recode.Helper.TaskGroupsForQuickAccess.TasksForConvertMediaFiles
{
   public class ImportLocalAudioFiles : ImportTaskBaseWithLimitation
   {
      public ImportLocalAudioFiles(bool licensed)
         : base("idsImportLocalAudioFiles", "idsImportLocalAudioTooltip", LicenseLimitationId.MediaInputSources, licensed)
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

                  // Directory.Exists is false for a missing, null or empty path. The remembered
                  // folder is then reset to the Music known folder or, failing that, to the user's
                  // My Music folder, which the Create option creates if it does not exist.
                  if (!Directory.Exists(Settings.Default.Options.Audio.LastImportFolder))
                  {
                     string libraryMusicPath;
                     if (KnownFolderWrapper.GetKnownFolder(NativeMethods.KnownFolder.Music, out libraryMusicPath))
                     {
                        Settings.Default.Options.Audio.LastImportFolder = libraryMusicPath;
                     }
                     else
                     {
                        Settings.Default.Options.Audio.LastImportFolder = Environment.GetFolderPath(
                           Environment.SpecialFolder.MyMusic, Environment.SpecialFolderOption.Create);
                     }
                  }

                  var importDialog = new ImportFilesDialog()
                  {
                     Filter = ImportFilesDialog.FileFilter.Any | ImportFilesDialog.FileFilter.AudioFiles,
                     FilterIndex = ImportFilesDialog.FileFilter.AudioFiles,
                     InitialDirectory = Settings.Default.Options.Audio.LastImportFolder
                  };

                  if (importDialog.Show())
                  {
                     // The folder of the first chosen file becomes the next starting folder before
                     // all selected files are passed on with AddingStrategy.Replace.
                     Settings.Default.Options.Audio.LastImportFolder = Path.GetDirectoryName(importDialog.Files.FirstOrDefault());
                     Locator.Instance.HomeVM.ImportMedia(MediaSourceType.AudioFile, importDialog.Files.ToArray(), AddingStrategy.Replace, false);
                  }
               });
         }
      }
   }
}
