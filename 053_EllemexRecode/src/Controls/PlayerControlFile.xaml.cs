namespace Ellemex.Recode.Controls
{
	using System.Windows.Controls;
	
	using Ellemex.Recode.Helper;
	using Ellemex.Recode.ViewModels;
	
	/// <summary>
	/// This PlayerControl drives the video file playback view model taken from the shared Locator
	/// instance.
	/// </summary>
	public class PlayerControlFile : PlayerControl
	{
		protected override MasterPlaybackVM PlaybackModel
		{
			get { return Locator.Instance.VideoPlaybackVM; }
		}
	}
}
