/*
 * XAML markup extension that turns a resource key written in markup into its text through
 * StringLoader.
 */
using System;
using System.Windows.Markup;

namespace UpgradeInfo.Resources
{
    public class StringExtension : MarkupExtension
    {
        [ConstructorArgument("resourceKey")]
        private object ResourceKey
        {
            set;
            get;
        }

        public StringExtension(object resourceKey)
        {
            ResourceKey = resourceKey;
        }

        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            // Keys that are not strings yield an empty string instead of being passed to the
            // loader.
            var key = ResourceKey as string;
            if (key != null)
            {
                return StringLoader.LoadString(key);
            }
            
            return string.Empty;
        }
    }
}
