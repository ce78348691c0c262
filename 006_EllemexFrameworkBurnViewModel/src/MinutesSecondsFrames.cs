/*
 * A plain time position in minutes, seconds and frames, with no range checks.
 */
namespace Ellemex.Framework.Burn.ViewModel
{
	public struct MinutesSecondsFrames
	{
		public int minutes;
		public int seconds;
		public int frames;
	}
}
