/*
 * Backs one community's placeholder panel in the export UI. It exposes the media items still
 * pending, the community's property view, the logged-on user, and commands to change user and to
 * open the terms of service. Media item view models come from the view model factory and are
 * cached by item Id. Authentication work runs on the thread pool. Its results go back through
 * MainThread before properties change or errors are shown. Cursor shows a wait cursor while that
 * work runs.
 */
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;
using MITETOR.StringResources;
using MITETOR.Utils.Client.Abstract;
using MITETOR.Utils.Client.Tools;
using MITETOR.WebCommunity.Core.Interfaces;
using MITETOR.WebCommunity.Core.Model.Data;
using MITETOR.WebCommunity.Core.Model.Web;
using MITETOR.WebCommunity.Export.View.Interfaces;
using MITETOR.WebCommunity.Export.ViewModel.Interfaces;

namespace MITETOR.WebCommunity.Export.ViewModel
{
    public class CommunityPlaceholderViewModel : ViewModelBase, ICommunityPlaceholderViewModel
    {
        private IList<IMediaItem> _mediaItems;
        private ICommand _changeUserCommand;
        private ICommand _termsOfUseCommand;
        private Cursor _cursor;
        private string _currentUser;
        private IPropertyViewModel _propertyViewModel;
        /// <summary>
        /// Keyed by media item Id. Entries are added on demand in MediaItems and never removed
        /// here, so an item keeps one view model for this object's lifetime.
        /// </summary>
        private IDictionary<string, IMediaItemViewModel> CachedMediaItems { get; set; }

        private IViewModelFactory ViewModelFactory { get; set; }
        private IViewFactory ViewFactory { get; set; }

        private ICommunity Community { get; set; }

        public CommunityPlaceholderViewModel(ICommunity community, IList<IMediaItem> mediaItems,
            IViewFactory viewFactory, IViewModelFactory viewModelFactory)
        {
            Community = community;
            ViewModelFactory = viewModelFactory;
            ViewFactory = viewFactory;

            CachedMediaItems = new Dictionary<string, IMediaItemViewModel>();

            _mediaItems = mediaItems;
        }

        public IPropertyViewModel PropertyViewModel
        {
            get { return _propertyViewModel; }
            private set
            {
                _propertyViewModel = value;
                OnPropertyChanged("PropertyViewModel");
            }
        }
        public System.Collections.ObjectModel.ObservableCollection<IMediaItemViewModel> MediaItems
        {
            get
            {
                // Each read returns a separate collection instance; only the item view models
                // inside it are shared through the cache.
                var result = new System.Collections.ObjectModel.ObservableCollection<IMediaItemViewModel>();
                foreach (var mediaItem in _mediaItems)
                {
                    // Items that failed validation (any result but NotStarted) are left out and
                    // get no cached view model.
                    if (mediaItem.Result != ResultType.NotStarted)
                        continue;
                    // Example: two reads that both see a pending item with the same Id create its
                    // view model on the first read and return that same instance on the second.
                    if (CachedMediaItems.ContainsKey(mediaItem.Id) == false)
                        CachedMediaItems[mediaItem.Id] = ViewModelFactory.CreateMediaItemViewModel(mediaItem);

                    result.Add(CachedMediaItems[mediaItem.Id]);
                }

                return result;
            }
        }
        public UserControl PropertiesControl
        {
            get
            {
                // A new view is requested from the factory on every read of this property.
                var view = ViewFactory.CreatePropertyView(Community.Id);
                // If a view model is already stored, it replaces the new view's DataContext.
                // Otherwise the view's own IPropertyViewModel, if it has one, is adopted and
                // stored, which raises PropertyViewModel's change notification. State held in that
                // view model thus carries over to later views.
                if (PropertyViewModel != null)
                {
                    view.DataContext = PropertyViewModel;
                } 
                else if (view.DataContext != null && view.DataContext is IPropertyViewModel)
                {
                    PropertyViewModel = view.DataContext as IPropertyViewModel;
                }

                return view;
            }

        }
        public string CommunityName
        {
            get { return Community.FriendlyName; }
        }
        public Cursor Cursor
        {
            get { return _cursor; }
            set
            {
                // Equal values are skipped so no change notification is raised for an unchanged
                // cursor.
                if (_cursor == value) return;

                _cursor = value;
                OnPropertyChanged("Cursor");
            }
        }
        public string CurrentUser
        {
            get
            {
                // While the user is unknown, the getter returns an empty string at once and looks
                // up the name on a thread pool thread. The lookup then stores the text and raises
                // CurrentUser changed, so a binding reads again and gets the cached value.
                if (_currentUser == null)
                {
                    ThreadPool.QueueUserWorkItem(x =>
                    {
                        var result = Community.AuthenticationManager.AuthenticatedAs;
                        // A null or empty name is stored as an empty string, not null, so later
                        // reads return it directly instead of starting another lookup.
                        if (string.IsNullOrEmpty(result))
                            _currentUser = string.Empty;
                        else
                            _currentUser = string.Format("{0} {1}", Strings.IDS_COMMON_USERCURRENTLYLOGGEDON, result);
                        MainThread.BeginInvoke(DispatcherPriority.Normal, new System.Action(() =>
                                                                                             {
                                                                                                 OnPropertyChanged("CurrentUser");
                                                                                             }));
                    });
                    return "";
                }
                return _currentUser;
            }
        }
        public string TermsOfUse
        {
            // IDS_TERMSOFUSE_TEXT serves as the format string: argument 0 is the community name
            // and argument 1 is the terms of service address.
            get { return string.Format(Strings.IDS_TERMSOFUSE_TEXT, Community.FriendlyName, Community.TermsOfService.ToString()); }
        }
        public ICommand ChangeUserCommand
        {
            get
            {
                // Created once and then reused, so every binding receives the same command
                // instance.
                if (_changeUserCommand == null)
                {
                    _changeUserCommand = new RelayCommand(DoLogout);
                }
                return _changeUserCommand;
            }
        }
        public ICommand TermsOfUseCommand
        {
            get
            {
                if (_termsOfUseCommand == null)
                {
                    _termsOfUseCommand = new RelayCommand(param =>
                                                              {
                                                                  // Process.Start hands the address to the shell,
                                                                  // which opens it with its associated program.
                                                                  Process.Start(Community.TermsOfService.ToString());
                                                              });
                }
                return _termsOfUseCommand;
            }
        }

        /// <summary>
        /// The command parameter is expected to be another command. It is executed with
        /// Community.Id after CloseAuthentication succeeds.
        /// </summary>
        private void DoLogout(object obj)
        {
            // The wait cursor is reset to the arrow on every outcome, including the general catch
            // below.
            Cursor = Cursors.Wait;
            ThreadPool.QueueUserWorkItem(x =>
            {
                try
                {
                    // This runs off the UI thread, so the cursor change and error display below
                    // are posted back through MainThread.
                    Community.AuthenticationManager.CloseAuthentication();
                    MainThread.BeginInvoke(DispatcherPriority.Normal, new System.Action(() =>
                    {
                        Cursor = Cursors.Arrow;
                        (obj as ICommand).Execute(Community.Id);
                    }));
                }
                catch (System.ApplicationException)
                {
                    // An ApplicationException shows the specific logout-failed message with no
                    // exception object. Any other exception reaches the next handler, which uses
                    // the generic error text.
                    MainThread.BeginInvoke(DispatcherPriority.Normal, new System.Action(() =>
                    {
                        Cursor = Cursors.Arrow;
                        HandleError(Strings.IDS_AUTHENTICATION_LOGOUT_FAILED, null, true);
                    }));
                }
                catch (System.Exception e)
                {
                    // Other exceptions are reported on the main thread and not rethrown, so the
                    // thread pool work item ends normally.
                    MainThread.BeginInvoke(DispatcherPriority.Normal, new System.Action(() =>
                    {
                        Cursor = Cursors.Arrow;
                        HandleError(Strings.IDS_ERROR, e, false);
                    }));
                }
            });
        }
    }
}
