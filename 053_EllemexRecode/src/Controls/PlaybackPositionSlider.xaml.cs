/*
 * This code-behind only loads the XAML-defined component tree.
 */
namespace Ellemex.Recode.Controls
{
	using System.Windows.Controls;

	public partial class PlaybackPositionSlider : UserControl
	{
		public PlaybackPositionSlider()
		{
			this.InitializeComponent();
		}
	}
}
