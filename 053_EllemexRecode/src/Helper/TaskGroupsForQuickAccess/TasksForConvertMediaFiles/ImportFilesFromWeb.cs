/*
 * Home-view task for importing online video: its command opens the online import dialog and passes
 * the chosen files to the home view model as video files.
 */
using System;
using System.Windows.Input;
using Ellemex.License;
using Ellemex.Recode.Dialogs;
using Ellemex.Recode.ViewModels;

namespace Ellemex.Recode.Helper.TaskGroupsForQuickAccess.TasksForConvertMediaFiles
{
    public class ImportFilesFromWeb : ImportTaskBaseWithLimitation
    {
        public ImportFilesFromWeb(bool licensed)
            : base("idsImportOnlineVideo", "idsImportOnlineVideoTooltip", LicenseLimitationId.OnlineService, licensed)
        { }

        public override ICommand Command
        {
            get
            {
                // A new command is built on each read. When the task is unlicensed, running it
                // only consumes the license limitation and opens no dialog.
                return new GenericCommand(
                    a =>
                        {
                            if (!IsLicensed)
                            {
                                LicenseHelper.ConsumeLicenseLimitation(LicenseLimitationId);
                                return;
                            }

                            ImportOnlineMediaVM importOnlineMediaVm = new ImportOnlineMediaVM();
                            var dlg = new ImportOnlineVideoDlg(importOnlineMediaVm);
                            if (dlg.ShowDialog() == true)
                            {
                                // Files are imported only when the dialog returns true and at
                                // least one file is selected, and they are passed with
                                // AddingStrategy.Replace.
                                if (importOnlineMediaVm.SelectedFiles.Count > 0)
                                {
                                    Locator.Instance.HomeVM.ImportMedia(
                                        CommonContracts.MediaSourceType.VideoFile,
                                        importOnlineMediaVm.SelectedFiles.ToArray(), AddingStrategy.Replace, true);
                                }
                            }
                        },
                    null);
            }
        }
    }
}
