namespace MITETOR.WebCommunity.Core.Converter
{
  using System;
  using System.Globalization;
  using System.Windows.Data;
  using MITETOR.StringResources;

  /// <summary>
  /// Converts a rate in bytes per second to the unit named by the parameter (the label of a
  /// TransferRateTypes member); without a known label the rate stays in bytes per second.
  /// </summary>
  public class TransferRateConverter : IValueConverter
  {
    public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
      string[] labels = { Strings.IDS_TRANSFERRATETYPE_BPS, Strings.IDS_TRANSFERRATETYPE_KBPS, Strings.IDS_TRANSFERRATETYPE_MBPS, Strings.IDS_TRANSFERRATETYPE_GBPS };
      var rateType = (TransferRateTypes)Math.Max(0, Array.IndexOf(labels, parameter as string));
      double rate = System.Convert.ToDouble(value, CultureInfo.InvariantCulture) / Math.Pow(1024, (int)rateType);
      return rate.ToString("0.#", culture ?? CultureInfo.CurrentCulture);
    }

    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
    {
      throw new NotSupportedException();
    }
  }
}
