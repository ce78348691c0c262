/*
 * Builds a resource key from the disc's logical format type name. Only formatted and unformatted
 * discs also get the unlocalized media type appended.
 */
using System.Windows;

using Ellemex.Framework.Burn.ViewModel;

namespace Ellemex.Framework.Burn.UI
{
	internal class DiscTypeToResKeyConverter : OpticalMediaConverter
	{
		protected override string ConvertInternal(OpticalMedia disc)
		{
			string ret = "Ellemex.Framework.Burn.UI.DISC_" + disc.LogicalFormatType.ToString();
			if (disc.LogicalFormatType == LogicalFormatType.Formatted || disc.LogicalFormatType == LogicalFormatType.UnFormatted)
				ret += FormatHelper.MediaTypeToUnlocalizedString(disc.CurrentMediaType);
			
			return ret;
		}
	}
}
