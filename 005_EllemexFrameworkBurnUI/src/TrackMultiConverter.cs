/*
 * Serves as the base for multi-bindings of a track and a format string. Convert reads values[0] as
 * a Track and values[1] as a string and returns null if either is null or of another type.
 * Otherwise it calls the subclass's ConvertInternal. ConvertBack throws.
 */
using System;

using System.Windows.Data;
using Ellemex.Framework.Burn.ViewModel;

namespace Ellemex.Framework.Burn.UI
{
	internal abstract class TrackMultiConverter : IMultiValueConverter
	{
		protected abstract string ConvertInternal(Track track, string format);

		public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			Track track = values[0] as Track;
			string format = values[1] as string;
			
			if (track == null || format == null)
				return null;
			
			return ConvertInternal(track, format);
		}

		public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
		{
			throw new NotImplementedException();
		}
	}
}
