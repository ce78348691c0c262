/*
 * Builds the home-view group for disc imports, and produces a fresh list of Blu-ray and DVD tasks
 * from license checks on each read of Tasks. A pair of tasks is added per disc type unless its
 * limitation reports LimNoHidden, and each task is marked licensed only for LimOK.
 */
using System;
using System.Collections.Generic;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using Ellemex.License;
using Ellemex.Recode.Contracts;
using Ellemex.Recode.CommonContracts;
using Ellemex.Recode.Helper.TaskGroupsForQuickAccess.TasksForRecodeVideoDiscs;
using Ellemex.Recode.Resources;

namespace Ellemex.Recode.Helper.TaskGroupsForQuickAccess
{
    public class RecodeVideoDiscsTaskGroup : IHomeViewGroup
    {
        public string Title
        {
            get { return StringLoader.LoadString("idsVideoDiscsTitle"); }
        }

        public ImageSource Icon
        {
            get { return new BitmapImage(new Uri(@"/Resources/Icons/Icon_Video_CD_32x32.png", UriKind.Relative)); }
        }

        public IEnumerable<IHomeViewTask> Tasks
        {
            get
            {
                IList<IHomeViewTask> tasks = new List<IHomeViewTask>();

                var licensedBd = LicenseHelper.CheckLimitationState(LicenseLimitationId.BdRipping, true);
                var licensedBdNew = LicenseHelper.CheckLimitationState(LicenseLimitationId.BdRippingNew, true);
                // The Blu-ray tasks appear only if neither limitation is LimNoHidden, but their
                // licensed flag comes from BdRipping alone, so BdRippingNew affects only whether
                // they are shown.
                if (licensedBd != RecodeLimitationState.LimNoHidden && licensedBdNew != RecodeLimitationState.LimNoHidden)
                {
                    tasks.Add(new ImportBD(licensedBd == RecodeLimitationState.LimOK));
                    tasks.Add(new ImportBDStruct(licensedBd == RecodeLimitationState.LimOK));
                }

                var licensedDvd= LicenseHelper.CheckLimitationState(LicenseLimitationId.DvdRipping, true);
                if (licensedDvd != RecodeLimitationState.LimNoHidden)
                {
                    tasks.Add(new ImportDVD(licensedDvd == RecodeLimitationState.LimOK));
                    tasks.Add(new ImportDVDStruct(licensedDvd == RecodeLimitationState.LimOK));
                }

                return tasks;
            }
        }
    }
}
