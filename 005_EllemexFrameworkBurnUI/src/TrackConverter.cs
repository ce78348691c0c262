/*
 * Serves as the base for bindings on a track. Convert hands any Track to the subclass's
 * ConvertInternal and returns null for any other value, including null. ConvertBack throws.
 */
using System;
using System.Windows.Data;

using Ellemex.Framework.Burn.ViewModel;

namespace Ellemex.Framework.Burn.UI
{
	internal abstract class TrackConverter : IValueConverter
	{
		protected abstract string ConvertInternal(Track track);
		
		public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			Track track = value as Track;
			if (track == null)
				return null;
			
			return ConvertInternal(track);
		}

		public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			throw new NotImplementedException();
		}
	}
}
