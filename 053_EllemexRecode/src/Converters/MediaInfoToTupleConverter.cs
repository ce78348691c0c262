using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Data;
using Ellemex.Recode.Helper.Metadata;

namespace Ellemex.Recode.Converters
{
    /// <summary>
    /// Converts a MediaMetadata object to a list of Tuple&lt;Property, string&gt;, where :
    /// Property is a member of the Property enum and string is the corresponding text.
    /// 
    /// This converter accepts an (optional) parameter to choose the type of properties extracted :
    ///  * parameter is 'audio' =>   extract only Helper.AudioProperties
    ///  * parameter is 'video' =>   extract only Helper.VideoProperties
    ///  * any other parameter  =>   extract only Helper.GeneralProperties
    ///  * parameter is null    =>   extract all properties
    /// </summary>
    public class MediaInfoToTupleConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            IMetadata metadata = value as IMetadata;
            if(metadata != null)
            {
                IEnumerable<Property> properties = metadata.Properties;
                if(parameter != null)
                {
                    switch((string)parameter)
                    {
                        case "audio" :
                            properties = properties.Intersect(Helper.Metadata.Helper.AudioProperties);
                            break;
                        case "video" :
                            properties = properties.Intersect(Helper.Metadata.Helper.VideoProperties);
                            break;
                        default:
                            properties = properties.Intersect(Helper.Metadata.Helper.GeneralProperties);
                            break;
                    }
                }

                string v = string.Empty;
                // v is shared by the Where and Select lambdas, so each tuple takes the value last
                // read in Where; this holds only because the query is run item by item by ToList.
                // Empty values and "0" are left out.
                return properties.Where(p => !string.IsNullOrEmpty(v = metadata.GetProperty(p)) && v != "0").Select(p => Tuple.Create(p, v)).ToList();
            }
            // Any value that is not IMetadata gives null.
            return null;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
