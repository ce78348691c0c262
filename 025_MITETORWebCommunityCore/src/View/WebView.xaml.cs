/*
 * A WPF window that hosts a web browser and also implements the IWindow interface. On load it
 * gives its browser to an IWebViewModel data context, and on close it calls ViewDidClose on an
 * IViewModel data context. IsOpen becomes true in the constructor and false once Closed fires;
 * nothing else changes it.
 */
namespace MITETOR.WebCommunity.Core.View
{
    using System.Windows;
    using MITETOR.Utils.Client.Interface;
    using MITETOR.WebCommunity.Core.ViewModel.Interfaces;

    /// <summary>
    /// Interaction logic for WebView.xaml
    /// </summary>
    public partial class WebView : Window, MITETOR.Utils.Client.Interface.IWindow
    {
        public WebView()
        {
            this.InitializeComponent();
            this.IsOpen = true;
            // IsOpen has a private setter and is set only here and just above, so after closing it
            // stays false for this instance.
            this.Closed += (sender, e) => this.IsOpen = false;
        }

        /// <summary>
        /// Indicates whether the window is still open
        /// </summary>
        public bool IsOpen { get; private set; }

        private void Window_Closed(object sender, System.EventArgs e)
        {
            if (this.DataContext == null)
            {
                return;
            }

            // Only data contexts that implement IViewModel get the close callback; any other kind
            // is ignored.
            if (this.DataContext is IViewModel)
            {
                var viewModel = this.DataContext as IViewModel;
                viewModel.ViewDidClose();
            }
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            if (this.DataContext == null)
            {
                return;
            }

            // The view model gets the browser only when Loaded runs, so a data context assigned
            // after that point does not receive it here.
            if (this.DataContext is IWebViewModel)
            {
                var viewModel = this.DataContext as IWebViewModel;
                viewModel.WebBrowser = this.myWebBrowser;
            }
        }

        #region IWindow Members

        /// <summary>
        /// The explicit IWindow members forward to the matching Window methods.
        /// </summary>
        bool? MITETOR.Utils.Client.Interface.IWindow.ShowDialog()
        {
          return this.ShowDialog();
        }

        /// <summary>
        /// Getting returns null when the real owner does not implement IWindow, and setting a value
        /// that is not a Window clears the real owner.
        /// </summary>
        public new IWindow Owner
        {
          get { return base.Owner as IWindow; }
          set { base.Owner = value as Window; }
        }

        void MITETOR.Utils.Client.Interface.IWindow.Show()
        {
          this.Show();
        }

        void MITETOR.Utils.Client.Interface.IWindow.Close()
        {
          this.Close();
        }

        void MITETOR.Utils.Client.Interface.IWindow.Hide()
        {
          this.Hide();
        }

        bool MITETOR.Utils.Client.Interface.IWindow.Activate()
        {
          return this.Activate();
        }

        object MITETOR.Utils.Client.Interface.IWindow.DataContext
        {
          get
            {
              return this.DataContext;
            }
          set
            {
              this.DataContext = value;
            }
        }

        #endregion

        System.Windows.Input.Cursor IWindow.Cursor
        {
          get { return Cursor; }
          set { Cursor = value; }
        }
    }
}
