/*
 * Builds a pack URI to the disc's large icon, taking the icon name base from its logical format
 * and current media type and appending "_large.png".
 */
using Ellemex.Framework.Burn.ViewModel;

namespace Ellemex.Framework.Burn.UI
{
	internal class DiscIconConverter : OpticalMediaConverter
	{
		protected override string ConvertInternal(OpticalMedia disc)
		{
			string ret = "pack://application:,,,/Burn.UI;Component/LayoutInfoIcons/";
			ret += FormatHelper.DiscTypeToIconNameBase(disc.LogicalFormatType, disc.CurrentMediaType) + "_large.png";
			
			return ret;
		}
	}
}
