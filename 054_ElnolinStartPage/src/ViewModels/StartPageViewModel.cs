/*
 * Backs the start page main view. It supplies the welcome title and fixed view flags, receives the
 * media, burn and faces groups through MEF imports, and offers commands for a guided project and a
 * web link. FacesGroup is computed from the imported faces groups and the ShowFacesOnStartPage
 * setting. For that reason, both the settings listener and OnImportsSatisfied raise its change
 * notification.
 */
namespace Elnolin.StartPage.ViewModels
{
    using System.ComponentModel;
    using System.ComponentModel.Composition;
    using System.Globalization;
    using System.Linq;
    using System.Windows.Input;
    using System.Windows.Threading;
    using Ellemex.Framework.MediaLibrary;
    using Ellemex.License;
    using EvdaZa;
    using Ellemex.MediaLibrary;
    using Elnolin.Sdk.Attributes;
    using Elnolin.Sdk.Helper;
    using Elnolin.Sdk.Resources;
    using Elnolin.Sdk.ViewModels;
    using Elnolin.StartPage.Contracts;
    using Elnolin.StartPage.Groups;
    using Elnolin.StartPage.Helper;
    using Elnolin.StartPage.Properties;

    [Export]
    [ExportViewModel("MainViewMode.StartPage")]
    public class StartPageViewModel : Elnolin.Sdk.ViewModels.MainViewModelBase, IPartImportsSatisfiedNotification
    {
        public StartPageViewModel()
        {
            // Listening on the shared Settings.Default means that when the option tab saves the
            // faces toggle, the start page refreshes without being recreated.
            Settings.Default.PropertyChanged += new PropertyChangedEventHandler(settings_PropertyChanged);
        }

        void settings_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only the faces toggle affects this view model, so changes to other settings are
            // ignored.
            if (e.PropertyName == Settings.ShowFacesOnStartPagePropertyName)
            {
                ReportPropertyChanged("FacesGroup");
            }
        }

    #region IMainContentViewModel Members
        public override string Title
        {
            get
            {
                // The product name is inserted into the localized format string using the current
                // culture.
                return string.Format(CultureInfo.CurrentCulture, Strings.IDS_WELCOME_TO_APPNAME_FORMAT, "Northwind Kwik Media");
            }
        }

        public override bool HasTaskbarCenterButtonCutout
        {
            get { return false; }
        }

        public override bool HasTaskbarMenuButtonCutout
        {
            get { return false; }
        }

        public override bool IsBrowsingView
        {
            get { return true; }
        }

        public override bool IsSidebarVisible
        {
            get { return true; }
        }

        protected override LibraryAdapter LibraryAdapter
        {
            get { return MediaLibraries.LocalLibrary; }
        }
    #endregion

    #region TaskGroups
        private IStartPageGroup mediaGroup;
        /// <summary>
        /// Imports by the concrete type MediaLibraryStartPageGroup, which matches its bare
        /// [Export]. The setter notifies bindings when MEF injects the value.
        /// </summary>
        [Import(typeof(MediaLibraryStartPageGroup))]
        public IStartPageGroup MediaGroup
        {
            get { return mediaGroup; }
            set
            {
                mediaGroup = value;
                ReportPropertyChanged("MediaGroup");
            }
        }

        /// <summary>
        /// This is a contract-named import with recomposition allowed, so MEF can replace the
        /// collection. The items are lazy, so a group is created only when FacesGroup returns it.
        /// </summary>
        [ImportMany("StartPage.FacesGroup", typeof(IStartPageGroup), AllowRecomposition = true)]
        private System.Collections.Generic.IEnumerable<System.Lazy<IStartPageGroup>> facesGroups = null;

        public IStartPageGroup FacesGroup
        {
            get
            {
                // Returns null when nothing was imported, no export exists, or the setting is off.
                // Otherwise it returns the first export's value and ignores any others. For
                // example, with two faces groups and the setting on, the first group is returned.
                return (facesGroups == null || !facesGroups.Any() || !Settings.Default.ShowFacesOnStartPage) ? null : facesGroups.First().Value;
            }
        }

        public void OnImportsSatisfied()
        {
            // Once MEF has set facesGroups, the computed FacesGroup may have changed, so bindings
            // are told to read it again.
            ReportPropertyChanged("FacesGroup");
        }

        private IStartPageGroup burnGroup;
        /// <summary>
        /// Imported by the concrete type BurnAndCopyStartPageGroup, the same way MediaGroup is.
        /// </summary>
        [Import(typeof(BurnAndCopyStartPageGroup))]
        public IStartPageGroup BurnGroup
        {
            get { return burnGroup; }
            set
            {
                burnGroup = value;
                ReportPropertyChanged("BurnGroup");
            }
        }

    #endregion

        public override bool CanGoBack
        {
            get { return false; }
        }

        /// <summary>
        /// Queries the license on every read. It is true when the advertising banner limitation
        /// exists.
        /// </summary>
        public static bool IsAdvertisingAreaEnabled
        {
            get { return LicenseHelper.GetLimitation(LicenseLimitationId.ADVERT_BANNER_STARTPAGE, GetLimitation_Flag.GetLimitation_Flag_Existence); }
        }

        public ICommand CreateProjectGuidedCommand
        {
            get
            {
                return new GenericCommand()
                {
                    CanExecuteCallback = (d) => true,
                    ExecuteCallback = (d) =>
                    {
                        var mainViewModel = Elnolin.Sdk.CompositionHelper.Default.Container.GetExportedValue<IMainViewModel>();

                        // Switches to the image and video library overview. Only if that switch
                        // succeeds does it set the browsing content mode.
                        if (mainViewModel.TrySelectOverview("MainViewMode.ImageVideoLibrary"))
                        {
                            mainViewModel.CurrentViewModel.ContentViewMode = "ImageVideoLibraryViewMode.ImageVideoBrowsing";
                        }

                        // The guide starts at Background priority, after higher-priority work
                        // already pending on the dispatcher. It starts even if the overview switch
                        // failed.
                        this.Dispatcher.BeginInvoke(new System.Action(() => { GuidedWorkflowHelper.StartGuide(); }), DispatcherPriority.Background);
                    }
                };
            }
        }

        public static ICommand WebLinkOpenCommand
        {
            get
            {
                return new GenericCommand()
                {
                    ExecuteCallback = (o) =>
                    {
                        // The web link object is disposed as soon as the page has been opened.
                        using (var webLink = WebLinkHelper.CreateWebLink(WebLinkId.WEBLINK_KWK_STARTPAGE_BUTTON_ADDITIONAL_LINK))
                        {
                            webLink.OpenPage();
                        }
                    }
                };
            }
        }
    }
}
