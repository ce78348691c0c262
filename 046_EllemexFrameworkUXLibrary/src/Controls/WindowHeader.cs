namespace Ellemex.Framework.UXLibrary.Controls
{
    using System;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Controls.Primitives;
    using System.Windows.Input;

    /// <summary>
    /// Provides the window header of <see cref="ToolWindow.Header"/>.
    /// </summary>
    [TemplatePart(Name = "PART_HomeButton", Type = typeof(Button))]
    public class WindowHeader : Control
    {

        #region Static Fields

        /// <summary>
        /// Identifies the <see cref="HandleDragWindow"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty HandleDragWindowProperty =
            DependencyProperty.Register("HandleDragWindow", typeof(bool), typeof(WindowHeader), new UIPropertyMetadata(true));

        /// <summary>
        /// Identifies the <see cref="ShowWindowControlButtons"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty ShowWindowControlButtonsProperty =
            DependencyProperty.Register("ShowWindowControlButtons", typeof(bool), typeof(WindowHeader), new UIPropertyMetadata(true));

        /// <summary>
        /// Identifies the <see cref="IsMaximized"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty IsMaximizedProperty =
            DependencyProperty.Register("IsMaximized", typeof(bool), typeof(WindowHeader), new UIPropertyMetadata(false));

        /// <summary>
        /// Identifies the <see cref="Menu"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty MenuProperty =
            DependencyProperty.Register("Menu", typeof(Menu), typeof(WindowHeader));

        /// <summary>
        /// Set from the template in OnApplyTemplate. It stays null until the template is applied,
        /// or if the template has no PART_HomeButton.
        /// </summary>
        private Button homeButton;

        /// <summary>
        /// Identifies the <see cref="HomeButtonCommand"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty HomeButtonCommandProperty =
            DependencyProperty.Register(
                "HomeButtonCommand",
                typeof(ICommand),
                typeof(WindowHeader),
                new PropertyMetadata((d, e) =>
                {
                    // The command is pushed to the button here only once the template has been
                    // applied. Before that, OnApplyTemplate copies it over. Setting the property
                    // to null here also clears the button's command.
                    var aboutBox = (WindowHeader)d;

                    if (aboutBox.homeButton != null)
                    {
                        aboutBox.homeButton.Command = aboutBox.HomeButtonCommand;
                    }
                }));

        #endregion Static Fields

        #region Static Constructors

        /// <summary>
        /// Class handlers are registered once for the type. They receive the bubbling Click,
        /// double-click and left mouse-down events of every WindowHeader and of the buttons inside
        /// its template.
        /// </summary>
        static WindowHeader()
        {
            // Its look is the default style of this type in themes/generic.xaml.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(WindowHeader), new FrameworkPropertyMetadata(typeof(WindowHeader)));
            EventManager.RegisterClassHandler(typeof(WindowHeader), ButtonBase.ClickEvent, new RoutedEventHandler(OnButtonClick));
            EventManager.RegisterClassHandler(typeof(WindowHeader), Control.MouseDoubleClickEvent, new MouseButtonEventHandler(OnControlMouseDoubleClick));
            EventManager.RegisterClassHandler(typeof(WindowHeader), UIElement.MouseLeftButtonDownEvent, new RoutedEventHandler(OnUIElementMouseLeftButtonDown));
        }

        #endregion Static Constructors

        #region Public Events

        /// <summary>
        /// Called when the home button is being clicked.
        /// </summary>
        public event RoutedEventHandler HomeButtonClick = (sender, e) => { };

        #endregion Public Events

        #region Public Properties

        /// <summary>
        /// Gets or sets a value indicating whether the <see cref="ToolWindow"/> can be moved without borders.
        /// </summary>
        /// <value>
        /// <c>true</c> if the <see cref="ToolWindow"/> can be moved without borders; otherwise, <c>false</c>.
        /// </value>
        public bool HandleDragWindow
        {
            get
            {
                return (bool)GetValue(HandleDragWindowProperty);
            }

            set
            {
                SetValue(HandleDragWindowProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the <see cref="ToolWindow"/> has control buttons (minimize, maximize, close).
        /// </summary>
        /// <value>
        /// <c>true</c> if the <see cref="ToolWindow"/> has control buttons (minimize, maximize, close); otherwise, <c>false</c>.
        /// </value>
        public bool ShowWindowControlButtons
        {
            get
            {
                return (bool)GetValue(ShowWindowControlButtonsProperty);
            }

            set
            {
                SetValue(ShowWindowControlButtonsProperty, value);
            }
        }

        /// <summary>
        /// Gets a value indicating whether the <see cref="System.Windows.Window"/> is maximized (fullscreen without borders) or normalized (opened with borders).
        /// </summary>
        /// <value>
        /// <c>true</c> if the <see cref="System.Windows.Window"/> is maximized; otherwise, <c>false</c>.
        /// </value>
        public bool IsMaximized
        {
            get
            {
                return (bool)GetValue(IsMaximizedProperty);
            }

            set
            {
                SetValue(IsMaximizedProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets the menu displayed in this header. Normal size is displayed automatically.
        /// </summary>
        public Menu Menu
        {
            get
            {
                return (Menu)GetValue(MenuProperty);
            }

            set
            {
                SetValue(MenuProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets the command to be executed when the home button is clicked.
        /// </summary>
        [Localizability(LocalizationCategory.NeverLocalize)]
        public ICommand HomeButtonCommand
        {
            get
            {
                return (ICommand)GetValue(HomeButtonCommandProperty);
            }

            set
            {
                SetValue(HomeButtonCommandProperty, value);
            }
        }

        #endregion Public Properties

        #region Protected Methods

        /// <summary>
        /// Initialization as soon as the object has been created.
        /// </summary>
        /// <param name="e">Event arguments</param>
        protected override void OnInitialized(EventArgs e)
        {
            base.OnInitialized(e);

            // GetWindow returns null while the header is not yet inside a window. In that case
            // IsMaximized keeps its false default, and later state changes are never tracked for
            // this instance.
            var window = Window.GetWindow(this);
            if (window == null)
            {
                return;
            }

            IsMaximized = window.WindowState == WindowState.Maximized;
            // Keeps IsMaximized in step with every later maximize, restore or minimize of the host
            // window.
            window.StateChanged += window_StateChanged;
        }

        #endregion Protected Methods

        #region Public Methods

        /// <summary>
        /// Occurs whenever the element is reconstructed.
        /// </summary>
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            // The home button is optional in the template. Only a non-null command is copied, so a
            // command set on the button in the template itself is left as it is.
            homeButton = GetTemplateChild("PART_HomeButton") as Button;
            if (homeButton != null && HomeButtonCommand != null)
            {
                homeButton.Command = HomeButtonCommand;
            }
        }

        #endregion Public Methods

        #region Private Methods

        private void window_StateChanged(object sender, EventArgs e)
        {
            var window = Window.GetWindow(this);
            if (window == null)
            {
                return;
            }

            IsMaximized = window.WindowState == WindowState.Maximized;
        }

        private static void OnUIElementMouseLeftButtonDown(object sender, RoutedEventArgs e)
        {
            var header = (sender as WindowHeader);
            if (header == null)
            {
                return;
            }

            // With dragging turned off, the press is left unhandled and continues to other
            // handlers.
            if (!header.HandleDragWindow)
            {
                return;
            }

            var window = Window.GetWindow(header);
            if (window == null)
            {
                return;
            }

            // Handled is set only after a drag was started, so a press on a header outside any
            // window still reaches other handlers.
            window.DragMove();
            e.Handled = true;
        }

        private static void OnControlMouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            // Only a left-button double-click toggles the state. It goes through the maximize
            // handler, so it does nothing while ShowWindowControlButtons is false.
            if (e.ChangedButton == MouseButton.Left)
            {
                OnButtonMaximizeClick(sender, e);
            }
        }

        private static void OnButtonClick(object sender, RoutedEventArgs e)
        {
            // Buttons are told apart by the Name of the element that raised Click. Template
            // buttons must keep exactly these names for minimize, maximize, close and home to
            // work.
            var frameworkElement = e.OriginalSource as FrameworkElement;
            if (frameworkElement == null)
            {
                return;
            }

            switch (frameworkElement.Name)
            {
                case "MinimizeButton":
                    OnButtonMinimizeClick(sender, e);
                    return;

                case "MaximizeButton":
                    OnButtonMaximizeClick(sender, e);
                    return;

                case "CloseButton":
                    OnButtonCloseClick(sender, e);
                    return;
                case "PART_HomeButton":
                    OnButtonHomeClick(sender, e);
                    return;
            }

            // A button with an unknown or empty name is only traced, and its Click stays
            // unhandled.
            System.Diagnostics.Trace.TraceWarning("UX Library WindowHeader: button with name: " + frameworkElement.Name + " is unknown.");
        }

        private static void OnButtonCloseClick(object sender, RoutedEventArgs e)
        {
            var dependencyObject = sender as DependencyObject;
            if (dependencyObject == null)
                return;

            var window = Window.GetWindow(dependencyObject);
            if (window == null)
                return;

            // Handled is set only when a window was found and closed.
            window.Close();
            e.Handled = true;
        }

        private static void OnButtonMinimizeClick(object sender, RoutedEventArgs e)
        {
            var dependencyObject = sender as DependencyObject;
            if (dependencyObject == null)
                return;

            var window = Window.GetWindow(dependencyObject);
            if (window == null)
            {
                return;
            }

            window.WindowState = WindowState.Minimized;
            e.Handled = true;
        }

        private static void OnButtonMaximizeClick(object sender, RoutedEventArgs e)
        {
            var header = sender as WindowHeader;
            if (header == null)
                return;

            // Hidden control buttons also switch off maximize toggling, including toggling by
            // double-click.
            if (!header.ShowWindowControlButtons)
                return;

            var window = Window.GetWindow(header);
            if (window == null)
                return;

            // Normal becomes Maximized. Maximized and Minimized both return to Normal.
            if (window.WindowState == WindowState.Normal)
            {
                window.WindowState = WindowState.Maximized;
            }
            else
            {
                window.WindowState = WindowState.Normal;
            }

            e.Handled = true;
        }


        private static void OnButtonHomeClick(object sender, RoutedEventArgs e)
        {
            var header = sender as WindowHeader;
            if (header == null)
                return;

            // HomeButtonClick starts with an empty handler, so this call never fails for lack of
            // subscribers. The event is not marked handled, and the button runs its own Command
            // separately from this event.
            header.HomeButtonClick(sender, e);
        }

        #endregion Private Methods
    }
}
