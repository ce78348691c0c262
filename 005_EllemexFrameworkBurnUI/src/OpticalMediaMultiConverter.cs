/*
 * Serves as the base for multi-bindings of a disc and a disc type. Convert requires values[0] to
 * be an OpticalMedia and values[1] a DiscType and returns null otherwise. If both match, it passes
 * them to the subclass's ConvertInternal, so the disc type can differ from the disc's own.
 */
using System;
using System.Windows.Data ;

using Ellemex.Framework.Burn.ViewModel;

namespace Ellemex.Framework.Burn.UI
{
	internal abstract class OpticalMediaMultiConverter : IMultiValueConverter
	{
		protected abstract string ConvertInternal(OpticalMedia disc, DiscType discType);
		
		public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			if (!(values[0] is OpticalMedia) || !(values[1] is DiscType))
				return null;
			
			OpticalMedia disc = (OpticalMedia)values[0];
			DiscType discType = (DiscType)values[1];

			return ConvertInternal(disc, discType);
		}
		
		/// <summary>
		/// Conversion is one-way, and ConvertBack throws.
		/// </summary>
		public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
		{
			throw new NotImplementedException();
		}
	}
}
