/*
 * Maps the disc's media type to a resource key by prefixing its enum name, and returns null while
 * the type is unknown.
 */
using System.Windows;

using Ellemex.Framework.Burn.ViewModel;

namespace Ellemex.Framework.Burn.UI
{
	internal class MediumTypeToResKeyConverter : OpticalMediaConverter
	{
		protected override string ConvertInternal(OpticalMedia disc)
		{
			if (disc.CurrentMediaType == MediaType.MT_UNKNOWN)
				return null;
			
			return "Ellemex.Framework.Burn.UI." + disc.CurrentMediaType.ToString();
		}
	}
}
