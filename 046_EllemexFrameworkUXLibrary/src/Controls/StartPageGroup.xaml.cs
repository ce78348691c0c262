namespace Ellemex.Framework.UXLibrary.Controls
{
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Markup;
    using System.Windows.Media;

    /// <summary>
    /// Interaction logic for StartPageGroup.xaml.
    /// </summary>
    [ContentProperty("Content")]
    public class StartPageGroup : Control
    {
        #region Public Fields

        /// <summary>
        /// Represents the <see cref="Header"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty HeaderProperty =
            DependencyProperty.Register("Header", typeof(FrameworkElement), typeof(StartPageGroup));

        /// <summary>
        /// Represents the <see cref="Icon"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty IconProperty =
            DependencyProperty.Register("Icon", typeof(ImageSource), typeof(StartPageGroup));

        /// <summary>
        /// Represents the <see cref="Content"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty ContentProperty =
            DependencyProperty.Register("Content", typeof(FrameworkElement), typeof(StartPageGroup));

        #endregion Public Fields

        #region Private Fields

        /// <summary>
        /// Makes InitializeComponent load the XAML into this instance at most once, however often
        /// it is called.
        /// </summary>
        private bool _contentLoaded;

        #endregion Private Fields

        #region Public Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="StartPageGroup"/> class.
        /// </summary>
        public StartPageGroup()
        {
            // The markup is applied in the constructor, so it is already in place before a
            // caller's object initializer or XAML attributes set Header, Icon or Content.
            this.InitializeComponent();
        }

        #endregion Public Constructors

        #region Public Properties

        /// <summary>
        /// Gets or sets the displayed header object.
        /// </summary>
        public FrameworkElement Header
        {
            get
            {
                return (FrameworkElement)this.GetValue(HeaderProperty);
            }

            set
            {
                this.SetValue(HeaderProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets an icon/image that will be displayed on the side of the <see cref="P:StartPageGroup.Header"/>.
        /// </summary>
        public ImageSource Icon
        {
            get
            {
                return (ImageSource)this.GetValue(IconProperty);
            }

            set
            {
                this.SetValue(IconProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets the content inside of this group (underneath the header).
        /// </summary>
        public FrameworkElement Content
        {
            get
            {
                return (FrameworkElement)this.GetValue(ContentProperty);
            }

            set
            {
                this.SetValue(ContentProperty, value);
            }
        }

        #endregion Public Properties

        #region Public Methods

        /// <summary>
        /// Initializes the component.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode]
        public void InitializeComponent()
        {
            if (this._contentLoaded)
            {
                return;
            }
            this._contentLoaded = true;
            System.Uri resourceLocater = new System.Uri("/Nfx.UXLibrary;component/controls/startpagegroup.xaml", System.UriKind.Relative);

            System.Windows.Application.LoadComponent(this, resourceLocater);
        }

        #endregion Public Methods
    }
}
