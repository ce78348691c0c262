/*
 * Wraps a PasswordBox with an error message text block and a status icon, and shows a correct or
 * error icon plus an optional message depending on the HasError, SetVisibility and ErrorMessage
 * dependency properties. Property-changed callbacks push new values straight into the named child
 * elements. CheckError recomputes the whole display from the current password and those properties
 * whenever the box gains or loses focus or the password changes. The password-change hook is
 * attached only after the control has loaded, and it re-raises the change through the control's
 * own PasswordChanged event.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;

namespace Elnolin.Plugins.Sync.Controls
{
    /// <summary>
    /// Interaction logic for ErrorMaskPasswordBox.xaml
    /// </summary>
    public partial class ErrorMaskPasswordBox : UserControl
    {
        #region Constructor

        public ErrorMaskPasswordBox()
        {
            // InitializeComponent must run first so that MaskPasswordBox, ErrorImage and
            // ErrorTexBlock exist before any handler touches them.
            InitializeComponent();
            // The PasswordChanged subscription waits for Loaded instead of being made here.
            Loaded += ErrorMaskPasswordBox_Loaded;
        }

        void ErrorMaskPasswordBox_Loaded(object sender, RoutedEventArgs e)
        {
            MaskPasswordBox.PasswordChanged += MaskPasswordBox_PasswordChanged;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Exposes the current password as a plain string; it is read-only, so callers cannot set
        /// the password through this property.
        /// </summary>
        public string Text
        {
            get { return MaskPasswordBox.Password; }
        }


        public string ErrorMessage
        {
            get { return (string)GetValue(ErrorMessageProperty); }
            set { this.SetValue(ErrorMessageProperty, value); }
        }

        public bool HasError
        {
            get { return (bool)GetValue(HasErrorProperty); }
            set { this.SetValue(HasErrorProperty, value); }
        }

        /// <summary>
        /// Backed by ContentImageVisibility, whose metadata gives no default, so it starts at
        /// Visibility.Visible, the enum's zero value, and CheckError shows the icon unless a caller
        /// changes it.
        /// </summary>
        public Visibility SetVisibility
        {
            get { return (Visibility)GetValue(ContentImageVisibility); }
            set { this.SetValue(ContentImageVisibility, value); }
        }

        public Uri ContentImage
        {
            get { return (Uri)GetValue(ContentImageProperty); }
            set { this.SetValue(ContentImageProperty, value); }
        }

        #endregion

        #region Protected function and event handler

        /// <summary>
        /// Copies the new SetVisibility value onto ErrorImage: Hidden and Collapsed pass through,
        /// and every other value becomes Visible.
        /// </summary>
        private static void Visibility_Changed(DependencyObject dependencyObject, DependencyPropertyChangedEventArgs eventArgs)
        {
            var ctrl = (ErrorMaskPasswordBox)dependencyObject;
            Visibility visibility = (Visibility)eventArgs.NewValue;

            if (visibility == Visibility.Hidden)
            {
                ctrl.ErrorImage.Visibility = Visibility.Hidden;
            }
            else if (visibility == Visibility.Collapsed)
            {
                ctrl.ErrorImage.Visibility = Visibility.Collapsed;
            }
            else
            {
                ctrl.ErrorImage.Visibility = Visibility.Visible;
            }
        }

        private void MaskBox_GotFocus(object sender, RoutedEventArgs e)
        {
            CheckError("GotFocus");
        }

        /// <summary>
        /// The action string matters only when HasError is true: "GotFocus" shows the message text
        /// and any other string hides it, so the message appears only while the box has focus.
        /// </summary>
        private void CheckError(string action)
        {
            // With no password typed, both message and icon are hidden whatever HasError says; for
            // example, clearing the box removes a shown error icon.
            if (string.IsNullOrEmpty(MaskPasswordBox.Password))
            {
                ErrorTexBlock.Visibility = Visibility.Collapsed;
                // Hidden keeps the icon's layout space, unlike the Collapsed used for the text.
                ErrorImage.Visibility = Visibility.Hidden;
                return;
            }

            // Icon and message handling apply only while SetVisibility is Visible.
            if (SetVisibility == Visibility.Visible)
            {
                if (HasError)
                {
                    if (action.Equals("GotFocus"))
                    {
                        ErrorTexBlock.Visibility = Visibility.Visible;
                    }
                    else
                    {
                        ErrorTexBlock.Visibility = Visibility.Collapsed;
                    }

                    // Rebuilds the icon from the static ERROR Uri instead of reading ContentImage.
                    ErrorImage.Source = CreateImageSource(ERROR, false);
                }
                else
                {
                    ErrorTexBlock.Visibility = Visibility.Collapsed;
                    ErrorImage.Source = CreateImageSource(OK, false);
                }

                ErrorImage.Visibility = Visibility.Visible;
            }
            else
            {
                // When SetVisibility is Hidden or Collapsed, the icon is hidden but the message
                // text keeps whatever visibility it had before.
                ErrorImage.Visibility = Visibility.Hidden;
            }
        }

        private void MaskBox_LostFocus(object sender, RoutedEventArgs e)
        {
            CheckError("LostFocus");
        }

        /// <summary>
        /// Forwards the inner box's event with the original sender, then re-evaluates as if focus
        /// were lost, so the message text hides while typing but the icon still updates. Both steps
        /// run only when something has subscribed to this control's PasswordChanged.
        /// </summary>
        private void MaskPasswordBox_PasswordChanged(object sender, RoutedEventArgs e)
        {
            if (this.PasswordChanged != null)
            {
                this.PasswordChanged(sender, e);
                CheckError("LostFocus");
            }
        }

        /// <summary>
        /// Callback for HasError: it stores the matching icon Uri in ContentImage and loads it into
        /// ErrorImage at once, so the icon switches before the next CheckError.
        /// </summary>
        private static void DropShadowOpacity_Changed(DependencyObject dependencyObject,
                                                      DependencyPropertyChangedEventArgs eventArgs)
        {
            var ctrl = (ErrorMaskPasswordBox)dependencyObject;
            bool hasError = (bool)eventArgs.NewValue;

            if (hasError)
            {
                ctrl.ContentImage = ERROR;
                ctrl.ErrorImage.Source = CreateImageSource(ctrl.ContentImage, false);
            }
            else
            {
                ctrl.ContentImage = OK;
                ctrl.ErrorImage.Source = CreateImageSource(ctrl.ContentImage, false);
            }
        }


        /// <summary>
        /// Helper function to create a BitmapImage.
        /// </summary>
        /// <param name="imageUri">The Uri to required by the BitmapImage.</param>
        /// <param name="refresh">Whether refresh the image cache.</param>
        /// <returns>A BitmapImage specified by the imageUri.</returns>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private static BitmapImage CreateImageSource(Uri imageUri, bool refresh)
        {
            // A null Uri yields a null source, which leaves the Image blank instead of throwing.
            if (imageUri == null)
            {
                return null;
            }

            try
            {
                var bi = new BitmapImage();

                // BitmapImage.UriSource must be in a BeginInit/EndInit block.
                bi.BeginInit();

                // OnLoad reads the whole image during EndInit, which lets the bitmap be frozen and
                // releases the source stream.
                bi.CacheOption = BitmapCacheOption.OnLoad;

                if (refresh)
                {
                    // The WPF image cache is bypassed only when refresh is set, and every call
                    // here passes false.
                    bi.CreateOptions = BitmapCreateOptions.IgnoreImageCache;
                }

                bi.UriSource = imageUri;
                bi.EndInit();

                // Freeze the BitmapImage so that it can be shared across threads.
                bi.Freeze();

                return bi;
            }
            catch (Exception exc)
            {
                // an exception is usually thrown when the specified image file is not found.
                System.Diagnostics.Trace.TraceInformation(exc.Message);
                // A load failure returns a null image instead of propagating, so a missing icon
                // shows nothing.
                return null;
            }
        }

        /// <summary>
        /// Copies each new ErrorMessage value into the message text block; whether that block is
        /// visible is decided separately by CheckError.
        /// </summary>
        private static void ErrorMessage_Changed(DependencyObject dependencyObject,
                                                 DependencyPropertyChangedEventArgs eventArgs)
        {
            var ctrl = (ErrorMaskPasswordBox)dependencyObject;

            ctrl.ErrorTexBlock.Text = ctrl.ErrorMessage;

        }

        #endregion

        #region Public Event
        /// <summary>
        /// Raised from MaskPasswordBox_PasswordChanged with the inner PasswordBox as sender.
        /// </summary>
        public event RoutedEventHandler PasswordChanged;
        #endregion

        #region Constants

        /// <summary>
        /// Pack URIs for the success and error icons held as application resources, shared by all
        /// instances.
        /// </summary>
        private static Uri OK = new Uri("pack://application:,,,/Sync;Component/Resources/Icons/icon_Correct.png");
        private static Uri ERROR = new Uri("pack://application:,,,/Sync;Component/Resources/Icons/icon_Error.png");

        public static readonly DependencyProperty ErrorMessageProperty =
           DependencyProperty.Register("ErrorMessage", typeof(string),
           typeof(ErrorMaskPasswordBox), new PropertyMetadata(ErrorMessage_Changed));

        /// <summary>
        /// HasError defaults to false, and its callback runs only on an actual change, so setting
        /// false to false leaves ContentImage untouched.
        /// </summary>
        public static readonly DependencyProperty HasErrorProperty =
            DependencyProperty.Register("HasError", typeof(bool),
            typeof(ErrorMaskPasswordBox), new PropertyMetadata(DropShadowOpacity_Changed));

        public static readonly DependencyProperty ContentImageVisibility =
            DependencyProperty.Register("SetVisibility", typeof(Visibility),
            typeof(ErrorMaskPasswordBox), new PropertyMetadata(Visibility_Changed));

        /// <summary>
        /// ContentImage starts as the OK icon Uri and has no change callback.
        /// </summary>
        public static readonly DependencyProperty ContentImageProperty =
            DependencyProperty.Register("ContentImage", typeof(Uri),
            typeof(ErrorMaskPasswordBox), new UIPropertyMetadata(OK));
        #endregion
    }
}
