/*
 * Abstract import task that picks a folder, remembers it and imports it as the configured source
 * type. Subclasses supply LastImportFolder, which decides where the folder is stored. The command
 * uses it as the picker's start folder and writes the selection back before importing.
 */
using Ellemex.License;
using Ellemex.Recode.CommonContracts;
using Ellemex.Recode.Dialogs;
using Ellemex.Recode.Resources;
using System;
using System.Windows.Input;

namespace Ellemex.Recode.Helper.TaskGroupsForQuickAccess.TasksForRecodeVideoDiscs
{
    public abstract class ImportPathBase : ImportTaskBaseWithLimitation
    {
        protected MediaSourceType _sourceType;

        public abstract string LastImportFolder { get; protected set; }

        public ImportPathBase(string id, string tooltipId, MediaSourceType sourceType, LicenseLimitationId limitationId, bool isLicensed = true)
            : base(id, tooltipId, limitationId, isLicensed)
        {
            _sourceType = sourceType;
        }

        protected void StartImport(MediaSourceType sourceTypes, string[] paths)
        {
            Locator.Instance.HomeVM.ImportMedia(sourceTypes, paths, AddingStrategy.Replace, false);
        }

        public override ICommand Command
        {
            get
            {
                return new GenericCommand(
                   a =>
                   {
						// Unlicensed tasks only consume the license limitation; neither the picker
						// nor the import runs.
						if (!IsLicensed)
						{
							LicenseHelper.ConsumeLicenseLimitation(LicenseLimitationId);
              					return;
						}

                 string selectedFolder = RecodePickerDialog.SelectFolder(LastImportFolder);
                 // A null or empty selection leaves LastImportFolder unchanged and starts no
                 // import.
                 if (!string.IsNullOrEmpty(selectedFolder))
                 {
                    LastImportFolder = selectedFolder;
                    StartImport(_sourceType, new string[] { selectedFolder });
                 }
              });
            }
        }
    }
}
