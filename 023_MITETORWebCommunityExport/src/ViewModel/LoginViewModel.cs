/*
 * Drives a community's login panel. It shows labels and benefit text taken from the community,
 * holds the entered username and password, and offers commands to sign in, open the account
 * creation page and open the home page. Sign-in runs on the thread pool behind a wait cursor. It
 * then returns through MainThread either to run the follow-up command passed as parameter or to
 * report the failure.
 */
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;
using System.Windows.Input;
using System.Windows.Threading;
using MITETOR.StringResources;
using MITETOR.Utils.Client.Abstract;
using MITETOR.Utils.Client.Tools;
using MITETOR.WebCommunity.Core.Interfaces;
using MITETOR.WebCommunity.Export.ViewModel.Interfaces;

namespace MITETOR.WebCommunity.Export.ViewModel
{
    public class LoginViewModel : ViewModelBase, ILoginViewModel
    {
        private ICommunity Community { get; set; }

        private Cursor _cursor;
        private ICommand _loginCommand;
        private ICommand _signupCommand;
        private ICommand _whatisCommand;

        public LoginViewModel(ICommunity community)
        {
            Community = community;
        }
        public string CredentialTypeLabel
        {
            // Example: a CredentialType whose text is Email gives the label "Email:".
            get { return string.Format("{0}:", Community.CredentialType); }
        }
        public string CommunityName
        {
            get { return Community.FriendlyName; }
        }
        /// <summary>
        /// These are plain auto-properties with no change notification. They are read only when
        /// DoLogin runs.
        /// </summary>
        public string Username { get; set; }
        public string Password { get; set; }
        public string Benefits
        {
            // Turns the literal two-character sequences backslash-n and backslash-t in the stored
            // text into real newline and tab characters.
            get { return Community.Benefits.Replace("\\n", "\n").Replace("\\t","\t"); }
        }
        public Cursor Cursor
        {
            get { return _cursor; }
            set
            {
                if (_cursor == value) return;
                _cursor = value;
                OnPropertyChanged("Cursor");
            }
        }
        public ICommand LoginCommand
        {
            get
            {
                if (_loginCommand == null)
                {
                    _loginCommand = new RelayCommand(DoLogin);
                }
                return _loginCommand;
            }
        }
        public ICommand SignupCommand
        {
            get
            {
                if (_signupCommand == null)
                {
                    // Both link commands pass a community address to Process.Start, so the shell
                    // opens it with its associated program.
                    _signupCommand = new RelayCommand(param =>
                                                          {
                                                              Process.Start(Community.CreateAccount.ToString());
                                                          });
                }
                return _signupCommand;
            }
        }
        public ICommand WhatIsCommand
        {
            get
            {
                if (_whatisCommand == null)
                {
                    _whatisCommand = new RelayCommand(param =>
                                                          {
                                                              Process.Start(Community.HomePage.ToString());
                                                          });
                }
                return _whatisCommand;
            }
        }

        private void DoLogin(object obj)
        {
            // Username and Password are copied on the UI thread before the work item starts, so
            // edits made during the login do not affect it.
            var data = new Dictionary<string, string>();
            data["username"] = Username;
            data["password"] = Password;
            Cursor = Cursors.Wait;
            ThreadPool.QueueUserWorkItem(x =>
            {
                try
                {
                    // On success the wait cursor is cleared, and the command given as parameter is
                    // executed with Community.Id on the UI thread.
                    Community.AuthenticationManager.StartAuthentication(data);
                    MainThread.BeginInvoke(DispatcherPriority.Normal, new System.Action(() =>
                    {
                        Cursor = Cursors.Arrow;
                        (obj as ICommand).Execute(Community.Id);
                    }));
                }
                catch (System.ApplicationException)
                {
                    // Both failure paths show the login-failed message; only the general handler
                    // passes the exception object along.
                    MainThread.BeginInvoke(DispatcherPriority.Normal, new System.Action(() =>
                                                                                         {
                                                                                            Cursor = Cursors.Arrow;
                                                                                            HandleError(Strings.IDS_AUTHENTICATION_LOGOIN_FAILED, null, true);
                                                                                         }));
                }
                catch (System.Exception e)
                {
                    MainThread.BeginInvoke(DispatcherPriority.Normal, new System.Action(() =>
                                                                                         {
                                                                                             Cursor = Cursors.Arrow;
                                                                                             HandleError(Strings.IDS_AUTHENTICATION_LOGOIN_FAILED, e, true);
                                                                                         }));
                }
            });
        }
    }
}
