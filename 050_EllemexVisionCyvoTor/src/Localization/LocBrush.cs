using System;
using System.Windows.Media;

namespace Ellemex.Vision.CyvoTor.Localization
{
    /// <summary>
    /// Extends the <see cref="LocalizeExtension"/> to return a brush.
    /// </summary>
	[System.Windows.Markup.MarkupExtensionReturnType(typeof(Brush))]
    public class LocBrush : LocalizeExtension
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="LocBrush"/> class.
        /// </summary>
        public LocBrush()
            : base()
        {
            this.ResType = ResType.Brush;
        }
        /// <summary>
        /// Initializes a new instance of the <see cref="LocBrush"/> class.
        /// </summary>
        /// <param name="key">The key.</param>
        public LocBrush(string key)
            : base(key)
        {
            this.ResType = ResType.Brush;
        }

        /// <summary>
        /// Returns the brush to the XAML compiler.
        /// </summary>
        /// <returns></returns>
        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            // Any culture or design-mode errors from the lookup surface here before conversion.
            object locizedObject = base.ProvideValue(serviceProvider);

            if (locizedObject == null)
            {
                return null;
            }

            // if return value is not a string, than inline or binding 
            // markupextension has been used, give it back directly, 
            // so we can use e.g.: Text={LocText {StaticResource ContentStringFormat}}
            if (locizedObject is LocalizeExtension)
            {
                return locizedObject;
            }

            // a string is converted into a brush
            if (locizedObject.GetType().Equals(typeof(string)))
            {
                // The resource string is any form BrushConverter understands, such as "Red" or
                // "#FF0000". An unknown form throws.
                return new BrushConverter().ConvertFromString((string)locizedObject);
            }

            // some other type has been defined in a resource file for 
            // this key.
            throw new NotSupportedException(string.Format("ResourceKey '{0}' returns '{1}' which is not type of System.Drawing.Bitmap", Key, locizedObject.GetType().FullName));
        }

        /// <summary>
        /// Is call the culture is changed.
        /// </summary>
        protected override void LocDictionary_OnCultureChanged()
        {
            object newValue = LocalizeDictionary.GetLocizedObject<object>(this.ResType, Key, GetForcedCultureOrDefault());
			// On culture change the resource must be a string, otherwise the cast throws. A new
			// brush is created for every change.
			string brushString = (string)newValue;
			base.SetNewValue(new BrushConverter().ConvertFromString(brushString));
        }
    }
}
