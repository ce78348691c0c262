/*
 * Registers a start page task in the burn-and-copy group. Its command is enabled only while the
 * burn engine lists at least one recorder. Running it asks the main view model to select the
 * "DiscCopy.Default" overview, the same key the sidebar category and the taskbar use.
 */
using System.ComponentModel.Composition;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using Ellemex.Framework.Burn.ViewModel;
using EvdaZa;
using Elnolin.Plugins.DiscCopy.Resources;
using Elnolin.Sdk;
using Elnolin.Sdk.Burning;
using Elnolin.Sdk.ViewModels;
using Elnolin.StartPage.Contracts;

namespace Elnolin.Plugins.DiscCopy.ViewModels
{
    [ExportStartPageTask("StartPage.BurnAndCopyStartPageGroup", 4)]
    [SuppressMessage("Microsoft.Performance", "CA1812:AvoidUninstantiatedInternalClasses")]
    public class DiscCopyStartPageTask : IStartPageTask
    {
        private const string taskName = "DiscCopyTask";

        public const string AutomationIdString = "DiscCopyTask";

        public string Title
        {
            get { return Strings.IDS_DISCCOPYPLUGIN_STARTPAGE_TASK; }
        }

        public ImageSource Icon
        {
            // Builds a new BitmapImage on every get, so callers that read Icon more than once get
            // separate instances.
            get { return new BitmapImage(new System.Uri("pack://application:,,,/MediaHub.Sdk;Component/Resources/Icons/icon_CopyDisc_24.png")); }
        }
        
        public string IconToolTip
        {
            get { return Elnolin.Sdk.Resources.Strings.IDS_DISC_BURNER_NOT_AVAILABLE_TOOLTIP; }
        }

        public ICommand Command
        {
            get
            {
                // A new GenericCommand is made on every get, and nothing about the device check is
                // cached.
                return new GenericCommand()
                {
                    CanExecuteCallback = delegate(object e)
                    {
                        // Re-queries the engine for recorder-only devices whenever CanExecute is
                        // asked. OfType drops items of other types before Any runs, so an empty
                        // list, or one with no OpticalDevice in it, disables the task.
                        return BurnApi.Engine.OpticalDevicesViewFactory(BurnEngine.DevicesFilterMode.RecordersOnly, false).OfType<OpticalDevice>().Any();
                    },
                    ExecuteCallback = delegate(object e)
                    {
                        // The main view model is fetched from the container at click time rather
                        // than imported, so it must be registered by then or GetExportedValue
                        // throws.
                        IMainViewModel mainViewModel = CompositionHelper.Default.Container.GetExportedValue<IMainViewModel>();
                        mainViewModel.TrySelectOverview("DiscCopy.Default");
                    }
                };
            }
        }

        public bool IsLicensed
        {
            // Always true, so no licence check gates this task.
            get { return true; }
        }

        public string AutomationId
        {
            get { return AutomationIdString; }
        }

        public string TaskName
        {
            get { return taskName; }
        }
    }
}
