/*
 * Message box dialog on ToolWindow: it loads its XAML, puts the title and a text message into the
 * window, and shows the requested predefined buttons. Result holds the id of the predefined button
 * that closed it.
 */
using Ellemex.Framework.UXLibrary.Controls;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Effects;


namespace Ellemex.Framework.UXLibrary.Dialogs
    {
    public partial class MessageBoxDlg : ToolWindow
        {

        /// <summary>
        /// An empty title and message still add an empty TextBlock, because only null skips those
        /// steps.
        /// </summary>
        public MessageBoxDlg() : this("", "") { }
        public MessageBoxDlg(string title, string message) : this(title, message, UseButtons.Ok, PredefinedButtonId.Ok) { }

        public MessageBoxDlg(string title, string message, PredefinedButtonId[] buttons, PredefinedButtonId defaultButton)
            {
            Initialize(title, message, defaultButton);
            // Assigned after Initialize because this change rebuilds the buttons and reads
            // DefaultPredefinedButton, which Initialize has set.
            PredefinedButtons = buttons;
            }

        internal MessageBoxDlg(PredefinedButtonId[] buttons, PredefinedButtonId defaultButton)
            {
            // Null leaves Title unset and the content area empty, to be filled through
            // ContentContainer.
            Initialize(null, null, defaultButton);
            PredefinedButtons = buttons;
            }


        public PredefinedButtonId Result
            {
            get;
            protected set;
            }


        public ImageSource MessageIcon
            {
            get
                {
                return this.IconElement.Source;
                }
            set
                {
                this.IconElement.Source = value;
                // A null image collapses the icon so it takes no space.
                if (value != null)
                    this.IconElement.Visibility = Visibility.Visible;
                else
                    IconElement.Visibility = Visibility.Collapsed;
                }
            }


        public Grid ContentContainer
            {
            get
                {
                return this.ContentContainerInternal;
                }
            }

        #region Private members

        private void Initialize(string title, string message, PredefinedButtonId defaultButton)
            {
            // Stays Cancel when the dialog closes without a predefined button, for example by Esc
            // or the system menu.
            Result = PredefinedButtonId.Cancel;
            DefaultPredefinedButton = defaultButton;

            // IconElement and ContentContainerInternal exist only after this call.
            this.InitializeComponent();

            if (title != null)
                Title = title;

            if (message != null)
                ContentContainer.Children.Add(new TextBlock() { Text = message });

            PredefinedButtonClick += delegate ( object s, Dialogs.PredefinedButtonClickEventArgs e ) { Result = e.Button; };
            }

        #endregion
        }

    }
