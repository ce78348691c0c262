using System.Windows;
using Ellemex.Recode.Helper;
using Ellemex.Recode.MediaInfo;
using Ellemex.Recode.ViewModels;
using System.Diagnostics.CodeAnalysis;
using Ellemex.Recode.Controls;

namespace Ellemex.Recode.Views.Overlays
{
	[SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling")]
	public partial class RipDvdMainMovieOverlayView : OverlayViewBase
	{
		/// <summary>
		/// Initializes a new instance of the RipDvdMainMovieOverlayView class.
		/// </summary>
		static RipDvdMainMovieOverlayView()
		{
            // Runs once per type before any instance is created, including in the designer.
            DesignerSupport.Initialize();
		}

		/// <summary>
		/// Initializes a new instance of the RipDvdMainMovieOverlayView class.
		/// </summary>
		public RipDvdMainMovieOverlayView()
		{
			InitializeComponent();
		}

		/// <summary>
		/// See <see cref="OverlayViewBase.PlaybackVM"/>.
		/// </summary>
		protected override MasterPlaybackVM PlaybackVM
		{
			// Disc overlays share the disc playback model rather than the video one.
			get { return Locator.Instance.DiscPlaybackVM; }
		}

		/// <summary>
		/// Changing selected streams can alter which items in the tree may be enabled.
		/// </summary>
		private void OnStreamSelectionChanged(object sender, RoutedEventArgs e)
		{
			treeListControl.NotifyEnabledStateChanged();
		}
	}
}
