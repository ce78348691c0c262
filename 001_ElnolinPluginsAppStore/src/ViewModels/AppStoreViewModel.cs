/*
 * Backs the application's store page. It steers an embedded browser to store topics by GET or
 * POST, turns purchases into downloads, activations and installs, and keeps licenses and the
 * signed-in account in step. A purchase runs through Purchase and then the download view model,
 * whose ProductDownloaded event comes back here to activate the license and start installation;
 * the ProductInstalled event that follows may offer a restart. Activation and removal go through
 * the license setup API and fall back to an external helper executable when that call fails.
 * Serials activated while no one is signed in are queued and registered with the account service
 * at the next sign-in.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Composition;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Windows;
using System.Windows.Forms;
using System.Windows.Input;
using Elnolin.Plugins.AppStore.Dialogs;
using Elnolin.Plugins.AppStore.Properties;
using Elnolin.Sdk;
using Elnolin.Sdk.Attributes;
using Elnolin.Sdk.Dialogs;
using Elnolin.Sdk.Helper;
using Elnolin.Sdk.ViewModels;
using Ellemex.Framework.Toolkit;
using Ellemex.Framework.Wpf;
using Ellemex.License;
using EvdaZa;

namespace Elnolin.Plugins.AppStore.ViewModels
{
    /// <summary>
    /// View Model implementation that provides data and view logic for the application store
    /// </summary>
    [ExportViewModel("AppStore.AppStoreViewModel")]
    [Export(typeof(IAppStore))]
    public class AppStoreViewModel : MainViewModelBase, IAppStore
    {
        #region Constants and fields
        /// <summary>
        /// Represents this <see cref="AppStoreViewModel"/> this within the application.
        /// </summary>
        public const string ContractName = "AppStore.AppStoreViewModel";
        
        /// <summary>
        /// Represents the default TopicId is AppStore <see cref="AppStoreViewModel"/> within the application.
        /// </summary>
        public const WebLinkId DefaultTopicId = WebLinkId.AppStoreHomePage;

        /// <summary>
        /// Target of the hidden webbrowser on sign-out and on a country change, so that the shop
        /// session held by that browser is ended.
        /// </summary>
        private const string AsknetLogoutUrl = @"https://shopping.vendor.example/shopctx/logout";
        /// <summary>
        /// Helper executable, looked up by relative path and so against the process's current
        /// directory. It is started only when File.Exists finds it, as a fallback for license
        /// operations and to show a shortcut.
        /// </summary>
        private const string SerialHelper = "SerialHelper.exe";
        /// <summary>
        /// The helper reads its first argument as prefix plus payload: "/a" adds the sanitized
        /// serial and "/r" removes the formatted serial. The "/s" prefix below is passed alone.
        /// </summary>
        private const string CommandPrefixAddSerialNumber = "/a";
        private const string CommandPrefixRemoveSerialNumber = "/r";
        private const string CommandPrefixShowBluePlayerShortcut = "/s";
        /// <summary>
        /// Returned by GetPathForDownload as the extra download for certain products when
        /// SolutionExplorerHelper reports the required files missing; an empty path means nothing
        /// extra is needed.
        /// </summary>
        private const string DolbyFilesLinkUri = "https://www.vendor.example/download.php?id=nap1";
        
        /// <summary>
        /// xmlSnip, generationId, linkType and requiresRunningNumber are set by NavigateTo and Load
        /// and read by NavigateToStartPage. OnDeactivated resets the first two to empty and -1.
        /// </summary>
        private string xmlSnip;
        private int generationId;
        private StoreLinkType linkType;
        private bool requiresRunningNumber;
        /// <summary>
        /// Both flags raise PropertyChanged only on a real change. IsUpdatesAvailable is set to
        /// true when the restart dialog closes.
        /// </summary>
        private bool isOffline;
        private bool isUpdatesAvailable;

        /// <summary>
        /// Maps a retail product to its trial edition. When a matching retail license activates,
        /// Activate removes any installed store-distributed demo serials of that trial edition, so
        /// the trial and the full license do not coexist.
        /// </summary>
        private static readonly IDictionary<EllemexProductId, EllemexProductId> Retail2Trial =
            new Dictionary<EllemexProductId, EllemexProductId>
            {
                {EllemexProductId.eBlueUltra, EllemexProductId.eBlueUltraTrial},
                {EllemexProductId.eBlueEx, EllemexProductId.eBlueExTrial},
                {EllemexProductId.eFontCollection, EllemexProductId.eFontCollectionTrial},
                {EllemexProductId.eBlueExBox, EllemexProductId.eBlueExBoxTrial}
            };
        #endregion Constants and fields

        #region Constructors
        /// <summary>
        /// Initializes a new instance of the <see cref="AppStoreViewModel"/> class.
        /// </summary>
        public AppStoreViewModel()
        {
            // GetExportedValueOrDefault yields null when no authentication service is exported;
            // the store then works without account registration or sign-out handling.
            IUserAuthentication userAuthentication = Sdk.CompositionHelper.Default.Container
                .GetExportedValueOrDefault<IUserAuthentication>();
            if (userAuthentication != null)
            {
                userAuthentication.UserAuthenticated += IUserAuthentication_UserAuthenticated;
                userAuthentication.AccountDataChanged += IUserAuthentication_AccountDataChanged;

                // The queue is shared with the sign-in handler and with Activate, so every access
                // is locked on the list itself.
                lock (this.trackingSerialNumbers)
                {
                    // When a session is already authenticated at construction and the first-logon
                    // flag is still set, any queued serials are registered at once instead of
                    // waiting for a UserAuthenticated event.
                    if (userAuthentication.IsAuthenticated && isFirstLoggedOn)
                    {
                        foreach (IAbstractSerialNumber serial in this.trackingSerialNumbers)
                        {
                            RegisterProduct(serial);
                        }

                        this.trackingSerialNumbers.Clear();
                    }
                }
            }

            // These two subscriptions chain the purchase pipeline: a finished download leads to
            // activation and install here, and a finished install may raise the restart prompt.
            ProductDownloadViewModel productDownloadViewModel =
                Sdk.CompositionHelper.Default.Container.GetExportedValue<ProductDownloadViewModel>();
            if (productDownloadViewModel != null)
            {
                productDownloadViewModel.ProductDownloaded += ProductDownloadViewModel_ProductDownloaded;
            }

            ProductInstallationViewModel productInstallationViewModel =
                Sdk.CompositionHelper.Default.Container.GetExportedValue<ProductInstallationViewModel>();
            if (productInstallationViewModel != null)
            {
                productInstallationViewModel.ProductInstalled += ProductInstallationViewModel_ProductInstalled;
            }
        }
        #endregion Constructors

        #region Event handling
        /// <summary>
        /// On sign-in, the first license ever seen is registered only once per instance, guarded by
        /// isFirstLoggedOn. Serials activated while signed out are then flushed from the queue. On
        /// sign-out, the queue is discarded instead of registered, and the hidden browser ends the
        /// shop session.
        /// </summary>
        private void IUserAuthentication_UserAuthenticated(object sender, AuthenticationEventArgs e)
        {
            if (e.IsAuthenticated)
            {
                IAbstractSerialNumber abstractSerialNumber = LicenseHelper.AbstractSerialNumbers.FirstOrDefault();
                // FirstOrDefault returns null when no serials are licensed, in which case the flag
                // stays set and the next sign-in tries again.
                if (isFirstLoggedOn && (abstractSerialNumber != null))
                {
                    RegisterProduct(abstractSerialNumber);
                    isFirstLoggedOn = false;
                }

                lock (this.trackingSerialNumbers)
                {
                    foreach (IAbstractSerialNumber serial in this.trackingSerialNumbers)
                    {
                        RegisterProduct(serial);
                    }

                    this.trackingSerialNumbers.Clear();
                }
            }
            else
            {
                lock (this.trackingSerialNumbers)
                {
                    this.trackingSerialNumbers.Clear();
                }

                // Only TargetInvocationException and WebException from the logout navigation are
                // logged and swallowed; any other exception propagates to the event raiser.
                try
                {
                    this.webbrowser.Navigate(new Uri(AsknetLogoutUrl));
                }
                catch (Exception ex)
                {
                    if (ex is TargetInvocationException || ex is WebException)
                    {
                        Trace.TraceError(ex.Message);
                    }
                    else
                    {
                        throw;
                    }
                }
            }
        }

        /// <summary>
        /// Reacts only when the changed properties include "Country", because the country goes into
        /// the POST data built by NavigateToStartPage. State is read as a nullable bool: null (no
        /// bool given) or true proceeds, and only an explicit false skips the reload and the shop
        /// logout.
        /// </summary>
        private void IUserAuthentication_AccountDataChanged(object sender, AccountDataEventArgs e)
        {
           if (e.Properties.Contains("Country"))
           {
               var changed = e.State as bool?;
               if (!changed.HasValue || (changed.HasValue && changed.Value))
               {
                   NavigateToStartPage();
                   try
                   {
                       this.webbrowser.Navigate(new Uri(AsknetLogoutUrl));
                   }
                   catch (Exception ex)
                   {
                       if (ex is TargetInvocationException || ex is WebException)
                       {
                           Trace.TraceError(ex.Message);
                       }
                       else
                       {
                           throw;
                       }
                   }
               }
           }
        }

        /// <summary>
        /// Runs after a purchase download completes. It re-raises the event under this store's
        /// ProductEventArgs, commits the license with a page reload when one came with the product,
        /// then hands the downloaded file to the installer.
        /// </summary>
        private void ProductDownloadViewModel_ProductDownloaded(
            object sender, ProductInformationEventArgs e)
        {
            // Both a null argument and a null ProductInformation are reported as a null "e",
            // because every later step reads ProductInformation.
            if (e == null || e.ProductInformation == null)
            {
                throw new ArgumentNullException("e");
            }

            if (this.ProductDownloaded != null)
            {
                this.ProductDownloaded(
                    this, new ProductEventArgs(e.ProductInformation.Name));
            }

            if (!string.IsNullOrEmpty(e.ProductInformation.License))
            {
                // needReloading true makes the private Activate navigate back to the start page
                // after a successful commit, so the store page reflects the new license.
                this.Activate(e.ProductInformation.License, true);
            }
            
            var productInstallationViewModel = Sdk.CompositionHelper.Default.Container.GetExportedValue<ProductInstallationViewModel>();
            if (productInstallationViewModel != null)
            {
                productInstallationViewModel.Install(e.LocalPath, e.ProductInformation);
            }
        }

        /// <summary>
        /// Forwards the install completion with the license attached as SerialNumber. The restart
        /// check is queued on the dispatcher, so the dialog opens on the UI thread even if the
        /// installer raises this event elsewhere.
        /// </summary>
        private void ProductInstallationViewModel_ProductInstalled(object sender, ProductInformationEventArgs e)
        {
            if (this.ProductInstalled != null)
            {
                this.ProductInstalled(this, new ProductEventArgs(e.ProductInformation.Name) { SerialNumber = e.ProductInformation.License });
            }

            Dispatcher.BeginInvoke((Action)(() =>
            {
                if (e.ProductInformation.NeedUpdated)
                {
                    // OnCloseingRestartDialog runs when the dialog closes and sets
                    // IsUpdatesAvailable, so that a pending update stays flagged if the user
                    // postpones the restart.
                    RestartMediaHubDialog.ShowRestartDialog(OnCloseingRestartDialog);
                }
            }));
        }
        #endregion Event handling

        #region MainViewModelBase members
        /// <summary>
        /// Called when deactivated from TryDeactivate, Exit or Shutdown.
        /// </summary>
        protected override void OnDeactivated()
        {
            // Clearing the snippet and generation id and returning to the home topic means the
            // next activation starts from a neutral page unless NavigateTo supplies new parameters
            // first. The field is set directly, so no navigation or change notification happens
            // here.
            base.OnDeactivated();
            this.xmlSnip = string.Empty;
            this.generationId = -1;
            this.topicId = WebLinkId.AppStoreHomePage;
        }

        /// <summary>
        /// Releases all resources used by this instance.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);

            // Only the private logout browser is owned and disposed here. PagesContainer is
            // assigned from outside and left untouched.
            if (this.webbrowser != null)
            {
                this.webbrowser.Dispose();
                this.webbrowser = null;
            }
        }
        
        /// <summary>
        /// Gets the title of the view model.
        /// </summary>
        /// <value>The title.</value>
        public override string Title
        {
            get
            {
                return Resources.Strings.IDS_PLUGIN_APP_STORE_MAINVIEW_TITLE;
            }
        }
        
        /// <summary>
        /// Gets the subtitle of the view model.
        /// </summary>
        /// <value>The subtitle.</value>
        public override string Subtitle
        {
            get
            {
                return Resources.Strings.IDS_PLUGIN_APP_STORE_SIDEBAR_TITLE;
            }
        }
        
        /// <summary>
        /// Gets a value indicating whether the sidebar is visible.
        /// </summary>
        /// <value><c>true</c> if the sidebar is visible; otherwise, <c>false</c>.</value>
        public override bool IsSidebarVisible
        {
            get
            {
                return true;
            }
        }
        
        /// <summary>
        /// Gets a value indicating whether the browsing view is visible.
        /// </summary>
        /// <value><c>true</c> if the browsing view is visible; otherwise, <c>false</c>.</value>
        public override bool IsBrowsingView
        {
            get
            {
                return true;
            }
        }
        
        /// <summary>
        /// Gets a value indicating whether the taskbar center button cutout is visible.
        /// </summary>
        /// <value><c>true</c> if the taskbar center button cutout is visible; otherwise, <c>false</c>.</value>
        public override bool HasTaskbarCenterButtonCutout
        {
            get
            {
                return false;
            }
        }
        
        /// <summary>
        /// Gets a value indicating whether the taskbar menu button cutout is visible.
        /// </summary>
        /// <value><c>true</c> if the taskbar menu button cutout is visible; otherwise, <c>false</c>.</value>
        public override bool HasTaskbarMenuButtonCutout
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Gets the library adapter.
        /// </summary>
        /// <value>The library adapter.</value>
        protected override Ellemex.Framework.MediaLibrary.LibraryAdapter LibraryAdapter
        {
            // The store browses web pages rather than a media library, so no adapter is supplied.
            get { return null; }
        }
        #endregion MainViewModelBase members

        #region IAppStore members
        /// <summary>
        /// 获取或设置承载商店网页的浏览器控件。
        /// </summary>
        /// <value>承载商店网页的浏览器控件。</value>
        public WebBrowser PagesContainer { get; set; }


        /// <summary>
        /// Hidden browser used only to request the logout URL; it is never shown and is set to null
        /// on dispose.
        /// </summary>
        private  WebBrowser webbrowser = new WebBrowser();
        /// <summary>
        /// Set to false after the first successful sign-in registration, so the first-license
        /// registration in the sign-in handler happens once per instance.
        /// </summary>
        private bool isFirstLoggedOn = true;

        /// <summary>
        /// Serials activated while no user is authenticated, kept until the next sign-in registers
        /// them or a sign-out discards them.
        /// </summary>
        private readonly IList<IAbstractSerialNumber> trackingSerialNumbers =
            new List<IAbstractSerialNumber>();

        /// <summary>
        /// Products whose activation was announced through SerialNumberActivated. Entries are added
        /// without duplicates and dropped by RemoveProductNotification or on inactivation.
        /// </summary>
        private readonly IList<EllemexProductId> newlyInstalledProducts =
            new List<EllemexProductId>();

        /// <summary>
        /// Backing field for TopicId. Writing it directly, as NavigateTo does when inactive and
        /// OnDeactivated does, skips both the change notification and the navigation.
        /// </summary>
        private WebLinkId topicId = WebLinkId.AppStoreHomePage;
        
        /// <summary>
        /// Gets or sets the type of the web page.
        /// </summary>
        /// <value>The type.</value>
        public WebLinkId TopicId
        {
            get
            {
                // WebBrowser.Version reports the installed browser engine version. When it is 6 or
                // older the stored topic is overridden with the attach-files page; with no
                // container attached, the stored topic is returned.
                if (PagesContainer == null || PagesContainer.Version.Major > 6)
                {
                    return topicId;
                }

                return WebLinkId.AttachFilesPage;
            }

            // The setter navigates even when the value is unchanged, so assigning the same topic
            // again reloads the page. Only a real change raises PropertyChanged.
            private set
            {
                if (topicId != value)
                {
                    topicId = value;
                    this.ReportPropertyChanged("TopicId");
                }

                this.NavigateToStartPage();
            }
        }

        /// <summary>
        /// Notifes that user has activated a new license
        /// </summary>
        public event EventHandler<ActivationEventArgs> SerialNumberActivated;

        /// <summary>
        /// Notfies that user has deactivated a license
        /// </summary>
        public event EventHandler<ActivationEventArgs> SerialNumberInactivated;

        /// <summary>
        /// Occurs when [product purchased].
        /// </summary>
        public event EventHandler<ProductEventArgs> ProductPurchased;

        /// <summary>
        /// Occurs when [product download].
        /// </summary>
        public event EventHandler<ProductEventArgs> ProductDownloaded;

        /// <summary>
        /// Occurs when [product install].
        /// </summary>
        public event EventHandler<ProductEventArgs> ProductInstalled;

        /// <summary>
        /// Occurs when a photobook was purchased
        /// </summary>
        public event EventHandler<PhotobookPurchasedEventArgs> PhotobookPurchased;

        /// <summary>
        /// Occurs when a photobook go to AppStoreViewModel PhotobookCountryMismatch pages.
        /// </summary>
        public event EventHandler PhotobookCountryMismatch;

        /// <summary>
        /// Gets or sets a value indicating whether this <see cref="AppStoreViewModel"/> is offline.
        /// </summary>
        /// <value><c>true</c> if is offline; otherwise, <c>false</c>.</value>
        public bool IsOffline
        {
            get
            {
                return isOffline;
            }

            set
            {
                if (isOffline != value)
                {
                    isOffline = value;
                    this.ReportPropertyChanged("IsOffline");
                }
            }
        }

        /// <summary>
        /// A value that indicates whether Updates are  is available
        /// </summary>
        /// <value><c>true</c> if updates are available; otherwise, <c>false</c>.</value>
        public bool IsUpdatesAvailable
        {
            get
            {
                return isUpdatesAvailable;
            }

            set
            {
                if (isUpdatesAvailable != value)
                {
                    isUpdatesAvailable = value;
                    this.ReportPropertyChanged("IsUpdatesAvailable");
                }
            }
        }

        /// <summary>
        /// The Restart Title.
        /// </summary>
        public static string RestartTitle
        {
            get
            {
                // Each restart string casts the current WPF application to EllemexApplication and
                // fills the application name into a localized format string. An application object
                // of another type would make the cast throw.
                EllemexApplication ellemexApp = (EllemexApplication)System.Windows.Application.Current;
                return string.Format(CultureInfo.CurrentCulture, Resources.Strings.IDS_PLUGIN_APP_STORE_RESTART_TITLE, ellemexApp.Name);
            }
        }

        /// <summary>
        /// The Restart Instruction.
        /// </summary>
        public static string RestartInstruction
        {
            get
            {
                EllemexApplication ellemexApp = (EllemexApplication)System.Windows.Application.Current;
                return string.Format(CultureInfo.CurrentCulture, Resources.Strings.IDS_PLUGIN_APP_STORE_RESTART_INSTRUCTION, ellemexApp.Name);
            }
        }

        /// <summary>
        /// RestartOptionOne.
        /// </summary>
        public static string RestartOptionOne
        {
            get
            {
                EllemexApplication ellemexApp = (EllemexApplication)System.Windows.Application.Current;
                return string.Format(CultureInfo.CurrentCulture, Resources.Strings.IDS_PLUGIN_APP_STORE_RESTART_OPTION_ONE, ellemexApp.Name);
            }
        }

        /// <summary>
        /// The Restart Option Two.
        /// </summary>
        public static string RestartOptionTwo
        {
            get
            {
                EllemexApplication ellemexApp = (EllemexApplication)System.Windows.Application.Current;
                return string.Format(CultureInfo.CurrentCulture, Resources.Strings.IDS_PLUGIN_APP_STORE_RESTART_OPTION_TWO, ellemexApp.Name);
            }
        }

        /// <summary>
        /// The second restart description.
        /// </summary>
        public static string RestartDescriptionTwo
        {
            get
            {
                EllemexApplication ellemexApp = (EllemexApplication)System.Windows.Application.Current;
                return string.Format(CultureInfo.CurrentCulture, Resources.Strings.IDS_PLUGIN_APP_STORE_RESTART_DESCRIPTION_TWO, ellemexApp.Name);
            }
        }

        /// <summary>
        /// Gets the Updates Available Prompt.
        /// </summary>
        public static string UpdatesAvailablePrompt
        {
            get
            {
                EllemexApplication ellemexApp = (EllemexApplication)System.Windows.Application.Current;
                return string.Format(CultureInfo.CurrentCulture, Resources.Strings.IDS_PLUGIN_APP_STORE_UPDATES_AVAILABLE_PROMPT, ellemexApp.Name);
            }
        }

        /// <summary>
        /// Restarts the Now.
        /// </summary>
        public static ICommand RestartNowCommand
        {
            get
            {
                // Each read of this property creates a new command instance. Execute closes the
                // restart dialog and then shuts the whole application down, leaving the actual
                // restart to the user.
                return new GenericCommand
                {
                    CanExecuteCallback = e => true,
                    ExecuteCallback = e =>
                    {
                        RestartMediaHubDialog.HideRestartDialog();
                        System.Windows.Application.Current.Shutdown();
                    },
                };
            }
        }

        /// <summary>
        /// Restarts the later.
        /// </summary>
        public static ICommand RestartLaterCommand
        {
            get
            {
                // Closes the dialog without shutting down. Closing it also triggers the closing
                // callback passed to ShowRestartDialog, which sets IsUpdatesAvailable.
                return new GenericCommand
                {
                    CanExecuteCallback = e => true,
                    ExecuteCallback = e =>
                    {
                        RestartMediaHubDialog.HideRestartDialog();
                    },
                };
            }
        }

        /// <summary>
        /// 导航至商店软件主页。
        /// </summary>
        /// <param name="topic">网页主题的类型。</param>
        /// <param name="genId">产品线代码（generation id）。</param>
        /// <param name="xmlSnippet">具有XML格式的附加参数信息。</param>
        /// <param name="storeLinkType">具有StoreLinkType类型的局部变量。</param>
        /// <param name="runningNumberRequired">是否需要加载的有效期长度，true表示有限制，false表示不受限制。</param>
        void IAppStore.NavigateTo(WebLinkId topic, int genId, string xmlSnippet, StoreLinkType storeLinkType, bool runningNumberRequired)
        {
            // The parameters are stored before the topic changes because the TopicId setter
            // immediately calls NavigateToStartPage, which reads them.
            this.xmlSnip = xmlSnippet;
            this.generationId = genId;
            this.linkType = storeLinkType;
            this.requiresRunningNumber = runningNumberRequired;
            // When the view is active the property setter navigates at once. Otherwise only the
            // field is written and no navigation happens here; TrySelectView then brings the store
            // view forward.
            if (this.IsActive)
            {
                this.TopicId = topic;
            }
            else
            {
                this.topicId = topic;
            }

            this.MainView.TrySelectView(ContractName);
        }

        /// <summary>
        /// 导航至商店软件主页。
        /// </summary>
        /// <param name="topic">网页主题的类型。</param>
        /// <param name="genId">产品线代码（generation id）。</param>
        /// <param name="xmlSnippet">具有XML格式的附加参数信息。</param>
        void IAppStore.Load(WebLinkId topic, int genId, string xmlSnippet)
        {
            // Load always forces the POST start-page path by resetting linkType. It keeps the
            // previous requiresRunningNumber, and it navigates through the property even when the
            // view is inactive.
            this.xmlSnip = xmlSnippet;
            this.generationId = genId;
            this.linkType = StoreLinkType.StartPage;
            this.TopicId = topic;
        }

        /// <summary>
        /// 购买产品。
        /// </summary>
        /// <param name="productName">产品显示名称。</param>
        /// <param name="pathForDownload">下载路径。</param>
        /// <param name="license">（新产品）表示成功购买的序列号；（升级产品）表示已购产品的序列号；（试用转正式商品）表示已安装试用产品的序列号。</param>
        /// <param name="needUpdated">标识购买的产品是否需要更新至商店。</param>
        /// <param name="isExtension">标识购买的产品是否是商店扩展产品。</param>
        /// <param name="cookies">cookies.</param>
        void IAppStore.Purchase(string productName, string pathForDownload, string license, bool needUpdated, bool isExtension, string cookies)
        {
            // A caller may omit the download path, in which case GetPathForDownload derives the
            // extra download from the license's product, or yields empty when none is needed.
            if (String.IsNullOrEmpty(pathForDownload))
            {
                pathForDownload = GetPathForDownload(license);
            }

            if (ProductPurchased != null)
            {
                ProductPurchased(this, new ProductEventArgs(productName));
            }

            // With no download at all, the license is committed directly without reloading the
            // store page and nothing is downloaded or installed.
            if (String.IsNullOrEmpty(pathForDownload))
            {
                this.Activate(license, false);
                return;
            }

            // Products that need an update show an OK-only prompt that names the product, with
            // wording that depends on isExtension. Any result other than OK, such as closing the
            // box, cancels the download.
            if (needUpdated)
            {
                string message = string.Format(CultureInfo.CurrentCulture, isExtension ? Resources.Strings.IDS_PLUGIN_APP_STORE_BUY_NOW_PROMPT_EXTENSIONS : Resources.Strings.IDS_PLUGIN_APP_STORE_BUY_NOW_PROMPT_THEME_PACKS, productName);
                if (UXMessageBox.Show(message, Resources.Strings.IDS_PLUGIN_APP_STORE_BUY_NOW_TITLE, MessageBoxButton.OK) != MessageBoxResult.OK)
                {
                    return;
                }
            }
            else
            {
                IAbstractSerialNumber serial = Global.GetAbstractSerialNumber(license);
                if (serial != null)
                {
                    EllemexProductId productId = serial.GetProduct();
                    // For the four creative-pack and BD product ids, retail or trial, an
                    // informational message is shown. Its result is ignored and the purchase
                    // continues.
                    if (productId == EllemexProductId.eBlueCreativePackTrial || productId == EllemexProductId.eBlueCreativePack || productId == EllemexProductId.eBlueBDModjaTrial || productId == EllemexProductId.eBlueBDModja)
                    {
                        UXMessageBox.Show(string.Format(CultureInfo.CurrentCulture, Resources.Strings.IDS_PLUGIN_APP_STORE_BUY_NOW_PROMPT_THEME_PACKS, Resources.Strings.IDS_PLUGIN_APP_STORE_BUY_NOW_PROMPT_CREATIVE_PACK), Resources.Strings.IDS_PLUGIN_APP_STORE_BUY_NOW_TITLE, MessageBoxButton.OK);
                    }
                }
            }

            ProductInstallationViewModel productInstallationViewModel = Sdk.CompositionHelper.Default.Container.GetExportedValue<ProductInstallationViewModel>();
            // A product already being installed is not downloaded again. If Download reports that
            // no download started, the license is still activated so the purchase is not lost; on
            // success, activation happens later in ProductDownloadViewModel_ProductDownloaded.
            if ((productInstallationViewModel != null) && !productInstallationViewModel.IsInstalling(productName))
            {
                bool isDownloaded = ProductDownloadViewModel.Download(
                    productName,
                    pathForDownload,
                    cookies,
                    new ProductInformation
                    {
                        Name = productName,
                        License = license,
                        NeedUpdated = needUpdated,
                        IsExtension = isExtension
                    });

                if (!isDownloaded)
                {
                    Activate(license, false);
                }
            }
        }

        /// <summary>
        /// 验证序列号是否有效。
        /// </summary>
        /// <param name="serialNumber">序列号。</param>
        /// <returns>如果验证成功（序列号有效）返回true；否则返回false。</returns>
        bool IAppStore.CheckSerialNumber(string serialNumber)
        {
            // The validate flag checks the serial without committing it. Setup is disposed on
            // every path by the using block.
            using (ILicenseSetup setup = Global.GetLicenseSetup(true))
            {
                ILicenseSetup.Error result = setup.StoreSerialNumber(
                        serialNumber,
                        ILicenseSetup.StoreSerialNumberInputFlags.SNIF_VALIDATE_SERNO,
                        InstallerCategory.ICA_MAIN,
                        EllemexApplicationId.AID_UNKNOWN);

                Trace.TraceInformation(result.ToString());
                // Five codes count as passing: no error, install time limit exceeded, invalid
                // format, max installation count exceeded and no root public key. All other codes
                // return false.
                return result == ILicenseSetup.Error.LIC_NO_ERROR ||
                       result == ILicenseSetup.Error.LIC_INSTALL_TIME_LIMIT_EXCEEDED ||
                       result == ILicenseSetup.Error.LIC_INVALID_FORMAT_OF_SERIAL_NUMBER ||
                       result == ILicenseSetup.Error.LIC_MAX_INSTALLATION_COUNT_EXCEEDED ||
                       result == ILicenseSetup.Error.LIC_NO_ROOT_PUBLIC_KEY;
            }
        }

        /// <summary>
        /// 激活软件。
        /// </summary>
        /// <param name="serialNumber">序列号。</param>
        /// <returns>如果验证成功（序列号有效）返回LIC_NO_ERROR；否则返回相应错误号，零公钥未安装，返回LIC_NO_ROOT_PUBLIC_KEY；</returns>
        ILicenseSetup.Error IAppStore.Activate(string serialNumber)
        {
            // Commits with a page reload, then treats the same five codes as CheckSerialNumber
            // does as success for the purpose of fetching the extra download; the raw result is
            // returned to the caller either way.
            ILicenseSetup.Error result = this.Activate(serialNumber, true);
            if (result == ILicenseSetup.Error.LIC_NO_ERROR || result == ILicenseSetup.Error.LIC_INSTALL_TIME_LIMIT_EXCEEDED || result == ILicenseSetup.Error.LIC_INVALID_FORMAT_OF_SERIAL_NUMBER || result == ILicenseSetup.Error.LIC_MAX_INSTALLATION_COUNT_EXCEEDED || result == ILicenseSetup.Error.LIC_NO_ROOT_PUBLIC_KEY)
            {
                string path = GetPathForDownload(serialNumber);
                if (!String.IsNullOrEmpty(path))
                {
                    var productInstallationViewModel = Sdk.CompositionHelper.Default.Container.GetExportedValue<ProductInstallationViewModel>();
                    if ((productInstallationViewModel != null) && !productInstallationViewModel.IsInstalling(Resources.Strings.IDS_PLUGIN_APP_STORE_PRODUCT_NAME_DOBLY))
                    {
                        // Reuses the store page's cookies for the download, turning separators
                        // from semicolons into commas. For example "a=1; b=2" becomes "a=1, b=2";
                        // with no container, document or cookie an empty string is passed.
                        string cookies = (this.PagesContainer != null && this.PagesContainer.Document != null && !string.IsNullOrEmpty(this.PagesContainer.Document.Cookie)) ? this.PagesContainer.Document.Cookie.Replace(';', ',') : string.Empty;

                        ProductDownloadViewModel.Download(
                            Resources.Strings.IDS_PLUGIN_APP_STORE_PRODUCT_NAME_DOBLY,
                            path,
                            cookies,
                            new ProductInformation
                            {
                                Name = Resources.Strings.IDS_PLUGIN_APP_STORE_PRODUCT_NAME_DOBLY,
                                License = serialNumber,
                                NeedUpdated = false,
                                IsExtension = false
                            });
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// 反激活软件。
        /// </summary>
        /// <param name="serialNumber">序列号。</param>
        void IAppStore.Inactivate(string serialNumber)
        {
            // An unparsable serial yields null, and the call then does nothing.
            IAbstractSerialNumber serial = Global.GetAbstractSerialNumber(serialNumber);
            if (serial != null)
            {
                this.Inactivate(serial);
            }
        }

        /// <summary>
        /// Clears the "newly installed" marker for each given product and returns true when at
        /// least one was present. Passing an empty array returns false; a null array throws.
        /// </summary>
        bool IAppStore.RemoveProductNotification(params EllemexProductId[] productIds)
        {
            if (productIds == null)
            {
                throw new ArgumentNullException("productIds");
            }

            lock (this.newlyInstalledProducts)
            {
                bool result = false;
                foreach (EllemexProductId productId in productIds)
                {
                    if (this.newlyInstalledProducts.Remove(productId))
                    {
                        result = true;
                    }
                }

                return result;
            }
        }

        /// <summary>
        /// The comma-separated reference list is split as-is, so "12,,34" yields three ids with an
        /// empty middle one. A null or empty string raises nothing.
        /// </summary>
        void IAppStore.OnPhotobookPurchased(string referenceIds)
        {
            if (string.IsNullOrEmpty(referenceIds))
            {
                return;
            }

            if (this.PhotobookPurchased != null)
            {
                this.PhotobookPurchased(
                    this, new PhotobookPurchasedEventArgs(referenceIds.Split(',').AsEnumerable()));
            }
        }

        void IAppStore.OnPhotobookCountryMismatch()
        {
            if (this.PhotobookCountryMismatch != null)
            {
                this.PhotobookCountryMismatch(this, new EventArgs());
            }
        }
        #endregion IAppStore members

        #region Private methods
        /// <summary>
        /// Commits a serial and, on success, replaces matching store trials, reloads licensing,
        /// optionally reloads the page, registers or queues the serial, announces it and may show a
        /// shortcut. The returned code is the setup result, or the helper's exit code when the
        /// fallback ran.
        /// </summary>
        private ILicenseSetup.Error Activate(string serialNumber, bool needReloading)
        {
            using (ILicenseSetup setup = Global.GetLicenseSetup(true))
            {
                ILicenseSetup.Error result = setup.StoreSerialNumber(
                        serialNumber,
                        ILicenseSetup.StoreSerialNumberInputFlags.SNIF_COMMIT_LICENSE,
                        InstallerCategory.ICA_MAIN,
                        EllemexApplicationId.AID_UNKNOWN);

                Trace.TraceInformation(result.ToString());

                // When the setup API reports a missing root public key, the external helper is
                // tried. Its exit code is read as an ILicenseSetup.Error and replaces the result.
                // A missing or unstartable helper leaves the original result in place.
                if (result == ILicenseSetup.Error.LIC_NO_ROOT_PUBLIC_KEY && File.Exists(SerialHelper))
                {
                    try
                    {
                        // The serial passes through SanitizeSerialArgument so that only letters,
                        // digits and hyphens reach the helper's command line.
                        Process process = Process.Start(SerialHelper, CommandPrefixAddSerialNumber + SanitizeSerialArgument(serialNumber));
                        if (process != null)
                        {
                            // Blocks the calling thread until the helper exits, because its exit
                            // code decides the rest of the activation.
                            process.WaitForExit();
                            result = (ILicenseSetup.Error)process.ExitCode;
                        }
                    }
                    catch (Win32Exception ex)
                    {
                        Trace.TraceInformation(ex.Message);
                    }
                }
                
                if (result == ILicenseSetup.Error.LIC_NO_ERROR)
                {
                    IAbstractSerialNumber serial = Global.GetAbstractSerialNumber(serialNumber);
                    if (serial != null)
                    {
                        // The trial cleanup is skipped only for a serial that is both
                        // store-distributed and a demo, so activating a store trial never removes
                        // other trials.
                        if (!serial.IsAppStoreDistributon() || !serial.IsDemo())
                        {
                            EllemexProductId trialProductId;
                            if (Retail2Trial.TryGetValue(serial.GetProduct(), out trialProductId))
                            {
                                foreach (IAbstractSerialNumber trialSerial in LicenseHelper.AbstractSerialNumbers)
                                {
                                    if (trialSerial.IsAppStoreDistributon() && trialSerial.IsDemo() && trialSerial.GetProduct() == trialProductId)
                                    {
                                        Inactivate(trialSerial);
                                    }
                                }
                            }
                        }

                        // Licensing is reloaded after any trial removals, so the reloaded state
                        // reflects both the new serial and the removed trials.
                        LicenseHelper.ReloadLicense();

                        if (needReloading)
                        {
                            NavigateToStartPage();
                        }

                        // Without an authenticated user the serial is queued for the next
                        // UserAuthenticated event instead of being registered now.
                        lock (this.trackingSerialNumbers)
                        {
                            var userAuthentication = Sdk.CompositionHelper.Default.Container.GetExportedValueOrDefault<IUserAuthentication>();
                            if ((userAuthentication != null) && userAuthentication.IsAuthenticated)
                            {
                                RegisterProduct(serial);
                            }
                            else
                            {
                                this.trackingSerialNumbers.Add(serial);
                            }
                        }

                        // The handler is copied to a local before the null check so that a
                        // concurrent unsubscribe cannot leave a null delegate to invoke. The
                        // product is marked as newly installed only when someone listens.
                        EventHandler<ActivationEventArgs> activated = SerialNumberActivated;
                        if (activated != null)
                        {
                            lock (this.newlyInstalledProducts)
                            {
                                if (!this.newlyInstalledProducts.Contains(serial.GetProduct()))
                                {
                                    this.newlyInstalledProducts.Add(serial.GetProduct());
                                }
                            }

                            activated(this, new ActivationEventArgs(serial));
                        }

                        // All three content limitations must be read successfully and all must
                        // hold a state above LLS_NO before the helper is asked to show the
                        // shortcut. period and the three states are reused as ref outputs.
                        int period = -1;
                        EnumLicenseLimitationState bd = EnumLicenseLimitationState.LLS_NO, 
                                                   be = EnumLicenseLimitationState.LLS_NO, 
                                                   bf = EnumLicenseLimitationState.LLS_NO;
                        if (serial.InternalGetLimitation(LicenseLimitationId.LLI_PREMIUM_CONTENT, ref period, ref bd) == InternalGetLimitation_Error.Success 
                            && serial.InternalGetLimitation(LicenseLimitationId.LLI_ULTRA_UPG_CONTENT, ref period, ref be) == InternalGetLimitation_Error.Success
                            && serial.InternalGetLimitation(LicenseLimitationId.LLI_UPG_CONTENT, ref period, ref bf) == InternalGetLimitation_Error.Success
                            && (int)bd > 0 && (int)be > 0 && (int)bf > 0)
                        {
                            if (File.Exists(SerialHelper))
                            {
                                try
                                {
                                    Process process = Process.Start(SerialHelper, CommandPrefixShowBluePlayerShortcut);
                                    if (process != null)
                                    {
                                        process.WaitForExit();
                                    }
                                }
                                catch (Win32Exception ex)
                                {
                                    Trace.TraceInformation(ex.Message);
                                }
                            }
                        }
                    }

                    // Tells WPF to re-evaluate CanExecute on all commands so that
                    // license-dependent buttons update. This happens after any successful commit,
                    // even if the serial could not be parsed.
                    CommandManager.InvalidateRequerySuggested();
                }

                return result;
            }
        }

        /// <summary>
        /// Keeps letters, digits and '-' only. For example "AB12-CD34 EF" becomes "AB12-CD34EF",
        /// and null or empty input gives an empty string.
        /// </summary>
        private static string SanitizeSerialArgument(string serialNumber)
        {
            if (string.IsNullOrEmpty(serialNumber))
            {
                return string.Empty;
            }

            return new string(serialNumber.Where(c => char.IsLetterOrDigit(c) || c == '-').ToArray());
        }

        /// <summary>
        /// Removes a serial through the setup API, where a negative result means failure. A failure
        /// falls back to the helper with the formatted serial, whose exit code then decides success
        /// by the same non-negative rule.
        /// </summary>
        private void Inactivate(IAbstractSerialNumber serial)
        {
            using (ILicenseSetup setup = Global.GetLicenseSetup(true))
            {
                int result = setup.RemoveSerialNumber(serial);
                if (result < 0 && File.Exists(SerialHelper))
                {
                    try
                    {
                        Process process = Process.Start(SerialHelper, CommandPrefixRemoveSerialNumber + serial.GetFormattedSerialString(SerialFormat_Flag.SERIAL_FORMAT_DEFAULT));
                        if (process != null)
                        {
                            process.WaitForExit();
                            result = process.ExitCode;
                        }
                    }
                    catch (Win32Exception ex)
                    {
                        Trace.TraceInformation(ex.Message);
                    }
                }

                // On success licensing is reloaded and commands requeried before listeners are
                // told, so handlers see the updated license state.
                if (result >= 0)
                {
                    LicenseHelper.ReloadLicense();
                    CommandManager.InvalidateRequerySuggested();

                    EventHandler<ActivationEventArgs> inactivated = SerialNumberInactivated;
                    if (inactivated != null)
                    {
                        // The newly-installed marker is removed only when a
                        // SerialNumberInactivated handler exists, mirroring how Activate adds it.
                        lock (this.newlyInstalledProducts)
                        {
                            this.newlyInstalledProducts.Remove(serial.GetProduct());
                        }

                        inactivated(this, new ActivationEventArgs(serial));
                    }
                }
            }
        }
        
        /// <summary>
        /// Returns the extra download link only for the five listed products and only when the
        /// required files are not installed; every other case returns an empty string.
        /// </summary>
        private static string GetPathForDownload(string license)
        {
            IAbstractSerialNumber serial = Global.GetAbstractSerialNumber(license);
            if (serial == null)
            {
                return string.Empty;
            }

            EllemexProductId prodId = serial.GetProduct();
            try
            {
                if (prodId == EllemexProductId.eBlueUltra
                    || prodId == EllemexProductId.eBlueUltraTrial
                    || prodId == EllemexProductId.eBluePlayerTrial
                    || prodId == EllemexProductId.eEllemexVisionTrial
                    || prodId == EllemexProductId.eEllemexVision)
                {
                    if (!SolutionExplorerHelper.AreDolbyFilesInstalled())
                    {
                        return DolbyFilesLinkUri;
                    }
                }
            }
            catch (Exception ex)
            {
                // IO-related errors while probing for the files are logged and treated as
                // installed, so no extra download is offered. Other exceptions propagate.
                if (ex.IsIORelatedException())
                {
                    Trace.TraceError("Error locating Dolby files folder!");
                }
                else
                {
                    throw;
                }
            }

            return string.Empty;
        }
        
        /// <summary>
        /// Sends the serial's product data to the account service as culture-formatted strings.
        /// Nothing is sent when no authentication service is exported.
        /// </summary>
        private static void RegisterProduct(IAbstractSerialNumber serial)
        {
            if (serial == null)
            {
                throw new ArgumentNullException("serial");
            }

            IUserAuthentication userAuthentication = Sdk.CompositionHelper.Default.Container
                .GetExportedValueOrDefault<IUserAuthentication>();
            if (userAuthentication != null)
            {
                string generationId = string.Empty;
                SerialNumberGenerationId productGeneration = serial.GetGeneration();
                // When the serial carries no generation (eIgnore), the running application's
                // policy supplies it. If there is no policy, an empty generation id is sent.
                if (productGeneration == SerialNumberGenerationId.eIgnore)
                {
                    IApplicationPolicy applicationPolicy = EllemexApplication.Current.ApplicationPolicy;
                    if (applicationPolicy != null)
                    {
                        generationId = applicationPolicy.GetGeneration();
                    }
                }
                else
                {
                    int value = (int)productGeneration;
                    generationId = value.ToString(CultureInfo.CurrentCulture);
                }

                // The channel is "oem" unless the serial is retail or a demo; the checks run in
                // order, so a serial reported as OEM stays "oem" even when it is also a demo.
                string distributionChannel = "oem";
                if (serial.IsOEMDistribution())
                {
                    distributionChannel = "oem";
                }
                else if (serial.IsRetailDistribution())
                {
                    distributionChannel = "retail";
                }
                else if (serial.IsDemo())
                {
                    distributionChannel = "demo";
                }

                // The seventh value packs the distribution id into the upper 16 bits and the OEM
                // id into the lower. For example, distribution 3 and OEM 5 give (3 << 16) | 5 =
                // 196613.
                userAuthentication.RegisterProduct(
                    generationId,
                    distributionChannel,
                    ((int)serial.GetProductGroup()).ToString(CultureInfo.CurrentCulture),
                    ((int)serial.GetProduct()).ToString(CultureInfo.CurrentCulture),
                    ((int)serial.GetDistrib()).ToString(CultureInfo.CurrentCulture),
                    ((int)SerialNumberAttributeId.eAttr_Exe).ToString(CultureInfo.CurrentCulture),
                    ((((int)serial.GetDistrib()) << 16) | serial.GetOEM()).ToString(CultureInfo.CurrentCulture),
                    null);
            }
        }

        /// <summary>
        /// Passed to ShowRestartDialog as its closing callback. Closing the dialog by either
        /// command or by the window flags that updates are still pending.
        /// </summary>
        private void OnCloseingRestartDialog(object sender, CancelEventArgs e)
        {
            IsUpdatesAvailable = true;
        }

        /// <summary>
        /// 导航至商店软件主页。
        /// </summary>
        public void NavigateToStartPage()
        {
            // The container is read once into a local for the null check, and nothing happens when
            // none is attached. The navigation calls below read PagesContainer again.
            WebBrowser container = this.PagesContainer;
            if (container != null)
            {
                try
                {
                    string country = string.Empty;

                    IUserAuthentication userAuthentication = Sdk.CompositionHelper.Default.Container
                        .GetExportedValueOrDefault<IUserAuthentication>();

                    // The account's country goes into the POST data only for an authenticated
                    // user; otherwise an empty country is sent.
                    if ((userAuthentication != null) && userAuthentication.IsAuthenticated)
                    {
                        country = userAuthentication.AccountData.Country;
                    }

                    // CurrentStartPage navigates by GET to a URL built by WebLinkHelper from the
                    // topic and the running-number flag. Every other link type POSTs topic data to
                    // the configured store home page.
                    if (this.linkType == StoreLinkType.CurrentStartPage)
                    {
                        using (var link = WebLinkHelper.CreateWebLink(this.TopicId, this.requiresRunningNumber))
                        {
                            PagesContainer.Navigate(new Uri(link.GetURL()), string.Empty, null, string.Empty);
                        }
                    }
                    else
                    {
                        byte[] postData = AppStoreTopicHelper.GetPostDataOfTopicId(this.TopicId, this.generationId, country, this.xmlSnip);
                        PagesContainer.Navigate(new Uri(Settings.Default.EllemexAppStoreHomePageUrl), string.Empty, postData, string.Empty);
                    }

                    // Resetting to StartPage makes the GET link a one-shot: the next navigation
                    // posts again unless NavigateTo requests CurrentStartPage anew. If navigation
                    // throws first, the reset is skipped.
                    this.linkType = StoreLinkType.StartPage;
                }
                catch (Exception ex)
                {
                    // COM errors from the browser control and FileNotFoundException are logged and
                    // swallowed, leaving the page unchanged; any other exception propagates to the
                    // caller.
                    if (ex.IsComException() || ex is FileNotFoundException)
                    {
                        Trace.TraceInformation(ex.Message);
                    }
                    else
                    {
                        throw;
                    }
                }
            }
        }
	  #endregion Private methods
    }
}
