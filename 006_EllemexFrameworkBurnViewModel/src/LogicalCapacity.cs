/*
 * Holds two used-capacity readings, one summed and one from the OS.
 */
namespace Ellemex.Framework.Burn.ViewModel
{
	public struct LogicalCapacity
	{
		public PositionOnDisc usedCapacityAsSum;
		public PositionOnDisc usedCapacityFromOS;
	}
}
