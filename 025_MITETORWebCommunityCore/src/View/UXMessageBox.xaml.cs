/*
 * A modal message box built on ToolWindow that mirrors the MessageBox.Show overloads. Every Show
 * overload leads into the six-argument one, which builds the window, seeds Result with a default,
 * shows it modally and returns Result. A button click overwrites Result from that button's Tag and
 * closes the window; closing it any other way keeps the seeded default. On load, the button
 * matching the seeded Result becomes the default button. The three visibility properties derive
 * which buttons appear from the Button setting.
 */
namespace MITETOR.WebCommunity.Core.View
{
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Media;
    using Ellemex.Framework.UXLibrary.Controls;

    /// <summary>
    /// Interaction logic for UXMessageBox.xaml
    /// </summary>
    public partial class UXMessageBox : ToolWindow
    {
        /// <summary>
        /// Dependency property behind Text, so the message can be bound from the XAML.
        /// </summary>
        public static readonly DependencyProperty TextProperty =
        DependencyProperty.Register("Text", typeof(string), typeof(UXMessageBox));

        public UXMessageBox()
        {
            this.InitializeComponent();
            // Makes the window the binding source for its own properties, such as Text and the
            // button visibilities.
            this.DataContext = this;
            // Default title. Show replaces it only when it is given a non-empty caption.
            this.Title = MITETOR.StringResources.Strings.IDS_ERROR;
        }

        public string Text
        {
            get { return (string)GetValue(TextProperty); }
            set { SetValue(TextProperty, value); }
        }

        /// <summary>
        /// A plain property that raises no change notice. Show sets it in the object initializer,
        /// before ShowDialog, so the visibility properties read the final value.
        /// </summary>
        public MessageBoxButton Button { get; set; }

        /// <summary>
        /// Maps the current Result to its button; OK, None and any unlisted value fall through to
        /// okButton. For example, YesNo seeded with No gives noButton.
        /// </summary>
        public Button DefaultButton
        {
            get
            {
                switch (this.Result)
                {
                    case MessageBoxResult.Yes:
                        return this.yesButton;
                    case MessageBoxResult.No:
                        return this.noButton;
                    case MessageBoxResult.Cancel:
                        return this.cancelButton;
                    default:
                        return this.okButton;
                }
            }
        }

        /// <summary>
        /// OK is shown for OK and OKCancel; it is collapsed for YesNo and YesNoCancel.
        /// </summary>
        public Visibility OkButtonVisibility
        {
            get
            {
                if (this.Button == MessageBoxButton.OK ||
                    this.Button == MessageBoxButton.OKCancel)
                {
                    return Visibility.Visible;
                }
                else
                {
                    return Visibility.Collapsed;
                }
            }
        }

        /// <summary>
        /// Cancel is shown for YesNoCancel and OKCancel, but not for OK or YesNo.
        /// </summary>
        public Visibility CancelButtonVisibility
        {
            get
            {
                if (this.Button == MessageBoxButton.YesNoCancel || this.Button == MessageBoxButton.OKCancel)
                {
                    return Visibility.Visible;
                }
                else
                {
                    return Visibility.Collapsed;
                }
            }
        }

        /// <summary>
        /// Yes and No share one visibility and appear together for YesNo and YesNoCancel.
        /// </summary>
        public Visibility YesNoButtonVisibility
        {
            get
            {
                if (this.Button == MessageBoxButton.YesNoCancel || this.Button == MessageBoxButton.YesNo)
                {
                    return Visibility.Visible;
                }
                else
                {
                    return Visibility.Collapsed;
                }
            }
        }

        /// <summary>
        /// Seeded from defaultResult in Show and changed later only by Button_Click, so closing the
        /// window without a button returns the default.
        /// </summary>
        private MessageBoxResult Result { get; set; }

        /// <summary>
        /// Each button's Tag must hold a boxed MessageBoxResult, or this unboxing cast throws.
        /// </summary>
        void Button_Click(object sender, RoutedEventArgs e)
        {
            this.Result = (MessageBoxResult)((FrameworkElement)sender).Tag;
            this.Close();
        }

        /// <summary>
        /// These overloads have no owner parameter. They use the application's main window as owner
        /// and pass through to the owner-taking forms.
        /// </summary>
        public static new MessageBoxResult Show(string messageBoxText)
        {
            return Show(Application.Current.MainWindow, messageBoxText);
        }

        public static new MessageBoxResult Show(string messageBoxText, string caption)
        {
            return Show(Application.Current.MainWindow, messageBoxText, caption);
        }

        public static new MessageBoxResult Show(string messageBoxText, string caption, MessageBoxButton button)
        {
            return Show(Application.Current.MainWindow, messageBoxText, caption, button);
        }

        public static new MessageBoxResult Show(string messageBoxText, string caption, MessageBoxButton button, ImageSource icon)
        {
            return Show(Application.Current.MainWindow, messageBoxText, caption, button, icon);
        }

        public static new MessageBoxResult Show(string messageBoxText, string caption, MessageBoxButton button, ImageSource icon, MessageBoxResult defaultResult)
        {
            return Show(Application.Current.MainWindow, messageBoxText, caption, button, icon, defaultResult);
        }

        public static new MessageBoxResult Show(Window owner, string messageBoxText)
        {
            // A null caption keeps the default error title set in the constructor.
            return Show(owner, messageBoxText, null);
        }

        public static new MessageBoxResult Show(Window owner, string messageBoxText, string caption)
        {
            // Defaults to a single OK button.
            return Show(owner, messageBoxText, caption, MessageBoxButton.OK);
        }

        public static new MessageBoxResult Show(Window owner, string messageBoxText, string caption, MessageBoxButton button)
        {
            return Show(owner, messageBoxText, caption, button, null);
        }

        /// <summary>
        /// Picks the default result from the button set: OK gives OK, YesNo and YesNoCancel give
        /// No, and OKCancel or any other value keeps Cancel. For example, YesNoCancel yields No, so
        /// noButton becomes the default and closing without a click returns No.
        /// </summary>
        public static new MessageBoxResult Show(Window owner, string messageBoxText, string caption, MessageBoxButton button, ImageSource icon)
        {
            MessageBoxResult result = MessageBoxResult.Cancel;
            switch (button)
            {
                case MessageBoxButton.OK:
                    result = MessageBoxResult.OK;
                    break;
                case MessageBoxButton.YesNoCancel:
                case MessageBoxButton.YesNo:
                    result = MessageBoxResult.No;
                    break;
            }

            return Show(owner, messageBoxText, caption, button, icon, result);
        }

        /// <summary>
        /// Blocks in ShowDialog until the window closes, then returns whatever Result holds at that
        /// point.
        /// </summary>
        public static new MessageBoxResult Show(Window owner, string messageBoxText, string caption, MessageBoxButton button, ImageSource icon, MessageBoxResult defaultResult)
        {
            UXMessageBox box = new UXMessageBox()
            {
                Owner = owner,
                Text = messageBoxText,
                Button = button,
                Icon = icon,
                Result = defaultResult
            };

            if (!string.IsNullOrEmpty(caption))
            {
                box.Title = caption;
            }

            box.ShowDialog();
            return box.Result;
        }

        /// <summary>
        /// Marks the button that matches the seeded Result as default, so Enter activates it.
        /// </summary>
        private void ToolWindow_Loaded(object sender, RoutedEventArgs e)
        {
            this.DefaultButton.IsDefault = true;
        }
    }
}
