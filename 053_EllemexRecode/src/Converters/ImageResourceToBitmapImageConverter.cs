/*
 * Turns a pack resource URI into a WPF image. The URI comes from the bound value, or from a
 * "pack:" token in the ConverterParameter, which can also carry a "WxH" size token separated by
 * '|'. .ico resources are read at that size through System.Drawing.Icon, other formats as a
 * Bitmap, and both go through BitmapUtils.BitmapToBitmapImage. Any failure returns null.
 */
using System;
using System.Windows.Data;
using System.Drawing;
using System.Windows;
using System.Windows.Resources;
using System.IO;
using System.Text.RegularExpressions;
using Ellemex.Recode.Utilities;

namespace Ellemex.Recode.Converters
{
    class ImageResourceToBitmapImageConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            try
            {
                // The default 24x24 size only matters for .ico resources; other bitmaps load at
                // their own size.
                System.Drawing.Size size = new System.Drawing.Size(24, 24);
                string path = null;

                if(parameter is string)
                {
                    ParseParameter((string)parameter, ref path, ref size);
                }

                // A path from the parameter takes precedence over the bound value.
                path = path ?? value as string;

                // A null or malformed path makes the Uri constructor throw, which ends in the
                // catch and a null result.
                StreamResourceInfo resource = Application.GetResourceStream(new Uri(path));
                if (resource != null)
                { 
                    if(string.Equals(".ico", Path.GetExtension(path), StringComparison.InvariantCultureIgnoreCase))
                    {
                        return BitmapUtils.BitmapToBitmapImage(new Icon(resource.Stream, size).ToBitmap());
                    }
                    else
                    {
                        return BitmapUtils.BitmapToBitmapImage(new Bitmap(resource.Stream));
                    }
                }
            }
            catch(Exception)
            {
            }
            return null;
        }

        /// <summary>
        /// Converts a value back
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, 
                                  System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }

        private void ParseParameter(string parameter, ref string path, ref System.Drawing.Size size)
        {
            foreach(string p in parameter.Split('|'))
            {
                if(p.StartsWith("pack:"))
                {
                    path = p;
                }
                else
                {
                    MatchCollection results = Regex.Matches(p, "^([0-9]+)x([0-9]+)$");
                    
                    if(results.Count == 1 && results[0].Groups.Count == 3)
                    {
                        // Digit strings too long for an int make ToInt32 throw, which Convert
                        // turns into a null result.
                        size = new System.Drawing.Size(System.Convert.ToInt32(results[0].Groups[1].Value), System.Convert.ToInt32(results[0].Groups[2].Value));
                    }
                }
            }
        }
    }
}
