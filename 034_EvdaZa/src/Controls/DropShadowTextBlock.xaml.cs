/*
 * A user control that registers text, shadow offset and shadow brush as dependency properties and
 * wraps them in CLR properties for its markup to bind to; the code-behind draws nothing itself.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Diagnostics.CodeAnalysis;

namespace EvdaZa.Controls {
	/// <summary>
	/// Interaktionslogik für DropShadowTextBlock.xaml
	/// </summary>
	public partial class DropShadowTextBlock : UserControl
    {

        #region Dependency Properties
        
        /// <summary>
        /// Defaults to an empty string, so a new control shows no text instead of null.
        /// </summary>
        public static readonly DependencyProperty TextProperty = DependencyProperty.Register("Text", typeof(string), typeof(DropShadowTextBlock), new UIPropertyMetadata(string.Empty));

        public static readonly DependencyProperty ShadowOffsetProperty = DependencyProperty.Register("ShadowOffset", typeof(double), typeof(DropShadowTextBlock), new UIPropertyMetadata(1d));

        /// <summary>
        /// The default brush is one instance stored in the metadata, so it is shared by every
        /// control that sets no brush of its own.
        /// </summary>
        public static readonly DependencyProperty ShadowBrushProperty = DependencyProperty.Register("ShadowBrush", typeof(Brush), typeof(DropShadowTextBlock), new UIPropertyMetadata(new SolidColorBrush(Colors.Violet)));


        #endregion


        #region Constructors
            


        public DropShadowTextBlock()
        {
            // Loads the partial class's markup; the elements declared there exist only after this
            // call.
            this.InitializeComponent();
        }
        

        #endregion

        
        #region Public Properties



        public string Text
        {
            get { return (string)GetValue(TextProperty); }
            set { SetValue(TextProperty, value); }
        }


        public double ShadowOffset
        {
            get { return (double)GetValue(ShadowOffsetProperty); }
            set { SetValue(ShadowOffsetProperty, value); }
        }


        public Brush ShadowBrush
        {
            get { return (Brush)GetValue(ShadowBrushProperty); }
            set { SetValue(ShadowBrushProperty, value); }
        }

        #endregion
    }
}
