/*
 * Drives the main export dialog, which lists the web communities from the export proxy as
 * providers. Each time the selected provider or its login state changes, it validates the media
 * items against that community on a thread-pool thread. Back on the UI thread, it swaps the main
 * control to a loading, format-not-supported, login/authorization or property-placeholder view.
 * The proxy's CurrentCommunity is the shared state every step reads, and _communityIdInView tags
 * which community a pending view was built for so that stale results are dropped. Uploading
 * re-checks authentication off the UI thread, then opens the upload window with the filtered items
 * and collected properties and closes this dialog.
 */
namespace MITETOR.WebCommunity.Export.ViewModel
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Linq;
    using System.Threading;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;
    using Core.Interfaces;
    using Core.Model.Data;
    using Core.ViewModel.Interfaces;
    using Model;
    using Model.Interfaces;
    using StringResources;
    using Utils.Client.Abstract;
    using Utils.Client.NotificationCenter.Interfaces;
    using Utils.Client.Tools;
    using View.Interfaces;
    using ViewModel.Interfaces;

    /// <summary>
    /// Implements INotifier so it can post DialogDidClose through NotificationCenter under the
    /// constant NotifierId below.
    /// </summary>
    public class MainExportViewModel : ViewModelBase, IMainExportViewModel, INotifier
    {
        private ObservableCollection<IProviderViewModel> _providers;
        /// <summary>
        /// True from ViewDidLoad until OpenUploadWindow clears it; ViewDidClose posts
        /// DialogDidClose only while it is true, so handing over to the upload window is not
        /// reported as the dialog closing.
        /// </summary>
        private bool _stillMainWindow;
         private bool _isUploadEnabled;
         private int _selectedProvider;
         /// <summary>
         /// Community id the next MainControl assignment was prepared for; the setter ignores the
         /// assignment unless it still matches the proxy's current community.
         /// </summary>
         private string _communityIdInView;
         private Cursor _cursor;
         private UserControl _mainControl;
         /// <summary>
         /// When true, IsUploadEnabled reads false whatever _isUploadEnabled holds.
         /// </summary>
         private bool _mediaListIsEmpty;

         private ICommand _closeCommand;
         private ICommand _uploadCommand;
         private ICommand _showDetailsCommand;
         private ICommand _didLoginCommand;
         private ICommand _didLogoutCommand;

         /// <summary>
         /// Both caches are keyed by community id. Placeholder view models are reused across
         /// provider switches and dropped on logout; authentication flags are seeded false for each
         /// community in Providers, set true by a login notice or a positive check, and set false
         /// by logout.
         /// </summary>
         private IDictionary<string, ICommunityPlaceholderViewModel> CachedCommunityPlaceholders { get; set; }
         private IDictionary<string, bool> CachedAuthenticationStatus { get; set; }

         private IViewFactory ViewFactory { get; set; }
         private IViewModelFactory ViewModelFactory { get; set; }
         private IWebExportProxy WebExportProxy { get; set; }
         private IMediaItemSource MediaItemSource { get; set; }
         private IMediaItemValidator MediaItemValidator { get; set; }

         public MainExportViewModel(IWebExportProxy webExportProxy, IMediaItemSource mediaItemSource, IMediaItemValidator mediaItemValidator, IViewModelFactory viewModelFactory, IViewFactory viewFactory)
         {
             this.WebExportProxy = webExportProxy;
             this.MediaItemSource = mediaItemSource;
             this.MediaItemValidator = mediaItemValidator;
             this.ViewModelFactory = viewModelFactory;
             this.ViewFactory = viewFactory;
             this.HideUploadWindowWhenOpened = false;
             this._mediaListIsEmpty = false;
             this.CachedAuthenticationStatus = new Dictionary<string, bool>();
             this.CachedCommunityPlaceholders = new Dictionary<string, ICommunityPlaceholderViewModel>();
         }

         /// <summary>
         /// When true, OpenUploadWindow hides the upload window right after showing it.
         /// </summary>
         public bool HideUploadWindowWhenOpened { get; set; }
         public INotificationCenter NotificationCenter { get; set; }

         public string NotifierId
         {
             get
             {
                 return "MITETOR.WebCommunity.Export.MainExportViewModel";
             }
         }

         /// <summary>
         /// Selecting index 0 goes through the SelectedProvider setter, which makes the first
         /// community current and starts the first UpdateMainControl.
         /// </summary>
         public override void ViewDidLoad()
         {
             base.ViewDidLoad();
             this.SelectedProvider = 0;
             this._stillMainWindow = true;
         }

         public override void ViewDidClose()
         {
             if (_stillMainWindow) NotificationCenter.Post(this, Notifications.DialogDidClose);
         }

         public ObservableCollection<IProviderViewModel> Providers
         {
             get
             {
                 // Built lazily on first read, with one provider view model per community in the
                 // proxy's order, so SelectedProvider indexes line up with the communities.
                 if (this._providers == null)
                 {
                     this._providers = new ObservableCollection<IProviderViewModel>();
                     var communities = this.WebExportProxy.Communities;
                     foreach (var community in communities)
                     {
                         this._providers.Add(ViewModelFactory.CreateProviderViewModel(community));
                         this.CachedAuthenticationStatus[community.Id] = false;
                     }
                 }
                 return this._providers;
             }
         }

         public UserControl MainControl
         {
             get
             {
                 return this._mainControl;
             }
             // Views from UpdateMainControl arrive asynchronously; if the user switched providers
             // meanwhile, CurrentCommunity no longer equals _communityIdInView and the view built
             // for the old community is discarded. ShowLoadingView writes the field directly to
             // skip this check.
             private set
             {
                 if (this._communityIdInView != WebExportProxy.CurrentCommunity.Id) return; // we cannot update main control for the community that is not set as CurrentCommunity

                 this._mainControl = value;
                 OnPropertyChanged(()=>this.MainControl);
             }
         }

         public string CommunityName
         {
             get
             {
                 return this.WebExportProxy.CurrentCommunity.FriendlyName;
             }
         }

         public int SelectedProvider
         {
             get
             {
                 return this._selectedProvider;
             }
             set
             {
                 // The value is an index into Providers, not an id; with an empty Providers list
                 // the proxy's current community is left unchanged but notifications still fire
                 // and the main control is still rebuilt.
                 this._selectedProvider = value;
                if (this.Providers.Count > 0)
                    this.WebExportProxy.SetAsCurrentCommunity(this.Providers[value].Id);
                 OnPropertyChanged(() => this.SelectedProvider);
                 OnPropertyChanged(() => this.CommunityName);
                 OnPropertyChanged(() => this.DetailsVisibility);
                 this.UpdateMainControl();
             }
         }

         public Cursor Cursor
         {
             get
             {
                 return this._cursor;
             }
             set
             {
                 if (this._cursor == value) return;
                 this._cursor = value;
                 OnPropertyChanged(() => this.Cursor);
             }
         }

         public Visibility DetailsVisibility
         {
             get
             {
                 // GetFilteredMediaItems reruns validation for the current community, and the
                 // details link shows only when some items were rejected. For example, 5 items
                 // with 3 left at NotStarted gives 5 > 3, so Visible; all 5 passing gives Hidden.
                 if (this.MediaItemSource.GetMediaItems().Count > GetFilteredMediaItems().Count)
                 {
                     return Visibility.Visible;
                 }

                 return Visibility.Hidden;
             }
         }

         public bool IsUploadEnabled
         {
             get
             {
                 if (_mediaListIsEmpty) return false;
                 return this._isUploadEnabled;
             }
             set
             {
                 if (this._isUploadEnabled == value) return;
                 this._isUploadEnabled = value;
                 OnPropertyChanged(() => this.IsUploadEnabled);
             }
         }

         public ICommand CloseCommand
         {
             get
             {
                 if (this._closeCommand == null)
                     this._closeCommand = new RelayCommand((param) => (param as MITETOR.Utils.Client.Interface.IWindow).Close());
                 return this._closeCommand;
             }
         }

         public ICommand UploadCommand
         {
             get
             {
                 if (this._uploadCommand == null)
                     this._uploadCommand = new RelayCommand((param) =>
                     {
                         // The authentication check and the gathering of items and properties run
                         // on a thread-pool thread; both outcomes marshal back to the dispatcher
                         // before touching windows or bound properties.
                         ThreadPool.QueueUserWorkItem(
                             x =>
                             {
                                 if (WebExportProxy.CurrentCommunity.AuthenticationManager.IsAuthenticated)
                                 {
                                     var mediaItems = this.GetFilteredMediaItems();
                                     var properties = this.ObtainPropertiesDictionary();

                                     MainThread.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal,
                                       new Action(
                                           () =>
                                           {
                                               // The upload window is opened before this dialog
                                               // closes; OpenUploadWindow clears _stillMainWindow
                                               // first, so the close does not post DialogDidClose.
                                               OpenUploadWindow(mediaItems, properties);
                                               (param as MITETOR.Utils.Client.Interface.IWindow).Close();
                                           }
                                       )
                                   );
                                 }
                                 else
                                 {
                                     MainThread.BeginInvoke(
                                     System.Windows.Threading.DispatcherPriority.Normal,
                                     new Action(
                                         () =>
                                         {
                                             // On a failed check the error is shown and the logout
                                             // path runs for the current community, which clears
                                             // its cached flag and placeholder and rebuilds the
                                             // main control, landing on the login or authorization
                                             // view.
                                             HandleError(Strings.IDS_AUTHENTICATION_LOGOIN_FAILED, null, true);
                                             DidLogoutCommand.Execute(WebExportProxy.CurrentCommunity.Id);
                                         }
                                     )
                                 );
                                 }
                             }
                             );

                         // These run on the UI thread right after queueing, so the wait cursor and
                         // loading view appear while the background check runs.
                         this.Cursor = Cursors.Wait;
                         this.ShowLoadingView();
                     });
                 return this._uploadCommand;
             }
         }

         public ICommand ShowDetailsCommand
         {
             get
             {
                 if (this._showDetailsCommand == null)
                     this._showDetailsCommand = new RelayCommand((param) =>
                        {
                            // Lists the items that failed the most recent validation run (any Result but
                            // NotStarted).
                            var errouneousMediaItems = MediaItemSource.GetMediaItems(item => item.Result != ResultType.NotStarted);
                            var message = String.Format("The following files can't be uploaded to {0}", WebExportProxy.CurrentCommunity.FriendlyName);
                            IDetailsViewModel viewModel = ViewModelFactory.CreateDetailsViewModel(errouneousMediaItems, message);
                            MITETOR.Utils.Client.Interface.IWindow view = this.ViewFactory.CreateDetailsView(viewModel);
                            // The details window is owned by the main export view and ShowDialog
                            // blocks until it closes.
                            view.Owner = ViewFactory.MainExportView;
                            view.ShowDialog();
                        }
                     );
                 return this._showDetailsCommand;
             }
         }

         public ICommand DidLoginCommand
         {
             get
             {
                 if (this._didLoginCommand == null)
                     this._didLoginCommand = new RelayCommand((param) =>
                     {
                         // The parameter carries the community id; a null, non-string or empty
                         // parameter is ignored.
                         var communityId = param as string;
                         if (String.IsNullOrEmpty(communityId)) return;

                         this.CachedAuthenticationStatus[communityId] = true;
                         // Only the visible community needs a rebuild; the others pick up the
                         // cached flag the next time they are selected.
                         if (communityId == WebExportProxy.CurrentCommunity.Id)
                         {
                             this.UpdateMainControl();
                         }
                     });
                 return this._didLoginCommand;
             }
         }

         public ICommand DidLogoutCommand
         {
             get
             {
                 if (this._didLogoutCommand == null)
                     this._didLogoutCommand = new RelayCommand((param) =>
                     {
                         var communityId = param as string;
                         if (String.IsNullOrEmpty(communityId)) return;

                         this.CachedAuthenticationStatus[communityId] = false;
                         // Dropping the placeholder makes ShowCommunityPlaceholderView build a
                         // fresh view model, with a fresh binding, after the next login.
                         this.CachedCommunityPlaceholders.Remove(communityId);
                         if (communityId == WebExportProxy.CurrentCommunity.Id)
                         {
                             this.UpdateMainControl();
                         }
                     });
                 return this._didLogoutCommand;
             }
         }

         private void UpdateMainControl()
         {
             // The order is: wait cursor, capture the id, queue the checks, then show the loading
             // view synchronously so the old control is replaced at once.
             this.Cursor = Cursors.Wait;

             // Captured on the UI thread, so whichever branch runs tags its view with the
             // community that was current when the refresh began.
             string communityId = WebExportProxy.CurrentCommunity.Id;
             ThreadPool.QueueUserWorkItem(_ =>
             {
                 // A branch is chosen as follows: if no item passes validation, the
                 // format-not-supported view is shown; if items pass but the community is not
                 // authenticated, the login or authorization view is shown; otherwise the property
                 // placeholder is shown.
                 if (this.GetFilteredMediaItems().Count == 0)
                 {
                     MainThread.BeginInvoke(
                         System.Windows.Threading.DispatcherPriority.Normal,
                         new Action(
                             () =>
                             {
                                 this._communityIdInView = communityId;
                                 ShowFormatNotSupportedView();
                             }
                         )
                     );
                 }
                 else if (!IsCurrentProviderAuthenticated())
                 {
                     MainThread.BeginInvoke(
                         System.Windows.Threading.DispatcherPriority.Normal,
                         new Action(
                             () =>
                             {
                                 this._communityIdInView = communityId;
                                 ShowAuthenticationView();
                             }
                         )
                     );
                 }
                 else
                 {
                     MainThread.BeginInvoke(
                         System.Windows.Threading.DispatcherPriority.Normal,
                         new Action(
                             () =>
                             {
                                 this._communityIdInView = communityId;
                                 ShowCommunityPlaceholderView();
                             }
                         )
                     );
                 }
                 // Queued after the branch's invoke at the same priority, so the cursor returns to
                 // the arrow after the new view is in place.
                 MainThread.BeginInvoke(
                         System.Windows.Threading.DispatcherPriority.Normal,
                         new Action(
                             () =>
                             {
                                 this.Cursor = Cursors.Arrow;
                             }
                         )
                     );
                 });
             this.ShowLoadingView();
         }

         private void ShowLoadingView()
         {
             var viewModel = this.ViewModelFactory.CreateLoadingViewModel(Strings.IDS_COMMON_LOADING);
             // Assigns the field and raises the change directly, so the loading view is shown
             // regardless of _communityIdInView.
             this._mainControl = this.ViewFactory.CreateLoadingView(viewModel);
             OnPropertyChanged(() => this.MainControl);
         }

         private void OpenUploadWindow(IList<IMediaItem> mediaItems, IDictionary<UploadProperty, string> properties)
         {
             this._stillMainWindow = false;
             // The upload window view model gets the proxy itself, the filtered items and the
             // property dictionary, which is null when the current community has no placeholder or
             // property view model.
             IUploadWindowViewModel uploadWindowViewModel = this.ViewModelFactory.CreateUploadWindowViewModel(this.WebExportProxy, mediaItems, properties);
             MITETOR.Utils.Client.Interface.IWindow window = this.ViewFactory.CreateUploadWindowView(uploadWindowViewModel);
             window.Show();

             if (this.HideUploadWindowWhenOpened) window.Hide();
         }

         private void ShowAuthenticationView()
         {
             // Upload stays off while logged out. The Login type gets a login view, and
             // Authorization and Authorization2 share the authorization view; any other type
             // leaves the loading view in place.
             this.IsUploadEnabled = false;

             if (this.WebExportProxy.CurrentCommunity.AuthenticationManager.AuthenticationType == AuthType.Login)
             {
                 ILoginViewModel loginViewModel = this.ViewModelFactory.CreateLoginViewModel(this.WebExportProxy.CurrentCommunity);
                 this.MainControl = this.ViewFactory.CreateLoginView(loginViewModel);
             }
             else if (this.WebExportProxy.CurrentCommunity.AuthenticationManager.AuthenticationType == AuthType.Authorization ||
                       this.WebExportProxy.CurrentCommunity.AuthenticationManager.AuthenticationType == AuthType.Authorization2
                      )
             {
                 IAuthorizationViewModel authorizationViewModel = this.ViewModelFactory.CreateAuthorizationViewModel(this.WebExportProxy.CurrentCommunity);
                 this.MainControl = this.ViewFactory.CreateAuthorizationView(authorizationViewModel);
             }
         }

         private void ShowFormatNotSupportedView()
         {
             this.IsUploadEnabled = false;

             var mediaType = MediaType.Unknown;
             var title = String.Empty;
             // The type is taken from the first item. The title is passed only when the source
             // holds exactly one item; with several, the view gets String.Empty.
             var mediaItem = this.MediaItemSource.GetMediaItems()[0];
             if (this.MediaItemSource.GetMediaItems().Count == 1)
                 title = mediaItem.Title;

             // Anything that fails here, such as a null MIME type or a major type that is not a
             // MediaType name, leaves MediaType.Unknown.
             try
             {
                 // An item that needs transcoding is reported as video without looking at its MIME
                 // type.
                 if (mediaItem.NeedsTranscoding)
                 {
                     mediaType = MediaType.Video;
                 }
                 else
                 {
                     // Uses the major part of the MIME type, which is parsed case-insensitively
                     // against MediaType names; for example, "video/mp4" gives "video" and so
                     // MediaType.Video.
                     var type = mediaItem.MimeType.Split('/')[0];
                     mediaType = (MediaType)Enum.Parse(typeof(MediaType), type, true);
                 }
             }
             catch (Exception) { }

             var formatNotSupportedViewModel = this.ViewModelFactory.CreateFormatNotSupportedViewModel(title, mediaType);
             this.MainControl = this.ViewFactory.CreateFormatNotSupportedView(formatNotSupportedViewModel);
         }

         private void ShowCommunityPlaceholderView()
         {
             //Atleast one of them makes sense to upload, so turn on Upload button
             if (this.GetFilteredMediaItems().ToList().Count > 0)
             {
                 // These values are provisional; when a property view model exists,
                 // UpdateUploadEnabledProperty below replaces IsUploadEnabled with whether all
                 // required properties are set.
                 this._mediaListIsEmpty = false;
                 this.IsUploadEnabled = true;
             }
             else
             {
                 this._mediaListIsEmpty = true;
                 IsUploadEnabled = false;
             }

             string uniqueCommunityId = WebExportProxy.CurrentCommunity.Id;
             // The placeholder is created once per community with the full, unfiltered item list,
             // and the binding is attached only then, so switching back does not add handlers
             // again. The view, by contrast, is recreated on every call.
             if (!this.CachedCommunityPlaceholders.ContainsKey(uniqueCommunityId))
             {
                 this.CachedCommunityPlaceholders[uniqueCommunityId] =
                     this.ViewModelFactory.CreateCommunityPlaceholderViewModel(this.WebExportProxy.CurrentCommunity,
                                                                                this.MediaItemSource.GetMediaItems());
                 BindUploadEnabledToRequiredProperties(this.CachedCommunityPlaceholders[uniqueCommunityId]);
             }
             this.MainControl = this.ViewFactory.CreateCommunityPlaceholderView(this.CachedCommunityPlaceholders[uniqueCommunityId]);
             UpdateUploadEnabledProperty(this.CachedCommunityPlaceholders[uniqueCommunityId]);
         }

         private void UpdateUploadEnabledProperty(ICommunityPlaceholderViewModel communityPlaceholderViewModel)
         {
             // With no placeholder or property view model yet, IsUploadEnabled keeps its current
             // value.
             if (communityPlaceholderViewModel == null) return;
             if (communityPlaceholderViewModel.PropertyViewModel == null) return;

             this.IsUploadEnabled = communityPlaceholderViewModel.PropertyViewModel.AreAllRequiredPropertiesSet;
         }

         private void BindUploadEnabledToRequiredProperties(ICommunityPlaceholderViewModel communityPlaceholderViewModel)
         {
             if (communityPlaceholderViewModel == null) return;
             // Listens at two levels: when the placeholder replaces its PropertyViewModel, the
             // upload state is refreshed and a handler is hooked on the new property view model,
             // so any later property change there copies AreAllRequiredPropertiesSet into
             // IsUploadEnabled.
             communityPlaceholderViewModel.PropertyChanged += (sender, e) =>
             {
                 if (e.PropertyName != "PropertyViewModel") return;
                 if ((sender as ICommunityPlaceholderViewModel).PropertyViewModel == null) return;

                 UpdateUploadEnabledProperty(sender as ICommunityPlaceholderViewModel);

                 (sender as ICommunityPlaceholderViewModel).PropertyViewModel.PropertyChanged +=
                  (sender2, e2) =>
                  {
                      this.IsUploadEnabled = (sender2 as IPropertyViewModel).AreAllRequiredPropertiesSet;
                  }
                 ;
             }
             ;
         }

         private IList<IMediaItem> GetFilteredMediaItems()
         {
             // Validation writes a Result onto each item for the current community; items still at
             // NotStarted are the uploadable ones. Each call reruns validation, so the result
             // always reflects whichever community is current at that moment.
             this.MediaItemValidator.ValidateMediaItems(this.MediaItemSource.GetMediaItems(),
                                                                                     this.WebExportProxy.CurrentCommunity);
             return this.MediaItemSource.GetMediaItems(item => item.Result == ResultType.NotStarted);
         }

         private bool IsCurrentProviderAuthenticated()
         {
             string communityId = WebExportProxy.CurrentCommunity.Id;
             // A true cached flag skips the manager, while a false or missing one always asks
             // again; only a positive answer is cached.
             if (this.CachedAuthenticationStatus.ContainsKey(communityId) && this.CachedAuthenticationStatus[communityId])
             {
                 return true;
             }

             if (WebExportProxy.CurrentCommunity.AuthenticationManager.IsAuthenticated)
             {
                 this.CachedAuthenticationStatus[communityId] = true;
                 return true;
             }

             return false;
         }

         private IDictionary<UploadProperty, string> ObtainPropertiesDictionary()
         {
             string communityId = WebExportProxy.CurrentCommunity.Id;
             // Returns null until the current community has a placeholder with a property view
             // model.
             if (!CachedCommunityPlaceholders.ContainsKey(communityId)) return null;
             if (CachedCommunityPlaceholders[communityId].PropertyViewModel == null) return null;

             return CachedCommunityPlaceholders[communityId].PropertyViewModel.PropertiesDictionary;
         }
    }
}
