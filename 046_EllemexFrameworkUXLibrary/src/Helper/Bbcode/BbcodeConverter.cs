/*
 * One-way binding converter that turns a BBCode string into a new wrapping TextBlock. Null or
 * non-string input gives null, and ConvertBack throws NotSupportedException.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using Ellemex.Framework.Toolkit;

namespace Ellemex.Framework.UXLibrary.Helper.Bbcode
{
	public class BbcodeConverter : IValueConverter
	{
		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			string bbcodeString = value as string;
			if (bbcodeString == null)
			{
				return null;
			}

			TextBlock txb = new TextBlock();
			txb.TextWrapping = TextWrapping.Wrap;
			try
			{
				txb.Inlines.AddRange(BbcodeParser.Parse(bbcodeString));
			}
			catch (BbcodeException ex)
			{
				Logger.Error("Cannot parse bbcode string", ex);
				// Clearing after a parse failure makes the converter return an empty TextBlock
				// rather than a partly filled one.
				txb.Inlines.Clear();
			}

			return txb;
		}

		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			throw new NotSupportedException();
		}
	}
}
