/*
 * Serves as the base for bindings on a session. Convert hands any AbstractSession to the
 * subclass's ConvertInternal and returns null for anything else, including null. ConvertBack
 * throws.
 */
using System;
using System.Windows.Data;

using Ellemex.Framework.Burn.ViewModel;

namespace Ellemex.Framework.Burn.UI
{
	internal abstract class SessionConverter : IValueConverter
	{
		protected abstract string ConvertInternal(AbstractSession session);
		
		public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			AbstractSession session = value as AbstractSession;
			if (session == null)
				return null;
			
			return ConvertInternal(session);
		}

		public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			throw new NotImplementedException();
		}
	}
}
