using Elnolin.Sdk.Attributes;
using Elnolin.Sdk.Helper;
using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Threading;

namespace DLNA.Plugin
{
    [ExportPlugin(EuVersion: 18000.0)]
    public class EntryPoint : EntryPointBase
    {
        /// <summary>
        /// The reosurce string uri of this plugin.
        /// </summary>
        public const String StringTableUri = @"pack://application:,,,/DLNA;Component/Resources/DLNAStrings.xaml";

        /// <summary>
        /// The DLNA frontend styles uri of this plugin.
        /// </summary>
        [SuppressMessage( "Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "DLNA" )]
        public const String DLNAStylesUri = @"pack://application:,,,/DLNA;Component/Resources/Styles/DLNAStyles.xaml";

        /// <summary>
        /// Initializes a instance of the <see cref="EntryPoint"/>.
        /// </summary>
        public EntryPoint()
          : base( "DLNA.dll" )
        {
        }

        #region EntryPointBase implementation
        /// <summary>
        /// This method is invoked immediately after the Sdk has loaded your plugin assembly.
        /// It is used to initialize global resources within your plugin.
        /// <para>
        /// The string table resource is loaded and the plugin instance can
        /// load other resources such as dlls, images and others.
        /// </para>
        /// After this method execution the <see cref="EntryPointBase.IsAssemblyLoaded"/> 
        /// property returns true.
        /// </summary>
        protected override void OnPluginAssemblyLoaded(System.Reflection.Assembly pluginAssembly)
        {
            // Base loading runs first, so the string table and styles are merged only once it has
            // finished.
            base.OnPluginAssemblyLoaded(pluginAssembly);

            //NOTE: Merge resources into the root node of this plugin!
            // The SDK cannot do it for you in case of common styles.
            /* StringTable */
            ResourceDictionary stringTable = new ResourceDictionary() { Source = new Uri( StringTableUri, UriKind.RelativeOrAbsolute ) };
            /* DLNA frontend styles */
            ResourceDictionary dlnaStyles = new ResourceDictionary() { Source = new Uri( DLNAStylesUri,
                UriKind.RelativeOrAbsolute ) };

            //NOTE: Only do this if the styles need to be available thoughtout the
            // entire runtime. Otherwise embed the desired Resources in your views!
            Application.Current.Resources.MergedDictionaries.Add( stringTable );
            // Styles are added after the string table, so a key defined in both resolves to the
            // style dictionary's value, since later merged dictionaries win.
            Application.Current.Resources.MergedDictionaries.Add( dlnaStyles );
        }
        #endregion // EntryPointBase implementation

        #region MediaHub.Sdk EntryPointBase Overrides
        /// <summary>
        /// This method is invoked when the main Window has beed closed.
        /// </summary>
        public override void OnShutdown()
        {
            // Listeners receive an empty EventArgs and have no way to delay or cancel shutdown.
            ReportEvent<EventArgs>( AppShutdown, EventArgs.Empty );
        }

        /// <summary>
        /// Both events are static, so subscribers hear them without holding this instance and stay
        /// referenced until they unsubscribe.
        /// </summary>
        static public event EventHandler<EventArgs> AppShutdown;

        public override void OnMainWindowClosing( CancelEventArgs e )
        {
            // The same CancelEventArgs instance is handed to every listener, so any of them can
            // set Cancel and the caller sees it.
            ReportEvent<CancelEventArgs>( MainWindowClosing, e );
        }
        static public event EventHandler<CancelEventArgs> MainWindowClosing;

        public override void OnStartup( Dispatcher uiDispatcher )
        {
            // When the media server feature is unlicensed, base startup is skipped entirely, so
            // none of the base class startup work runs for this plugin.
            if ( IsLicensed )
            {
                base.OnStartup( uiDispatcher );
            }
        }

        private static bool IsLicensed
        {
            get
            {
                // The license is checked on each read, not cached.
                return LicenseHelper.IsFeatureAvailable( Ellemex.License.LicenseLimitationId.MediaServer );
            }
        }
        #endregion // MediaHub.Sdk EntryPointBase Overrides
    }
}
