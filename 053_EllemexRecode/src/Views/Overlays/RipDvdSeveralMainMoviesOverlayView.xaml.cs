using System.Windows;
using Ellemex.Recode.Helper;
using Ellemex.Recode.MediaInfo;
using Ellemex.Recode.ViewModels;
using System.Diagnostics.CodeAnalysis;
using Ellemex.Recode.Controls;

namespace Ellemex.Recode.Views.Overlays
{
	[SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling")]
	public partial class RipDvdSeveralMainMoviesOverlayView : OverlayViewBase
	{
		/// <summary>
		/// Initializes a new instance of the RipDvdSeveralMainMoviesOverlayView class.
		/// </summary>
		static RipDvdSeveralMainMoviesOverlayView()
		{
            // Runs once per type before the first instance is built.
            DesignerSupport.Initialize();
		}

		/// <summary>
		/// Initializes a new instance of the RipDvdSeveralMainMoviesOverlayView class.
		/// </summary>
		public RipDvdSeveralMainMoviesOverlayView()
		{
			InitializeComponent();
		}

		/// <summary>
		/// See <see cref="OverlayViewBase.PlaybackVM"/>.
		/// </summary>
		protected override MasterPlaybackVM PlaybackVM
		{
			// Several-movie disc copying plays back through the same disc playback model as the
			// other DVD overlays.
			get { return Locator.Instance.DiscPlaybackVM; }
		}

		/// <summary>
		/// Refreshes enabled state in the tree after the stream selection changes.
		/// </summary>
		private void OnStreamSelectionChanged(object sender, RoutedEventArgs e)
		{
			treeListControl.NotifyEnabledStateChanged();
		}
	}
}
