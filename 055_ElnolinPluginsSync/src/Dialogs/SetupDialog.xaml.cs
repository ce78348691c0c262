/*
 * Code-behind for a setup wizard window that handles log-on and account registration through a
 * SetupDialogViewModel, which it creates and sets as its DataContext. On load it subscribes to the
 * view model's PropertyChanged, sets the initial focus and starts fetching a captcha image on a
 * pool thread. The image is then assigned on the UI dispatcher, and its download-complete handler
 * swaps the progress bar for the image. Registration fields are checked again on every text or
 * password change: they are copied into the view model and given per-field HasError flags, and
 * HasErrorInUserBasicInfo is cleared only when every field is filled and error-free.
 */
namespace Elnolin.Plugins.Sync.Dialogs
{
    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.Globalization;
    using System.Linq;
    using System.Threading;
    using System.Windows;
    using System.Windows.Input;
    using System.Windows.Media.Imaging;
    using EvdaZa.Helper;
    using Elnolin.Plugins.Sync.Controls;
    using Elnolin.Plugins.Sync.Models;
    using Elnolin.Plugins.Sync.Resources;
    using Elnolin.Plugins.Sync.Service;
    using Elnolin.Plugins.Sync.ViewModels;

    /// <summary>
    /// Interaction logic for SetupDialog.xaml
    /// </summary>
    public partial class SetupDialog
    {
        /// <summary>
        /// Copy of the constructor argument; the view model receives the same value when it is
        /// created.
        /// </summary>
        [SuppressMessage("Microsoft.Performance", "CA1823:AvoidUnusedPrivateFields")]
        private bool isShowLogOnView;
        
        public SetupDialog(bool isShowLogOnView)
        {
            // Must run before anything below, because the handlers and the view model wiring rely
            // on the named controls it creates.
            this.InitializeComponent();

            this.isShowLogOnView = isShowLogOnView;
            // The ViewModel property reads this DataContext back, so every handler depends on it
            // staying a SetupDialogViewModel.
            this.DataContext = new SetupDialogViewModel(isShowLogOnView);
            this.Loaded += this.SetupDialog_Loaded;
            this.Unloaded += this.SetupDialog_Unloaded;

            // A window cannot own itself, so when this dialog is the main window it stays unowned
            // and keeps its default startup position.
            if (Application.Current.MainWindow != null && Application.Current.MainWindow != this)
            {
                this.Owner = Application.Current.MainWindow;
                this.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            }
        }

        private void SetupDialog_Loaded(object sender, RoutedEventArgs e)
        {
            // Subscribing before InitCouldViewModel lets any change notification raised during
            // that call reach the handler.
            this.ViewModel.PropertyChanged += this.ViewModel_PropertyChanged;
            this.ViewModel.InitCouldViewModel();
            this.SelectFocus();

            // Reuses the refresh path to load the first captcha, which also shows the progress bar
            // if the view model reports a connection.
            this.Refresh_Click(sender, e);
        }

        private void SetupDialog_Unloaded(object sender, RoutedEventArgs e)
        {
            // Undoes the subscription made in the Loaded handler, so the view model's event no
            // longer references this dialog after unload.
            if (this.ViewModel != null)
            {
                this.ViewModel.PropertyChanged -= this.ViewModel_PropertyChanged;
            }
        }

        private void ViewModel_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Only the completion flag matters here; other property changes are ignored.
            if (e.PropertyName == "IsProcessComplete")
            {
                // The work touches controls, so it is queued to the dispatcher and runs on the UI
                // thread whichever thread raised the event.
                this.Dispatcher.BeginInvoke((Action)(() =>
                {
                    if (this.ViewModel.IsProcessComplete)
                    {
                        if (this.ViewModel.SetupStep == SetupView.UserBasicInfo)
                        {
                            // After a failed registration at the basic-info step, a fresh captcha
                            // is fetched and the fields are checked again so stale errors are
                            // re-evaluated.
                            if (this.ViewModel.RegisterUserAccount.IsRegisterSuccessfully == false)
                            {
                                this.StartRegister_Click();
                                this.CheckRegisterBasicInfo();
                            }
                            else
                            {
                                this.RegisterCountry.ItemsSource = this.ViewModel.CountryList;
                                // Preselects the country whose EnglishKey equals the lower-cased
                                // region code, e.g. region "US" selects the item keyed "us"; with
                                // no match, FirstOrDefault leaves the selection null.
                                this.RegisterCountry.SelectedItem = this.ViewModel.CountryList.FirstOrDefault(x => x.EnglishKey == RegionInfo.CurrentRegion.TwoLetterISORegionName.ToLower(CultureInfo.CurrentCulture));
                                this.ViewModel.RegisterUserAccount.IsSubscribe = true;
                            }
                        }
                    }
                }));
            }
        }

        public SetupDialogViewModel ViewModel
        {
            get
            {
                // Yields null if the DataContext was replaced by something else; most handlers
                // dereference it without a check.
                return this.DataContext as SetupDialogViewModel;
            }
        }

        private void NextButton_Click(object sender, RoutedEventArgs e)
        {
            // The button's action depends on the wizard step the view model is on.
            switch (this.ViewModel.SetupStep)
            {
                case SetupView.UserLogOn:
                    // On failure the dialog stays open and, unlike the LogOn step, no error flag
                    // is raised here.
                    if (this.ViewModel.ExecuteLogOn())
                    {
                        this.Close();
                    }

                    break;
                case SetupView.UserBasicInfo:
                    // Only resets the flag; the follow-up in ViewModel_PropertyChanged acts only
                    // when the flag is true.
                    this.ViewModel.IsProcessComplete = false;
                    break;
                case SetupView.UserRegister:
                    this.ViewModel.RegisterUserAccount.FirstName = this.RegisterFirstName.Text;
                    this.ViewModel.RegisterUserAccount.LastName = this.RegisterLastName.Text;
                    // The country is copied only when one is selected.
                    if (this.RegisterCountry.SelectedItem != null)
                    {
                        // The country list holds Country items, and their EnglishKey is what gets
                        // stored on the account.
                        this.ViewModel.RegisterUserAccount.Country = ((Country)this.RegisterCountry.SelectedItem).EnglishKey;
                    }

                    break;
                case SetupView.LogOn:
                    if (this.ViewModel.ExecuteLogOn() == true)
                    {
                        this.Close();
                    }
                    else
                    {
                        // Keeps the dialog open and exposes the account-state error instead.
                        this.ViewModel.IsUserActiveErrorVisible = true;
                    }

                    break;
            }
        }

        [SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        private void OnAccountFieldsTextChanged(object sender, System.Windows.Controls.TextChangedEventArgs e)
        {
            // Every keystroke in an account field runs the full check of all fields, not just the
            // one that changed.
            this.CheckRegisterBasicInfo();
        }

        [SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        private void OnAccountPasswordChanged(object sender, RoutedEventArgs e)
        {
            this.CheckRegisterBasicInfo();
        }

        /// <summary>
        /// Copies the fields into the view model first, then checks each one in turn.
        /// HasErrorInUserBasicInfo is only ever set to true along the way and is set to false just
        /// once, at the end, when every field is filled and error-free. Empty fields show no error
        /// mark but still block progress.
        /// </summary>
        private void CheckRegisterBasicInfo()
        {
            this.InitValidateUserBasicInfo();
            bool isEmailPassed = false;
            bool isPassed = false;

            if (!string.IsNullOrEmpty(this.RegisterEmail.Text))
            {
                // The email format check is delegated to the view model on the trimmed text.
                if (!this.ViewModel.IsValidEmail(this.RegisterEmail.Text.Trim()))
                {
                    this.RegisterEmail.HasError = true;
                    this.RegisterEmail.ErrorMessage = Strings.IDS_SYNCPLUGIN_WIZARD_ENTER_A_VALID_EMAIL;
                    this.ViewModel.HasErrorInUserBasicInfo = true;
                }
                else if (!string.IsNullOrEmpty(this.ViewModel.ErrorDuplicateEmail))
                {
                    // ErrorDuplicateEmail holds an address rejected earlier. Retyping it, even
                    // with different case or surrounding spaces, brings the error back.
                    if (this.RegisterEmail.Text.Trim().ToLower(CultureInfo.CurrentCulture).Equals(this.ViewModel.ErrorDuplicateEmail.Trim().ToLower(CultureInfo.CurrentCulture)))
                    {
                        this.RegisterEmail.HasError = true;
                        this.RegisterEmail.ErrorMessage = Strings.IDS_SYNCPLUGIN_WIZARD_ENTER_A_VALID_EMAIL;
                        if (this.ViewModel.RegisterUserAccount != null)
                        {
                            // The message depends on where "duplicate" appears in the server
                            // error. "Email is duplicate" finds it at index 5 and gives the exists
                            // message, while a message starting with "duplicate" finds it at index
                            // 0 and gives the generic one.
                            this.RegisterEmail.ErrorMessage = this.ViewModel.RegisterUserAccount.ErrorMessage.IndexOf("duplicate",
                                                                                         StringComparison.
                                                                                             CurrentCultureIgnoreCase) > 0
                                                ? Strings.IDS_SYNCPLUGIN_WIZARD_EMAIL_EXISTS
                                                : Strings.IDS_SYNCPLUGIN_WIZARD_ENTER_A_VALID_EMAIL;
                        }
                    }
                    else
                    {
                        this.RegisterEmail.HasError = false;
                        isEmailPassed = true;
                    }
                }
                else
                {
                    this.RegisterEmail.HasError = false;
                    isEmailPassed = true;
                }
            }
            else
            {
                // An empty email is not marked red, but the step is still blocked.
                this.RegisterEmail.HasError = false;
                this.ViewModel.HasErrorInUserBasicInfo = true;
            }

            // The confirmation field starts collapsed and is shown only once the email itself has
            // passed; otherwise it ends up Hidden below.
            this.RegisterVerifyEmail.SetVisibility = Visibility.Collapsed;
            if (isEmailPassed)
            {
                if (!string.IsNullOrEmpty(this.RegisterVerifyEmail.Text))
                {
                    // Unlike the duplicate check, this comparison is case-sensitive, trimmed on
                    // both sides.
                    if (!this.RegisterEmail.Text.Trim().Equals(this.RegisterVerifyEmail.Text.Trim()))
                    {
                        this.RegisterVerifyEmail.HasError = true;
                        this.RegisterVerifyEmail.SetVisibility = Visibility.Visible;
                        this.ViewModel.HasErrorInUserBasicInfo = true;
                    }
                    else
                    {
                        this.RegisterVerifyEmail.HasError = false;
                        this.RegisterVerifyEmail.SetVisibility = Visibility.Visible;
                    }
                }
                else
                {
                    this.RegisterVerifyEmail.HasError = false;
                    this.RegisterVerifyEmail.SetVisibility = Visibility.Visible;
                    this.ViewModel.HasErrorInUserBasicInfo = true;
                }
            }
            else
            {
                this.RegisterVerifyEmail.HasError = false;
                this.RegisterVerifyEmail.SetVisibility = Visibility.Hidden;
            }

            if (!string.IsNullOrEmpty(this.RegisterUsername.Text))
            {
                // The trimmed username must have 5 to 20 characters: "abcd" fails, "abcde" passes.
                if (this.RegisterUsername.Text.Trim().Length < 5 || this.RegisterUsername.Text.Trim().Length > 20)
                {
                    this.RegisterUsername.HasError = true;
                    this.RegisterUsername.ErrorMessage = Strings.IDS_SYNCPLUGIN_WIZARD_USERNAME_LENGTH;
                    this.ViewModel.HasErrorInUserBasicInfo = true;
                }
                else
                {
                    // Flags a username already reported as taken, compared trimmed and
                    // case-insensitively. No message is set here; the final check below still sees
                    // the flag.
                    this.RegisterUsername.HasError = !string.IsNullOrEmpty(this.ViewModel.ErrorDuplicateUserName) && this.RegisterUsername.Text.Trim().ToLower(CultureInfo.CurrentCulture).Equals(this.ViewModel.ErrorDuplicateUserName.Trim().ToLower(CultureInfo.CurrentCulture));
                }
            }
            else
            {
                this.RegisterUsername.HasError = false;
                this.ViewModel.HasErrorInUserBasicInfo = true;
            }

            if (!string.IsNullOrEmpty(this.RegisterPassword.Text))
            {
                // Length is measured on the untrimmed text, so six spaces meet the minimum of 6.
                if (this.RegisterPassword.Text.Length < 6)
                {
                    this.RegisterPassword.HasError = true;
                    this.ViewModel.HasErrorInUserBasicInfo = true;
                }
                else
                {
                    this.RegisterPassword.HasError = false;
                    // isPassed decides whether the confirmation password field is checked and
                    // shown.
                    isPassed = true;
                    if (string.IsNullOrEmpty(this.ViewModel.ErrorWrongPassword))
                    {
                        this.RegisterPassword.HasError = false;
                    }
                    else if (this.RegisterPassword.Text.ToLower(CultureInfo.CurrentCulture).Equals(this.ViewModel.ErrorWrongPassword.ToLower(CultureInfo.CurrentCulture)))
                    {
                        this.RegisterPassword.HasError = true;
                        isPassed = false;
                        this.RegisterPassword.ErrorMessage = Strings.IDS_SYNCPLUGIN_WIZARD_INPUT_A_VALID_PASSWORD;
                    }
                    else
                    {
                        this.RegisterPassword.HasError = false;
                    }
                }
            }
            else
            {
                this.RegisterPassword.HasError = false;
                this.ViewModel.HasErrorInUserBasicInfo = true;
            }

            if (isPassed)
            {
                if (!string.IsNullOrEmpty(this.RegisterVerifyPassword.Text))
                {
                    // The confirmation must match exactly, case and spaces included.
                    if (!this.RegisterPassword.Text.Equals(this.RegisterVerifyPassword.Text))
                    {
                        this.RegisterVerifyPassword.HasError = true;
                        this.RegisterVerifyPassword.SetVisibility = Visibility.Visible;
                        this.ViewModel.HasErrorInUserBasicInfo = true;
                    }
                    else
                    {
                        this.RegisterVerifyPassword.HasError = false;
                        this.RegisterVerifyPassword.SetVisibility = Visibility.Visible;
                    }
                }
                else
                {
                    this.RegisterVerifyPassword.HasError = false;
                    this.RegisterVerifyPassword.SetVisibility = Visibility.Visible;
                    this.ViewModel.HasErrorInUserBasicInfo = true;
                }
            }
            else
            {
                this.RegisterVerifyPassword.SetVisibility = Visibility.Hidden;
            }

            if (!string.IsNullOrEmpty(this.RegisterCaptcha.Text))
            {
                // The captcha answer must be exactly 5 characters after trimming.
                if (this.RegisterCaptcha.Text.Trim().Length != 5)
                {
                    this.RegisterCaptcha.HasError = true;
                    this.ViewModel.HasErrorInUserBasicInfo = true;
                }
                else
                {
                    if (string.IsNullOrEmpty(this.ViewModel.ErrorWrongCaptCha))
                    {
                        this.RegisterCaptcha.HasError = false;
                    }
                    else if (this.RegisterCaptcha.Text.Trim().ToLower(CultureInfo.CurrentCulture).Equals(this.ViewModel.ErrorWrongCaptCha.Trim().ToLower(CultureInfo.CurrentCulture)))
                    {
                        this.RegisterCaptcha.HasError = true;
                        this.RegisterCaptcha.ErrorMessage = Strings.IDS_SYNCPLUGIN_WIZARD_ENTER_A_CORRECT_VERIFY_CODE;
                    }
                    else
                    {
                        this.RegisterCaptcha.HasError = false;
                    }
                }
            }
            else
            {
                this.RegisterCaptcha.HasError = false;
                this.ViewModel.HasErrorInUserBasicInfo = true;
            }

            // The only place the basic-info error is cleared: all six fields must be non-empty and
            // none may carry HasError.
            if (!this.RegisterEmail.HasError && (!string.IsNullOrEmpty(this.RegisterEmail.Text.Trim()) && (!this.RegisterVerifyEmail.HasError && (!string.IsNullOrEmpty(this.RegisterVerifyEmail.Text.Trim()) && (!this.RegisterUsername.HasError && (!string.IsNullOrEmpty(this.RegisterUsername.Text) && (!this.RegisterPassword.HasError && (!string.IsNullOrEmpty(this.RegisterPassword.Text) && (!this.RegisterVerifyPassword.HasError && (!string.IsNullOrEmpty(this.RegisterVerifyPassword.Text) && (!this.RegisterCaptcha.HasError && !string.IsNullOrEmpty(this.RegisterCaptcha.Text))))))))))))
            {
                this.ViewModel.HasErrorInUserBasicInfo = false;
            }
        }

        [SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        private void OnAccountExternalFiledLostFocus(object sender, System.Windows.Controls.TextChangedEventArgs e)
        {
            // Each branch sets HasErrorInUserExternalInfo to true, and only the final check clears
            // it when both names are non-empty.
            bool isFirstNameError = false;
            bool isLastNameError = false;

            if (string.IsNullOrEmpty(this.RegisterFirstName.Text))
            {
                isFirstNameError = true;
                this.ViewModel.HasErrorInUserExternalInfo = true;
            }
            else
            {
                isFirstNameError = false;
                this.ViewModel.HasErrorInUserExternalInfo = true;
            }

            if (string.IsNullOrEmpty(this.RegisterLastName.Text))
            {
                isLastNameError = true;
                this.ViewModel.HasErrorInUserExternalInfo = true;
            }
            else
            {
                isLastNameError = false;
                this.ViewModel.HasErrorInUserExternalInfo = true;
            }

            if (!isFirstNameError && !isLastNameError)
            {
                this.ViewModel.HasErrorInUserExternalInfo = false;
            }
        }

        private void InitValidateUserBasicInfo()
        {
            // Raw, untrimmed text is stored on the account; trimming only happens inside the
            // checks.
            this.ViewModel.RegisterUserAccount.Email = this.RegisterEmail.Text;
            this.ViewModel.RegisterUserAccount.VerifyEmail = this.RegisterVerifyEmail.Text;
            this.ViewModel.RegisterUserAccount.UserName = this.RegisterUsername.Text;
            this.ViewModel.RegisterUserAccount.Password = this.RegisterPassword.Text;
            this.ViewModel.RegisterUserAccount.VerifyPassword = this.RegisterVerifyPassword.Text;
            this.ViewModel.RegisterCaptCha = this.RegisterCaptcha.Text;
        }

        /// <summary>
        /// Does nothing when the view model reports no connection, leaving the current captcha and
        /// progress state as they are.
        /// </summary>
        private void Refresh_Click(object sender, RoutedEventArgs e)
        {
            if (this.ViewModel.IsConnected())
            {
                // Hides the captcha and shows the progress bar with these values;
                // bitmap_DownloadCompleted later swaps them back.
                this.ViewModel.RegisterCaptChaVisibility = Visibility.Collapsed;
                this.ViewModel.CaptChaProgressBarMinimum = 5;
                this.ViewModel.CaptChaProgressBarValue = 100;
                this.ViewModel.CaptChaProgressBarVisibility = Visibility.Visible;
                this.StartRegister_Click();
            }
        }

        private void StartRegister_Click()
        {
            // The service calls run on a pool thread, while the bitmap and controls are built on
            // the UI thread via the dispatcher.
            CustomThreadPool.QueueUserWorkItem(() =>
            {
                IMyEllemexService myEllemex = MyEllemexService.Instance;
                
                string captchapath = myEllemex.CaptChaUrl().AbsoluteUri;
                var captchaUri = myEllemex.CaptChaUrl();
                this.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        var bitmap = new BitmapImage();
                        // Subscribed before BeginInit so the completion of this download is not
                        // missed.
                        bitmap.DownloadCompleted += this.bitmap_DownloadCompleted;
                        bitmap.BeginInit();
                        bitmap.UriSource = captchaUri;
                        bitmap.EndInit();
                        this.RegisterCaptchaImg.Source = bitmap;
                        // Stores the text from "NCSS=" up to, but not including, "&reload". For a
                        // URL ending "?NCSS=abc&reload=1" the cookie is "NCSS=abc".
                        this.ViewModel.Cookie = captchapath.Substring(
                            captchapath.IndexOf("NCSS=", StringComparison.CurrentCultureIgnoreCase),
                            captchapath.LastIndexOf("&reload", StringComparison.CurrentCultureIgnoreCase) -
                            captchapath.IndexOf("NCSS=", StringComparison.CurrentCultureIgnoreCase));
                    }));
            }); 
           
           Thread.Sleep(1);
        }

        private void bitmap_DownloadCompleted(object sender, EventArgs e)
        {
            var bm = sender as BitmapImage;
            if (bm != null)
            {
                // Detaches from the bitmap that raised the event, so each fetch leaves no handler
                // behind.
                bm.DownloadCompleted -= this.bitmap_DownloadCompleted;
            }

            // Reverses the values set in Refresh_Click, hiding the bar and revealing the loaded
            // captcha.
            this.ViewModel.CaptChaProgressBarMinimum = 100;
            this.ViewModel.CaptChaProgressBarValue = 5;
            this.ViewModel.CaptChaProgressBarVisibility = Visibility.Collapsed;
            this.ViewModel.RegisterCaptChaVisibility = Visibility.Visible;
        }

        private void Button_MouseEnter(object sender, MouseEventArgs e)
        {
            // While the pointer is over a button using these handlers, Enter no longer triggers
            // Next.
            this.NextButton.IsDefault = false;
        }

        private void Button_MouseLeave(object sender, MouseEventArgs e)
        {
            // Restores Next as the default button once the pointer leaves.
            this.NextButton.IsDefault = true;
        }

        private void Button_GotKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            // Same as the mouse handlers, but driven by keyboard focus.
            this.NextButton.IsDefault = false;
        }

        private void Button_LostKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            this.NextButton.IsDefault = true;
        }

        private void OnValidateLogonLostFocus(object sender, System.Windows.RoutedEventArgs e)
        {
            // Copies both credentials to the view model before it re-evaluates the cloud content.
            this.ViewModel.LogOnUserName = this.UserNameTextBox.Text;
            this.ViewModel.LogOnPassword = this.PasswordBox.Password;
            this.ViewModel.CloudContentChanged();
        }

        private void UserNameTextBox_TextChanged(object sender, System.Windows.Controls.TextChangedEventArgs e)
        {
            this.ViewModel.CloudContentChanged();
        }

        private void UserNameTextBox_KeyUp(object sender, System.Windows.Input.KeyEventArgs e)
        {
            // Skipping deletions prevents the suggestion from reappearing right after the user
            // removes characters.
            if (e.Key == Key.Back || e.Key == Key.Delete)
            {
                return;
            }

            // When the view model suggests a completion, the text is replaced and the suggested
            // tail is selected, so further typing overwrites it. Typing "abc" with the caret at 3
            // and a suggestion of "abcdef" selects from 3 with length 3.
            var res = SetupDialogViewModel.QueryFirstEmail(this.UserNameTextBox.Text);
            if (!string.IsNullOrEmpty(res) && this.UserNameTextBox.Text != res)
            {
                var length = this.UserNameTextBox.SelectionStart;
                this.UserNameTextBox.Text = res;
                this.UserNameTextBox.SelectionStart = length;
                this.UserNameTextBox.SelectionLength = this.UserNameTextBox.Text.Length - length;
            }
        }

        private void SelectFocus()
        {
            // Focus is set only on the UserLogOn step: the username box if it is empty, otherwise
            // the password box.
            if (this.ViewModel.SetupStep == SetupView.UserLogOn)
            {
                if (string.IsNullOrEmpty(this.UserNameTextBox.Text))
                {
                    this.UserNameTextBox.Focus();
                    return;
                }

                this.PasswordBox.Focus();
            }
        }
    }
}
