/*
 * Adds a burn task to the start page through the export attribute. It uses the group id
 * "StartPage.BurnAndCopyStartPageGroup" and the value 1d. The task's command can run only when the
 * burn engine lists an optical device. Running it selects the "DataBurning.Default" overview in
 * the main view model.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using System.ComponentModel.Composition;
using Elnolin.StartPage.Contracts;
using Elnolin.Sdk.Attributes;
using Elnolin.Sdk;
using Elnolin.Plugins.DataBurning.Resources;
using System.Windows.Input;
using System.Windows.Media.Imaging;
using EvdaZa;
using Elnolin.Sdk.ViewModels;
using Elnolin.Sdk.Burning;
using Elnolin.Sdk.Resources;
using System.Windows.Controls;
using System.Diagnostics.CodeAnalysis;
using System.Windows.Interop;

namespace Elnolin.Plugins.DataBurning.ViewModels
{
    [SuppressMessage("Microsoft.Performance", "CA1812:AvoidUninstantiatedInternalClasses")]
    [ExportStartPageTaskAttribute("StartPage.BurnAndCopyStartPageGroup", 1d)]
    class DataBurningStartPageTask : IStartPageTask
    {
        public const string AutomationIdString = "DataBurningTask";
        private const string taskName = "DataBurningTask";

        #region IStartPageTask Members

        
        public string Title
        {
            // Resources.Strings resolves to the plugin's own string class, while IconToolTip below
            // names the SDK's class in full.
            get { return Resources.Strings.IDS_DATABURNINGPLUGIN_STARTPAGE_TASK; }
        }

        public ImageSource Icon
        {
            // A new BitmapImage is built from the pack URI on every read of Icon.
            get { return new BitmapImage(new Uri(@"pack://application:,,,/MediaHub.Sdk;Component/Resources/Icons/icon_burn_24.png")); }
        }

        public string IconToolTip
        {
            get { return Elnolin.Sdk.Resources.Strings.IDS_DISC_BURNER_NOT_AVAILABLE_TOOLTIP; }
        }
        
        public ICommand Command
        {
            get
            {
                
                // A new GenericCommand is returned on each read. CanExecute asks the engine for
                // devices in All filter mode, with true as the second argument. It returns true
                // only if at least one result is an OpticalDevice.
                return new GenericCommand()
                {
                    CanExecuteCallback = o => BurnApi.Engine.OpticalDevicesViewFactory(Ellemex.Framework.Burn.ViewModel.BurnEngine.DevicesFilterMode.All, true).OfType<Ellemex.Framework.Burn.ViewModel.OpticalDevice>().Any(),
                    ExecuteCallback = o => 
                        {
                            // The main view model is resolved from the composition container at
                            // execution time, not when the command is created.
                            var main = CompositionHelper.Default.Container.GetExportedValue<IMainViewModel>();
                            main.TrySelectOverview("DataBurning.Default");
                        }
                };
            }
        }

        public bool IsLicensed
        {
            // This property returns true unconditionally.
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
        #endregion IStartPageTask Members
    }
}
