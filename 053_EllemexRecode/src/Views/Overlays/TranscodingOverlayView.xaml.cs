using System.Windows;
using Ellemex.Recode.Helper;
using Ellemex.Recode.ViewModels;
using System.Diagnostics.CodeAnalysis;
using Ellemex.Recode.Controls;

namespace Ellemex.Recode.Views.Overlays
{
	[SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling")]
	public partial class TranscodingOverlayView : OverlayViewBase
	{
		/// <summary>
		/// Initializes a new instance of the TranscodingOverlayView class.
		/// </summary>
		static TranscodingOverlayView()
		{
            DesignerSupport.Initialize();
		}

		/// <summary>
		/// Initializes a new instance of the TranscodingOverlayView class.
		/// </summary>
		public TranscodingOverlayView()
		{
			InitializeComponent();
		}

		/// <summary>
		/// See <see cref="OverlayViewBase.PlaybackVM"/>.
		/// </summary>
		protected override MasterPlaybackVM PlaybackVM
		{
			// File conversion uses the video playback model rather than the disc one.
			get { return Locator.Instance.VideoPlaybackVM; }
		}

		/// <summary>
		/// Deliberately empty: the XAML handler must exist, and this overlay has no enabled state
		/// to refresh.
		/// </summary>
		private void OnStreamSelectionChanged(object sender, RoutedEventArgs e)
		{
		}

		private void OverlayViewBase_Loaded(object sender, RoutedEventArgs e)
		{
			var jobVM = this.DataContext as TranscodeFileJobListVM;
			if (jobVM != null && jobVM.JobViewModel != null)
			{
				// Selecting the first child before starting playback makes the preview and stream
				// list begin on the same item; MediaSource must not be null here.
				jobVM.JobViewModel.SelectedItem = jobVM.JobViewModel.MediaSource.FirstChild;
				// Loaded can fire more than once, which restarts playback each time.
				PlaybackVM.StartPlayback(jobVM.JobViewModel.MediaSource, true);
			}
		}
	}
}
