/*
 * Adds a license limitation id to the import task base and uses it for the icon. Each read of Icon
 * asks LicenseHelper for that limitation's state and, when the state is LimNo, builds a new
 * upgrade bitmap from the RecodeCore resource pack URI. Otherwise it returns null, so the answer
 * reflects the license state at the time of each read.
 */
using Ellemex.License;
using Ellemex.Recode.CommonContracts;
using System;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace Ellemex.Recode.Helper.TaskGroupsForQuickAccess
{
    public abstract class ImportTaskBaseWithLimitation : TasksForConvertMediaFiles.ImportTaskBase
    {
        public ImportTaskBaseWithLimitation(string id, string tooltipId, LicenseLimitationId limitationId, bool isLicensed = true)
            : base(id, isLicensed, tooltipId)
        {
            LicenseLimitationId = limitationId;
        }

        public LicenseLimitationId LicenseLimitationId { get; private set; }

        public override ImageSource Icon
        {
            get
            {
                ImageSource image = null;
                if (LicenseHelper.CheckLimitationState(LicenseLimitationId, true) == RecodeLimitationState.LimNo)
                {
                    image = new BitmapImage(new Uri("pack://application:,,,/RecodeCore;component/Resources/Icons/icon_Upgrade_16.png", UriKind.RelativeOrAbsolute));
                }

                return image;
            }
        }
    }
}
