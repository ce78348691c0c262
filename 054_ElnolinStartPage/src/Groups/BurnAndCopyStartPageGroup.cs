/*
 * Declares the burn and copy group of the start page, exported for composition, with its title
 * taken from the string resources and its icon loaded from a pack URI.
 */
namespace Elnolin.StartPage.Groups
{
    using System;
    using System.ComponentModel.Composition;
    using System.Windows.Media;
    using Elnolin.Sdk.Resources;

    [Export]
    public class BurnAndCopyStartPageGroup : StartPageGroupDefaultImplementation
    {
        /// <summary>
        /// Tasks attach to this group by this exact string, as the DataBurning and DiscCopy tasks
        /// do.
        /// </summary>
        public const string ContractName = "StartPage.BurnAndCopyStartPageGroup";

        public override string GroupContractName { get { return ContractName; } }

        public override string Title
        {
            get
            {
                return Strings.IDS_STARTPAGE_TASKGROUP_BURN;
            }
        }

        public override ImageSource Icon
        {
            get
            {
                // A new BitmapImage is created on every read of Icon, so callers that need the
                // same instance each time must keep the first one.
                return new System.Windows.Media.Imaging.BitmapImage(
                    new Uri("pack://application:,,,/MediaHub.Sdk;Component/Resources/Icons/icon_taskgroup_burn_32.png"));
            }
        }
    }
}
