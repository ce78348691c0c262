/*
 * Defines the media library start page group and exports it under its own concrete type. It
 * supplies a fixed contract name, a localized title and a 32-pixel icon from the SDK resources.
 */
namespace Elnolin.StartPage.Groups
{
    using System;
    using System.ComponentModel.Composition;
    using System.Windows.Media;
    using Elnolin.Sdk.Helper;
    using Elnolin.Sdk.Resources;
    using Elnolin.Sdk.ViewModels;
    using Elnolin.StartPage.Contracts;

    [Export]
    public class MediaLibraryStartPageGroup : StartPageGroupDefaultImplementation
    {
        /// <summary>
        /// Task exports name this group by this string. AddFoldersToLibraryTask passes the same
        /// literal to ExportStartPageTask.
        /// </summary>
        public const string ContractName = "StartPage.MediaLibraryStartPageGroup";

        public override string GroupContractName { get { return ContractName; } }

        public override string Title
        {
            get
            {
                return Strings.IDS_STARTPAGE_TASKGROUP_LIBRARY;
            }
        }

        public override ImageSource Icon
        {
            get
            {
                // A new BitmapImage is built each time the property is read.
                return new System.Windows.Media.Imaging.BitmapImage(
                    new Uri("pack://application:,,,/MediaHub.Sdk;Component/Resources/Icons/icon_taskgroup_library_32.png"));
            }
        }
    }
}
