/*
 * Wraps a text box with an error message block and a status image that shows a correct or an error
 * icon. A change to HasError swaps the icon and the ContentImage value at once, ErrorMessage is
 * copied into the message block, and SetVisibility drives the image's visibility directly.
 * CheckError then recomputes both parts from the current text, HasError and SetVisibility when the
 * focus handlers run or, once loaded and with a TextChanged listener, when the text changes. The
 * message is shown only on the "GotFocus" trigger; any other trigger collapses it.
 */
namespace Elnolin.Plugins.Sync.Controls
{
    using System;
    using System.Diagnostics;
    using System.Diagnostics.CodeAnalysis;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Media.Imaging;

    public partial class ErrorMaskTextBox
    {
        /// <summary>
        /// Pack URIs resolved against the Sync assembly's resources. OK is also the ContentImage
        /// default, so an untouched control reports the correct icon.
        /// </summary>
        private static Uri OK = new Uri("pack://application:,,,/Sync;Component/Resources/Icons/icon_Correct.png");

        private static Uri ERROR = new Uri("pack://application:,,,/Sync;Component/Resources/Icons/icon_Error.png");

        #region Properties And Fields

        /// <summary>
        /// Message error
        /// </summary>
        public static readonly DependencyProperty ErrorMessageProperty = DependencyProperty.Register("ErrorMessage", typeof(string), typeof(ErrorMaskTextBox), new PropertyMetadata(ErrorMessage_Changed));

        /// <summary>
        /// Has Error
        /// </summary>
        public static readonly DependencyProperty HasErrorProperty = DependencyProperty.Register("HasError", typeof(bool), typeof(ErrorMaskTextBox), new PropertyMetadata(DropShadowOpacity_Changed));

        /// <summary>
        /// Show or hide Error Image.
        /// </summary>
        public static readonly DependencyProperty ContentImageVisibility = DependencyProperty.Register("SetVisibility", typeof(Visibility), typeof(ErrorMaskTextBox), new PropertyMetadata(Visibility_Changed));

        /// <summary>
        /// Holds the icon URI that matches HasError. DropShadowOpacity_Changed updates it, but the
        /// image part's Source is assigned separately rather than bound to it here.
        /// </summary>
        public static readonly DependencyProperty ContentImageProperty = DependencyProperty.Register("ContentImage", typeof(Uri), typeof(ErrorMaskTextBox), new UIPropertyMetadata(OK));

        #endregion

        #region Events

        /// <summary>
        /// Raised with the inner text box's own sender and arguments, and only after the control
        /// has loaded.
        /// </summary>
        public event TextChangedEventHandler TextChanged;

        #endregion

        public ErrorMaskTextBox()
        {
            this.InitializeComponent();

            // The inner TextChanged subscription is deferred to Loaded, so edits made before the
            // first load are neither forwarded nor checked.
            this.Loaded += new RoutedEventHandler(this.ErrorMaskTextBox_Loaded);
        }

        private void ErrorMaskTextBox_Loaded(object sender, RoutedEventArgs e)
        {
            this.MaskBox.TextChanged += new TextChangedEventHandler(this.MaskBox_TextChanged);
        }

        #region Properties

        /// <summary>
        /// A read-only view of the inner box's text; this wrapper has no setter.
        /// </summary>
        public string Text
        {
            get
            {
                return this.MaskBox.Text;
            }
        }

        public string ErrorMessage
        {
            get
            {
                return (string)this.GetValue(ErrorMessageProperty);
            }

            set
            {
                this.SetValue(ErrorMessageProperty, value);
            }
        }

        public bool HasError
        {
            get
            {
                return (bool)this.GetValue(HasErrorProperty);
            }

            set
            {
                this.SetValue(HasErrorProperty, value);
            }
        }

        /// <summary>
        /// Wraps the dependency property registered under the name "SetVisibility". Its metadata
        /// gives no default, so it starts as Visible, the enum's zero value. Assigning Visible to a
        /// fresh control therefore raises no change callback.
        /// </summary>
        public Visibility SetVisibility
        {
            get
            {
                return (Visibility)this.GetValue(ContentImageVisibility);
            }

            set
            {
                this.SetValue(ContentImageVisibility, value);
            }
        }

        public Uri ContentImage
        {
            get
            {
                return (Uri)this.GetValue(ContentImageProperty);
            }

            set
            {
                this.SetValue(ContentImageProperty, value);
            }
        }
        #endregion

        #region Event And Method

        private void MaskBox_GotFocus(object sender, RoutedEventArgs e)
        {
            this.CheckError("GotFocus");
        }

        /// <summary>
        /// Works out the message and image state from the text, SetVisibility and HasError. For
        /// example, with text "abc", SetVisibility Visible, HasError true and action "GotFocus",
        /// both the message and the error icon are shown. The same inputs with "LostFocus" collapse
        /// the message but keep the error icon visible.
        /// </summary>
        private void CheckError(string action)
        {
            // Empty or null text hides both parts whatever HasError is. The image is Hidden and
            // keeps its layout space, while the message is Collapsed and takes none.
            if (string.IsNullOrEmpty(this.MaskBox.Text))
            {
                this.ErrorTexBlock.Visibility = Visibility.Collapsed;
                this.ErrorImage.Visibility = Visibility.Hidden;
            }
            else
            {
                if (this.SetVisibility == Visibility.Visible)
                {
                    if (this.HasError)
                    {
                        // The action string is compared exactly, so any value other than
                        // "GotFocus" collapses the message.
                        if (action.Equals("GotFocus"))
                        {
                            this.ErrorTexBlock.Visibility = Visibility.Visible; 
                        }
                        else
                        {
                            this.ErrorTexBlock.Visibility = Visibility.Collapsed; 
                        }

                        this.ErrorImage.Source = CreateImageSource(ERROR, false);
                    }
                    else
                    {
                        this.ErrorTexBlock.Visibility = Visibility.Collapsed;
                        this.ErrorImage.Source = CreateImageSource(OK, false);
                    }

                    this.ErrorImage.Visibility = Visibility.Visible;
                }
                else
                {
                    // When the image is switched off, the message block's visibility is left as it
                    // was.
                    this.ErrorImage.Visibility = Visibility.Hidden;
                }
            }
        }

        private void MaskBox_LostFocus(object sender, RoutedEventArgs e)
        {
            this.CheckError("LostFocus");
        }

        private void MaskBox_TextChanged(object sender, TextChangedEventArgs e)
        {
            // CheckError runs only when TextChanged has at least one subscriber. It is always
            // passed "LostFocus" here, so typing never shows the message.
            if (this.TextChanged != null)
            {
                this.TextChanged(sender, e);

                this.CheckError("LostFocus");
            }
        }

        /// <summary>
        /// This is HasError's change callback: true selects the error icon and false the correct
        /// icon, updating both ContentImage and the image's Source. It runs only on an actual
        /// change, so the initial false value does not set Source.
        /// </summary>
        private static void DropShadowOpacity_Changed(DependencyObject dependencyObject, DependencyPropertyChangedEventArgs eventArgs)
        {
            ErrorMaskTextBox maskTextBox = (ErrorMaskTextBox)dependencyObject;

            if ((bool)eventArgs.NewValue)
            {
                maskTextBox.ContentImage = ERROR;
                maskTextBox.ErrorImage.Source = CreateImageSource(maskTextBox.ContentImage, false);
            }
            else
            {
                maskTextBox.ContentImage = OK;
                maskTextBox.ErrorImage.Source = CreateImageSource(maskTextBox.ContentImage, false);
            }
        }

        /// <summary>
        /// Copies the new SetVisibility value onto the image one to one, outside CheckError, so it
        /// can show the image even while the text is empty.
        /// </summary>
        private static void Visibility_Changed(DependencyObject dependencyObject, DependencyPropertyChangedEventArgs eventArgs)
        {
            var maskTextBox = (ErrorMaskTextBox)dependencyObject;

            if ((Visibility)eventArgs.NewValue == Visibility.Hidden)
            {
                maskTextBox.ErrorImage.Visibility = Visibility.Hidden;
            }
            else if ((Visibility)eventArgs.NewValue == Visibility.Collapsed)
            {
                maskTextBox.ErrorImage.Visibility = Visibility.Collapsed;
            }
            else
            {
                maskTextBox.ErrorImage.Visibility = Visibility.Visible;
            }
        }

        /// <summary>
        /// Returns null for a null URI or when loading throws. The exception message is only
        /// traced, so callers get a missing image rather than an exception.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private static BitmapImage CreateImageSource(Uri imageUri, bool refresh)
        {
            BitmapImage image;
            if (null == imageUri)
            {
                return null;
            }

            try
            {
                image = new BitmapImage();
                image.BeginInit();
                // OnLoad reads the whole image during EndInit, so no source stream is kept open
                // once this method returns.
                image.CacheOption = BitmapCacheOption.OnLoad;

                // Every caller here passes false, so the shared image cache is used.
                if (refresh)
                {
                    image.CreateOptions = BitmapCreateOptions.IgnoreImageCache;
                }

                image.UriSource = imageUri;
                image.EndInit();

                // Always freeze images when they will not be animating!
                image.Freeze();

                return image;
            }
            catch (Exception ex)
            {
                Trace.TraceInformation(ex.Message);
            }

            return null;
        }

        /// <summary>
        /// Reads ErrorMessage through the wrapper, which already returns the new value inside this
        /// callback.
        /// </summary>
        private static void ErrorMessage_Changed(DependencyObject dependencyObject, DependencyPropertyChangedEventArgs eventArgs)
        {
            var maskTextBox = (ErrorMaskTextBox)dependencyObject;

            maskTextBox.ErrorTexBlock.Text = maskTextBox.ErrorMessage;
        }
        #endregion
    }
}
