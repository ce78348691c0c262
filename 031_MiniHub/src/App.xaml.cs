/*
 * Starts the application and winds it down. Main resets tracing, builds the App, loads its XAML,
 * publishes the user settings as a resource and runs the message loop. The constructor sets up the
 * license policy and then reads the command line, so both are ready before any window exists.
 * OnExit closes the local media library and saves every settings store before the base shutdown.
 * InitializeMef builds the composition container that the main window later uses to resolve its
 * view model.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition.Hosting;
using System.ComponentModel.Composition.Primitives;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Reflection;
using System.Windows;

using MiniHub.Helper;
using System.CodeDom.Compiler;
using Ellemex.Framework.MediaLibrary;
using Ellemex.Framework.UXLibrary;
using Elnolin.Sdk;
using Elnolin.Sdk.Helper;
using Ellemex.Framework.Toolkit;
using Ellemex.Framework.Wpf;
using System.Configuration;
using Ellemex.Framework.Policy;
using Ellemex.License;

namespace MiniHub
{
    /// <summary>
    /// Interaction logic for App.xaml
    /// </summary>
    public partial class App : EllemexApplication
    {
        [STAThread]
        [DebuggerNonUserCode]
        public static void Main(string[] args)
        {
            // Trace.Refresh reloads the trace configuration. Removing the listener named "Default"
            // stops trace output from also going to the debugger output.
            Trace.Refresh();
            Trace.Listeners.Remove("Default");
            Trace.TraceInformation("Main Entry Point");

            // The constructor has already initialized the license and processed the arguments by
            // the time InitializeComponent loads the XAML.
            App app = new App(args);
            app.InitializeComponent();
            //make the user settings globally available for all assemblies
            app.Resources.Add("CoreSettings", MiniHub.Properties.Settings.Default);
            // Run blocks until the application shuts down, and OnExit runs before it returns.
            app.Run();
        }

        public static EllemexApplicationId AppId
        {
            get
            {
                return EllemexApplicationId.MiniHub;
            }
        }

        public App(IEnumerable<string> args)
        {
            Trace.TraceInformation("App Constructor");

            LicenseHelper.AddKwikFreeSerial(AppId);
            // Initialization of the license instance (obligatory for each application)
            Ellemex.Framework.Policy.Ellemex11Policy.Parameters parameters = new Ellemex.Framework.Policy.Ellemex11Policy.Parameters
            {
                UseUsageStatistics = false,
                EnableOldGenerationProducts = true
            };
            // Usage statistics are turned off and old-generation products are enabled for this
            // application id.
            Ellemex.Framework.Policy.Ellemex11Policy policy = new Ellemex.Framework.Policy.Ellemex11Policy(AppId, parameters);
            Init(policy);
            Trace.TraceInformation("After Init License");

            // Arguments are processed after Init. The main window later reads the host window
            // handle, the modal flag and the supported tabs from this singleton.
            ArgumentProcessor.Instance.Process(args);
        }

        protected override void OnStartup(StartupEventArgs e)
        {
            Trace.TraceInformation("At OnStartup");
            
            base.OnStartup(e);
        }

        protected override void OnExit(ExitEventArgs e)
        {
            // The local library is closed before MiniHubSettings and the components are shut down.
            // The user settings are saved last, before the base exit runs.
            MediaLibraries.LocalLibrary.Close();

            MiniHubSettings.Save();
            SmmComponents.Shutdown();

            SaveSettings();

            base.OnExit(e);
            MiniHub.Properties.Settings.Default.OnExit();
        }

        /// <summary>
        /// A damaged configuration is only logged, and the reset is left to the next start. Other
        /// IO-related failures are also logged. Any other exception is rethrown out of OnExit.
        /// </summary>
        private static void SaveSettings()
        {
            try
            {
                MiniHub.Properties.Settings.Default.Save();
            }
            catch (ConfigurationErrorsException)
            {
                Trace.TraceError("configuration was damaged, cannot save (config will be reset on restart)");
            }
            catch (Exception ex)
            {
                if (ExceptionExtensions.IsIORelatedException(ex))
                {
                    Trace.TraceError("error trying to save configuration: " + ex.Message);
                }
                else
                {
                    throw;
                }
            }
        }

        /// <summary>
        /// The catalog covers only the executing assembly. The container is stored in
        /// CompositionHelper.Default, where MainWindow.DelayedLoading resolves MainViewModel right
        /// after this call. A failure is logged and rethrown with its stack intact.
        /// </summary>
        internal static void InitializeMef()
        {
            Assembly[] assemblies = new[] { Assembly.GetExecutingAssembly() };
            var catalogs = from assembly in assemblies.Distinct()
                           select CatalogHelper.GetAssemblyCatalog(assembly);
            AggregateCatalog catalog = new AggregateCatalog(catalogs);

            try
            {
                CompositionHelper.Default.CreateContainer(catalog);
            }
            catch (Exception ex)
            {
                Trace.TraceError(ex.Message);
                throw;
            }
        }
    }
}
