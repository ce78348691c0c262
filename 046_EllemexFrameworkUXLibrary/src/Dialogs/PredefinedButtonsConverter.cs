using System;
using System.ComponentModel;
using System.Globalization;
using System.Linq;

namespace Ellemex.Framework.UXLibrary.Dialogs
    {
    /// <summary>
    /// Lets XAML write PredefinedButtons as a list of ids, e.g. PredefinedButtons="Ok, Cancel"
    /// (comma or space separated, case-insensitive); an unknown name throws.
    /// </summary>
    public class PredefinedButtonsConverter : TypeConverter
        {
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
            {
            return sourceType == typeof(string) || base.CanConvertFrom(context, sourceType);
            }

        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
            {
            var text = value as string;
            if (text == null)
                return base.ConvertFrom(context, culture, value);

            return text.Split(new[] { ',', ' ' }, StringSplitOptions.RemoveEmptyEntries)
                .Select(name => (PredefinedButtonId)Enum.Parse(typeof(PredefinedButtonId), name.Trim(), true))
                .ToArray();
            }
        }
    }
