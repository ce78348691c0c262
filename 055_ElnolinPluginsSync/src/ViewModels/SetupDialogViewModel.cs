using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;
using Ellemex.DeviceManagerLibrary;
using EvdaZa;
using EvdaZa.Helper;
using Elnolin.Plugins.Sync.Models;
using Elnolin.Plugins.Sync.Properties;
using Elnolin.Plugins.Sync.Service;
using Elnolin.Sdk;
using Elnolin.Sdk.ViewModels;
using Elnolin.ViewModels;

namespace Elnolin.Plugins.Sync.ViewModels
{
    /// <summary>
    /// The account wizard: log on to the account service, or register a new account with a
    /// captcha (UserBasicInfo), send its profile (UserRegister) and sign in with it (LogOn). A
    /// log-on that succeeds is kept in Settings (IsLogOn, CurrentAccount) and handed to the device
    /// manager; the fields the service rejects are kept so the dialog can mark them.
    /// </summary>
    public class SetupDialogViewModel : ViewModelBase
    {
        private static readonly Regex EmailPattern = new Regex(@"^[^@\s]+@[^@\s]+\.[^@\s]+$");
        private readonly IMyEllemexService myEllemexService = MyEllemexService.Instance;
        private SetupView setupStep;
        private bool isProcessComplete = true;
        private bool isUserActiveErrorVisible;
        private bool hasErrorInUserBasicInfo = true;
        private bool hasErrorInUserExternalInfo = true;
        // Kept as flags (Visible or Collapsed, all the dialog sets), so that the class, whose
        // static helpers serve the options page and the sync view, loads without the WPF
        // presentation assemblies.
        private bool isRegisterCaptChaVisible;
        private bool isCaptChaProgressBarVisible;
        private int captChaProgressBarMinimum = 100;
        private int captChaProgressBarValue = 5;

        public SetupDialogViewModel(bool isShowLogOnView)
        {
            setupStep = isShowLogOnView ? SetupView.UserLogOn : SetupView.UserBasicInfo;
            RegisterUserAccount = new UserAccount();
            CountryList = Country.CountryList();
            var account = Settings.Default.CurrentAccount;
            LogOnUserName = account != null ? account.Email : string.Empty;
        }

        public SetupView SetupStep
        {
            get { return setupStep; }
            set { setupStep = value; ReportPropertyChanged("SetupStep"); }
        }

        /// <summary>
        /// Setting it to false starts the step's work (on the registration step: registering the
        /// account; on the profile step: sending the profile); it turns true again when the work is
        /// done.
        /// </summary>
        public bool IsProcessComplete
        {
            get { return isProcessComplete; }
            set
            {
                isProcessComplete = value;
                ReportPropertyChanged("IsProcessComplete");
                if (!value && SetupStep == SetupView.UserBasicInfo)
                {
                    CustomThreadPool.QueueUserWorkItem(RegisterAccount);
                }
                else if (!value && SetupStep == SetupView.UserRegister)
                {
                    CustomThreadPool.QueueUserWorkItem(UpdateUserProfile);
                }
            }
        }

        /// <summary>
        /// Bound to the Next button, it runs after the button's Click handler: on the profile step,
        /// once the handler has put the names and the country into RegisterUserAccount, it starts
        /// sending the profile.
        /// </summary>
        public ICommand NextCommand
        {
            get
            {
                return new GenericCommand
                {
                    ExecuteCallback = obj =>
                    {
                        if (SetupStep == SetupView.UserRegister)
                        {
                            IsProcessComplete = false;
                        }
                    }
                };
            }
        }

        public UserAccount RegisterUserAccount { get; private set; }

        public Collection<Country> CountryList { get; private set; }

        public string RegisterCaptCha { get; set; }

        public string Cookie { get; set; }

        public string LogOnUserName { get; set; }

        public string LogOnPassword { get; set; }

        public bool IsLogOnSuccessfully { get; private set; }

        public bool IsUserActiveErrorVisible
        {
            get { return isUserActiveErrorVisible; }
            set { isUserActiveErrorVisible = value; ReportPropertyChanged("IsUserActiveErrorVisible"); }
        }

        public bool HasErrorInUserBasicInfo
        {
            get { return hasErrorInUserBasicInfo; }
            set { hasErrorInUserBasicInfo = value; ReportPropertyChanged("HasErrorInUserBasicInfo"); }
        }

        public bool HasErrorInUserExternalInfo
        {
            get { return hasErrorInUserExternalInfo; }
            set { hasErrorInUserExternalInfo = value; ReportPropertyChanged("HasErrorInUserExternalInfo"); }
        }

        /// <summary>
        /// The values the service rejected at the last registration (empty: none).
        /// </summary>
        public string ErrorDuplicateEmail { get; private set; }

        public string ErrorDuplicateUserName { get; private set; }

        public string ErrorWrongPassword { get; private set; }

        public string ErrorWrongCaptCha { get; private set; }

        public Visibility RegisterCaptChaVisibility
        {
            get { return isRegisterCaptChaVisible ? Visibility.Visible : Visibility.Collapsed; }
            set { isRegisterCaptChaVisible = value == Visibility.Visible; ReportPropertyChanged("RegisterCaptChaVisibility"); }
        }

        public Visibility CaptChaProgressBarVisibility
        {
            get { return isCaptChaProgressBarVisible ? Visibility.Visible : Visibility.Collapsed; }
            set { isCaptChaProgressBarVisible = value == Visibility.Visible; ReportPropertyChanged("CaptChaProgressBarVisibility"); }
        }

        public int CaptChaProgressBarMinimum
        {
            get { return captChaProgressBarMinimum; }
            set { captChaProgressBarMinimum = value; ReportPropertyChanged("CaptChaProgressBarMinimum"); }
        }

        public int CaptChaProgressBarValue
        {
            get { return captChaProgressBarValue; }
            set { captChaProgressBarValue = value; ReportPropertyChanged("CaptChaProgressBarValue"); }
        }

        /// <summary>
        /// The stored sync folder, or SyncUP under the user's documents when none is stored.
        /// </summary>
        public static string GetSyncFolderPath()
        {
            var syncFolder = Settings.Default.SyncFolderPath;
            if (string.IsNullOrEmpty(syncFolder))
            {
                syncFolder = PCShareOptionViewModel.CheckSyncFolder(Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments));
            }

            return syncFolder;
        }

        /// <summary>
        /// Hands the sync folder and the library's watched folders to the PC device.
        /// </summary>
        public static void InitSyncPath()
        {
            var libraryOptions = CompositionHelper.Default.Container.GetExportedValueOrDefault<LibraryOptionsViewModel>();
            var indexPaths = libraryOptions != null ? libraryOptions.WatchedFolders.Select(item => item.IndexedFolder.FolderPath).ToList() : null;
            DeviceManager.Instance.InitPCDeviceInfo(GetSyncFolderPath(), indexPaths);
        }

        /// <summary>
        /// The stored account's e-mail when it starts with the text typed, for completion.
        /// </summary>
        public static string QueryFirstEmail(string text)
        {
            var account = Settings.Default.CurrentAccount;
            if (string.IsNullOrEmpty(text) || account == null || string.IsNullOrEmpty(account.Email))
            {
                return null;
            }

            return account.Email.StartsWith(text, StringComparison.OrdinalIgnoreCase) ? account.Email : null;
        }

        public void InitCouldViewModel()
        {
            IsUserActiveErrorVisible = false;
            ReportPropertyChanged("SetupStep");
            ReportPropertyChanged("LogOnUserName");
        }

        public bool IsConnected()
        {
            return myEllemexService.IsConnected();
        }

        public bool IsValidEmail(string email)
        {
            return !string.IsNullOrEmpty(email) && EmailPattern.IsMatch(email);
        }

        /// <summary>
        /// Clears the log-on error once the user edits the log-on fields.
        /// </summary>
        public void CloudContentChanged()
        {
            IsUserActiveErrorVisible = false;
        }

        public bool ExecuteLogOn()
        {
            var account = myEllemexService.LogOn(LogOnUserName, LogOnPassword);
            IsLogOnSuccessfully = account != null && account.IsLogOn;
            if (!IsLogOnSuccessfully)
            {
                LogOnErrorCode errorCode;
                IsUserActiveErrorVisible = account != null && Enum.TryParse(account.ErrorCode, out errorCode) && errorCode == LogOnErrorCode.UserIsNotActivated;
                return false;
            }

            // The password is not stored.
            Settings.Default.IsLogOn = true;
            Settings.Default.CurrentAccount = new UserAccount { UserId = account.UserId, UserName = account.UserName, Email = account.Email };
            Settings.Default.Save();
            var email = account.Email;
            var password = LogOnPassword;
            CustomThreadPool.QueueUserWorkItem(() => DeviceManager.Instance.LogOn(email, password));
            return true;
        }

        private void RegisterAccount()
        {
            var account = myEllemexService.Register(RegisterUserAccount, RegisterCaptCha, Cookie);
            if (account != null && !account.IsRegisterSuccessfully)
            {
                // The field names are those of the registration request.
                switch (account.ErrorField)
                {
                    case "email":
                        ErrorDuplicateEmail = account.Email;
                        break;
                    case "nickname":
                        ErrorDuplicateUserName = account.UserName;
                        break;
                    case "passwordnew":
                        ErrorWrongPassword = account.Password;
                        break;
                    case "captcha":
                        ErrorWrongCaptCha = RegisterCaptCha;
                        break;
                }
            }

            isProcessComplete = true;
            ReportPropertyChanged("IsProcessComplete");
            if (account != null && account.IsRegisterSuccessfully)
            {
                // Queued behind the dialog's own handling of the registration (it fills the country
                // list while the step is still UserBasicInfo), then the profile step follows.
                Dispatcher.BeginInvoke(DispatcherPriority.Normal, new Action(() => SetupStep = SetupView.UserRegister));
            }
        }

        /// <summary>
        /// Sends the profile the dialog put into RegisterUserAccount; once the service took it, the
        /// wizard signs in with the new account (LogOn).
        /// </summary>
        private void UpdateUserProfile()
        {
            if (myEllemexService.UpdateUserProfile(RegisterUserAccount))
            {
                LogOnUserName = RegisterUserAccount.UserName;
                LogOnPassword = RegisterUserAccount.Password;
                ReportPropertyChanged("LogOnUserName");
                SetupStep = SetupView.LogOn;
            }

            isProcessComplete = true;
            ReportPropertyChanged("IsProcessComplete");
        }
    }
}
