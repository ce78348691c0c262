/*
 * Holds one image value, FrameSource, as a dependency property so markup bindings can set it and
 * be notified of changes; the constructor only loads the control's XAML.
 */
namespace Ellemex.Recode.Controls
{
  using System.Windows;
  using System.Windows.Media;

  /// <summary>
  /// Interaction logic for FilmstripPreviewControl.xaml
  /// </summary>
  public partial class FilmstripPreviewControl
  {
    /// <summary>
    /// Registered with no metadata, so the value is null until a caller or binding sets it.
    /// </summary>
    public static readonly DependencyProperty FrameSourceProperty =
      DependencyProperty.Register("FrameSource", typeof(ImageSource), typeof(FilmstripPreviewControl));

    #region Construction
    public FilmstripPreviewControl()
    {
      this.InitializeComponent();
    }
    #endregion

    public ImageSource FrameSource
    {
      get { return (ImageSource)this.GetValue(FrameSourceProperty); }
      set { this.SetValue(FrameSourceProperty, value); }
    }
  }
}
