/*
 * Builds a pack URI to the disc's small icon, taking the icon name base from its logical format
 * and current media type and appending "_small.png".
 */
using Ellemex.Framework.Burn.ViewModel;

namespace Ellemex.Framework.Burn.UI
{
	internal class DiscSmallIconConverter : OpticalMediaConverter
	{
		protected override string ConvertInternal(OpticalMedia disc)
		{
			string ret = "pack://application:,,,/Burn.UI;Component/LayoutInfoIcons/";
			ret += FormatHelper.DiscTypeToIconNameBase(disc.LogicalFormatType, disc.CurrentMediaType) + "_small.png";
			
			return ret;
		}
	}
}
