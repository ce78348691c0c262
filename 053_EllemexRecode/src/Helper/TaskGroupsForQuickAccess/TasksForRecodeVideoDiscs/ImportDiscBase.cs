/*
 * Import task that selects an optical disc for a given media source type and imports it. When the
 * task is unlicensed, its command consumes the license limitation and stops. Otherwise it shows
 * SelectOpticalDiscDlg modally and, if the dialog leaves a non-empty Result, imports that single
 * path with the Replace strategy. ImportBD configures it with the BD type.
 */
using Ellemex.License;
using Ellemex.Recode.CommonContracts;
using Ellemex.Recode.Dialogs;
using Ellemex.Recode.Resources;
using System;
using System.Windows.Input;

namespace Ellemex.Recode.Helper.TaskGroupsForQuickAccess.TasksForRecodeVideoDiscs
{
   public class ImportDiscBase : ImportTaskBaseWithLimitation
   {
      public ImportDiscBase(string id, string tooltipId, MediaSourceType mediaType, LicenseLimitationId limitationId, bool isLicensed = true)
         : base(id, tooltipId, limitationId, isLicensed)
      {
         MediaSourceType = mediaType;
      }

      private void StartImport(string[] paths)
      {
         Locator.Instance.HomeVM.ImportMedia(MediaSourceType, paths, AddingStrategy.Replace, false);
      }

      protected MediaSourceType MediaSourceType { get; set; }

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

                  var dlg = new SelectOpticalDiscDlg(MediaSourceType);
                  dlg.ShowDialog();
                  // A null or empty Result imports nothing.
                  if (!string.IsNullOrEmpty(dlg.Result))
                  {
                     StartImport(new string[] { dlg.Result });
                  }
               });
         }
      }
   }
}
