/*
 * Declares a user control whose title text, title image URI and four integer layout values (left
 * and top offsets, image width and height) are dependency properties, so they can be set from
 * XAML, styled or bound. The class adds no behaviour beyond loading its component.
 */
namespace Elnolin.Plugins.Sync.Controls
{
    using System;
    using System.Windows;
    using System.Windows.Controls;

    public partial class BackupRestoreContent : UserControl
    {
        /// <summary>
        /// Defaults to an empty string rather than null, so a title read before any assignment is
        /// never null.
        /// </summary>
        public static readonly DependencyProperty ContentTitleProperty = DependencyProperty.Register(
            "ContentTitle",
            typeof(string),
            typeof(BackupRestoreContent),
            new UIPropertyMetadata(string.Empty));

        /// <summary>
        /// There is no default image: TitleImage stays null until a URI is assigned.
        /// </summary>
        public static readonly DependencyProperty TitleImageProperty = DependencyProperty.Register(
            "TitleImage",
            typeof(Uri),
            typeof(BackupRestoreContent),
            new UIPropertyMetadata(null));

        /// <summary>
        /// Registered as int, not double. All four layout properties default to 0, so an unset
        /// offset or size reads as 0.
        /// </summary>
        public static readonly DependencyProperty CanvasLeftProperty = DependencyProperty.Register(
            "CanvasLeft",
            typeof(int),
            typeof(BackupRestoreContent),
            new UIPropertyMetadata(0));

        public static readonly DependencyProperty CanvasTopProperty = DependencyProperty.Register(
           "CanvasTop",
           typeof(int),
           typeof(BackupRestoreContent),
           new UIPropertyMetadata(0));

        public static readonly DependencyProperty ImageWidthProperty = DependencyProperty.Register(
            "ImageWidth",
            typeof(int),
            typeof(BackupRestoreContent),
            new UIPropertyMetadata(0));

        public static readonly DependencyProperty ImageHeightProperty = DependencyProperty.Register(
            "ImageHeight",
            typeof(int),
            typeof(BackupRestoreContent),
            new UIPropertyMetadata(0));

        public BackupRestoreContent()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// Each CLR wrapper only forwards to GetValue/SetValue. Bindings, styles and animations set
        /// the dependency property directly without calling these setters, so any logic added to a
        /// setter would be skipped for them.
        /// </summary>
        public string ContentTitle
        {
            get
            { return (string)this.GetValue(ContentTitleProperty); }

            set 
            { 
                this.SetValue(ContentTitleProperty, value); 
            }
        }

        public Uri TitleImage
        {
            get
            { return (Uri)this.GetValue(TitleImageProperty); }

            set 
            { 
                this.SetValue(TitleImageProperty, value); 
            }
        }

        public int CanvasLeft
        {
            get
            { return (int)this.GetValue(CanvasLeftProperty); }

            set 
            { 
                this.SetValue(CanvasLeftProperty, value); 
            }
        }

        public int CanvasTop
        {
            get
            { return (int)this.GetValue(CanvasTopProperty); }

            set 
            { 
                this.SetValue(CanvasTopProperty, value); 
            }
        }

        public int ImageWidth
        {
            get
            { return (int)this.GetValue(ImageWidthProperty); }

            set 
            { 
                this.SetValue(ImageWidthProperty, value); 
            }
        }

        public int ImageHeight
        {
            get
            { return (int)this.GetValue(ImageHeightProperty); }

            set 
            { 
                this.SetValue(ImageHeightProperty, value); 
            }
        }
    }
}
