/*
 * Drives the authorization screen for one community. DoAuthorization shows a wait cursor and asks
 * the community's authentication manager for an authorization URL on a thread-pool thread. It then
 * switches to the main thread to show a modal web dialog. When that dialog closes, the address it
 * ended on is committed, and on success the command given as parameter is run with the community
 * Id. Every failure path resets the cursor and reports the error on the main thread.
 */
using System;
using System.Collections.Generic;
using MITETOR.WebCommunity.Export.ViewModel.Interfaces;
using MITETOR.WebCommunity.Core.Interfaces;
using MITETOR.WebCommunity.Export.View.Interfaces;
using MITETOR.Utils.Client.Abstract;
using System.Windows.Input;
using MITETOR.Utils.Client.Tools;
using System.Diagnostics;
using System.Net;
using MITETOR.StringResources;
using MITETOR.WebCommunity.Core.Model;
using MITETOR.WebCommunity.Core.View;
using System.Windows;
using System.Windows.Threading;
using MITETOR.WebCommunity.Core.ViewModel;
using System.Threading;
using MITETOR.Utils.Client.Interface;
using MITETOR.WebCommunity.Core.ViewModel.Interfaces;

namespace MITETOR.WebCommunity.Export.ViewModel
{
	public class AuthorizationViewModel : ViewModelBase, IAuthorizationViewModel
	{

	    #region Private Members

	    /// <summary>
	    /// Backing field for Cursor; the view binds to it to show wait and arrow cursors.
	    /// </summary>
	    private Cursor _cursor;
		private ICommand _authorizeCommand;
		private ICommand _signupCommand;
		private ICommand _whatisCommand;

		#endregion

	    #region General Properties

	    private ICommunity Community { get; set; }
		private IViewFactory ViewFactory { get; set; }
		private IViewModelFactory ViewModelFactory { get; set; }

        #endregion

        #region Constructor

        public AuthorizationViewModel(ICommunity community, IViewFactory viewFactory, IViewModelFactory viewModelFactory)
		{
			Community = community;
			ViewFactory = viewFactory;
			ViewModelFactory = viewModelFactory;
		}

		#endregion

		#region IAuthorizationViewModel

		public string CommunityName
		{
			get { return Community.FriendlyName; }
		}

		// we need to localize the cursor - therefore we have a property
		public Cursor Cursor
		{ 
			get { return _cursor; }
			// PropertyChanged fires only when the value actually changes.
			set { if( _cursor == value ) return; _cursor = value; OnPropertyChanged( "Cursor" ); }
		}

		public string Benefits
		{
			// The benefits text holds literal backslash sequences, so "Fast\\nFree" is turned into
			// two lines here.
			get { return Community.Benefits.Replace( "\\n", "\n" ).Replace( "\\t", "\t" ); }
		}

		/// <summary>
		/// Created on first access and then reused for the life of this view model.
		/// </summary>
		public ICommand AuthorizeCommand
		{
			get
			{ 
				if (_authorizeCommand == null)
				{
					_authorizeCommand = new RelayCommand(DoAuthorization);
				}
				return _authorizeCommand;
			}
		}

		public ICommand SignupCommand
		{
			get
			{
				if (_signupCommand == null)
				{
					// Opens the community's account creation address with the shell.
					_signupCommand = new RelayCommand(param => { Process.Start(Community.CreateAccount.ToString()); } );
				}
				return _signupCommand;
			}
		}

		public ICommand WhatIsCommand
		{
			get
			{
				if( _whatisCommand == null )
				{
					_whatisCommand = new RelayCommand( param => { Process.Start( Community.HomePage.ToString() ); } );
				}
				return _whatisCommand;
			}
		}

		#endregion

		#region Private Methods

		/// <summary>
		/// The parameter must be an ICommand; once authorization succeeds it receives the community
		/// Id.
		/// </summary>
		private void DoAuthorization(object obj)
		{
			Cursor = Cursors.Wait;

			ThreadPool.QueueUserWorkItem(
				x =>
				{
					try
					{
						string authorizationUri = string.Empty;
						// A missing or empty "url" entry in the result counts as a failed
						// authentication.
						IDictionary<string, string> result = Community.AuthenticationManager.StartAuthentication(null);
						
						if( result.ContainsKey( "url" ) )
							authorizationUri =  result["url"];

						if( string.IsNullOrEmpty( authorizationUri ) )
						{
							AuthenticationFailed();
							return;
						}
						
						String title = String.Format( Strings.IDS_AUTHENTICATION_WEBVIEW_TITLE, Community.FriendlyName );
						// Creating and showing windows needs the UI thread, so this part is
						// dispatched from the worker thread.
						MainThread.BeginInvoke(DispatcherPriority.Normal, new Action(() =>
						{
							IWebViewModel viewModel = ViewModelFactory.CreateWebViewModel(title, new Uri(authorizationUri));
							// Registered before ShowDialog, so the handler is already attached
							// when the modal dialog closes.
							viewModel.DoWhenClosed += () =>
							{
								Cursor = Cursors.Arrow;
								// Translate edited url to communities return value => then authenticate - if that happens check stored credentials
								Uri webDialogUri = viewModel.WebAddress;
								// The web view's final address is what the authentication manager
								// receives to complete authorization.
								if (DidUserAuthorizeUs(webDialogUri.OriginalString) == true)
								{
									( obj as ICommand ).Execute(Community.Id);
								}
							};
							IWindow authenticationDialog = ViewFactory.CreateWebView(viewModel);
							authenticationDialog.ShowDialog();
						}));
					}
					catch ( ApplicationException )
					{
						// An ApplicationException shows the authentication-failed message. Any
						// other exception shows the generic error with its details.
						AuthenticationFailed();
					}
					catch (Exception exception )
					{
						MainThread.BeginInvoke( DispatcherPriority.Normal, new Action(() =>
						{
							Cursor = Cursors.Arrow;
							HandleError(Strings.IDS_ERROR, exception, false);
						}
						) );
					}
				});
		}

		/// <summary>
		/// Can be called from the worker thread, because it dispatches both the cursor reset and
		/// the message to the main thread.
		/// </summary>
		private void AuthenticationFailed()
		{
			MainThread.BeginInvoke( DispatcherPriority.Normal, new Action(() =>
			{
				Cursor = Cursors.Arrow;
				HandleError(Strings.IDS_AUTHENTICATION_AUTHOR_FAILED, null, true);
			}
			) );
		}

		/// <summary>
		/// Returns false when CommitAuthentication throws ApplicationException. For any other
		/// exception it shows an error and then rethrows into the dialog-closed handler.
		/// </summary>
		private bool DidUserAuthorizeUs(String url)
		{
			try
			{
				Community.AuthenticationManager.CommitAuthentication(url);
			}
			catch (ApplicationException)
			{
				return false;
			}
			catch (Exception exception )
			{
				HandleError(Strings.IDS_ERROR, exception, false);
				throw;
			}
			return true;
		}
		#endregion

	}
}
