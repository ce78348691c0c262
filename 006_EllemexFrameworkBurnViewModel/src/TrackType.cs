/*
 * Kind of a track, as returned through ICompilation.GetTrackLayout.
 */
namespace Ellemex.Framework.Burn.ViewModel
{
	public enum TrackType
	{
		DataMode1,
		DataMode2,
		AudioMode,
		TrackLayoutNotAvailable,
		Lead_Out
	}
}
