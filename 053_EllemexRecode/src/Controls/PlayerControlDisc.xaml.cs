namespace Ellemex.Recode.Controls
{
	using System.Windows.Controls;

	using Ellemex.Recode.Helper;
	using Ellemex.Recode.ViewModels;

	/// <summary>
	/// This PlayerControl drives the disc playback view model taken from the shared Locator
	/// instance.
	/// </summary>
	public class PlayerControlDisc : PlayerControl
	{
		protected override MasterPlaybackVM PlaybackModel
		{
			get { return Locator.Instance.DiscPlaybackVM; }
		}
	}
}
