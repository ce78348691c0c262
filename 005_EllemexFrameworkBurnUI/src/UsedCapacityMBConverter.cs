/*
 * Shows used capacity in whole megabytes. Rewritable CDs take the OS-reported size, BD1024 gives
 * null, and every other type uses the summed used capacity.
 */
using Ellemex.Framework.Burn.ViewModel;

namespace Ellemex.Framework.Burn.UI
{
	internal class UsedCapacityMBConverter : OpticalMediaMultiConverter
	{
		protected override string ConvertInternal(OpticalMedia disc, DiscType discType)
		{
			switch (discType)
			{
					case DiscType.CD_Rewritable:
					{
						long usedSizeMB = ArithmeticsHelper.GetAsMegabytes(disc.LogicalCapacity.usedCapacityFromOS.Bytes);
						return usedSizeMB.ToString("N0");
					}
					case DiscType.BD1024:
						return null;
			}

			return ArithmeticsHelper.GetAsMegabytes(disc.LogicalCapacity.usedCapacityAsSum.Bytes).ToString("N0");
		}
	}
}
