/*
 * Formats a disc's free capacity as whole megabytes with group separators. It returns null for
 * rewritable CDs and BD1024.
 */
using Ellemex.Framework.Burn.ViewModel;

namespace Ellemex.Framework.Burn.UI
{
	internal class AvailableCapacityMBConverter : OpticalMediaMultiConverter
	{
		protected override string ConvertInternal(OpticalMedia disc, DiscType discType)
		{
			switch (discType)
			{
					case DiscType.CD_Rewritable:
						return null;
					case DiscType.BD1024:
						return null;
			}

			return ArithmeticsHelper.GetAsMegabytes(disc.Capacity.freeCapacity.Bytes).ToString("N0");
		}
	}
}
