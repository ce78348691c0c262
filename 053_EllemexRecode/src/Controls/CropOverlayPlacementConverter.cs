/*
 * Computes margins that fit a box of a given width-to-height ratio centred inside a parent area.
 * The values are parent width, parent height and ratio, in that order. When the parent is
 * relatively narrower than the ratio, equal top and bottom margins are added; otherwise equal left
 * and right margins are added. A non-double or zero input, or any exception, returns a zero
 * Thickness. ConvertBack is not supported.
 */
namespace Ellemex.Recode.Controls
{
	using System;
	using System.Globalization;
	using System.Windows;
	using System.Windows.Data;

	/// <summary>
	/// Zum Ausrichten des Overlays nach ParentWith, ParentHeight und Seitenverhältnis des Grids
	/// </summary>
	public class CropOverlayPlacementConverter : IMultiValueConverter
	{
		#region [Methods]

		#region [IMultiValueConverter Members]

		public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
		{
			try
            {
                if (values[0] is Double && values[1] is Double && values[2] is Double)
                {
                    double parentWidth = (double)values[0];
                    double parentHeight = (double)values[1];
                    double ratio = (double)values[2];

                    if (parentHeight != 0.0d && parentWidth != 0.0d && ratio != 0.0d)
                    {

                        double constatnt = parentWidth / parentHeight;
                        double vertConstant = 0.0d;
                        double horConstant = 0.0d;

                        // Example with the parent narrower than the ratio: parent 800x600 (1.333)
                        // and ratio 16/9 (1.778) give (600 - 800/1.778)/2 = (600 - 450)/2 = 75
                        // above and below.
                        if (constatnt < ratio)
                        {
                            vertConstant = (parentHeight - parentWidth / ratio) / 2;
                        }
                        else
                        {
                            // Example with the parent wider than the ratio: parent 1000x400 (2.5)
                            // and ratio 1.778 give (1000 - 711.1)/2 ≈ 144.4 left and right.
                            horConstant = (parentWidth - parentHeight * ratio) / 2;
                        }

                        return new Thickness(horConstant, vertConstant, horConstant, vertConstant);
                    }
                }
            }
		    catch { }

            // This line is also reached when fewer than three values cause an index exception,
            // because the empty catch swallows it.
            return new Thickness(0.0d);
		}

		public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
		{
			throw new NotSupportedException();
		}


		#endregion

        #endregion
    }
}
