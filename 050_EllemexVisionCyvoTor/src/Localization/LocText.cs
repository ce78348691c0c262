using System;

namespace Ellemex.Vision.CyvoTor.Localization
{
    /// <summary>
    /// Extends the <see cref="LocalizeExtension"/> to return a string.
    /// </summary>
    [System.Windows.Markup.MarkupExtensionReturnType(typeof(string))]
    public class LocText : LocalizeExtension
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="LocText"/> class.
        /// </summary>
        public LocText()
            : base()
        {
            // ResType is set after the base constructor has parsed the key. It is read only later,
            // in ProvideValue and on culture changes.
            this.ResType = ResType.Text;
        }
        /// <summary>
        /// Initializes a new instance of the <see cref="LocText"/> class.
        /// </summary>
        /// <param name="key">The key.</param>
        public LocText(string key)
            : base(key)
        {
            this.ResType = ResType.Text;
        }

        /// <summary>
        /// Returns the string to the XAML compiler.
        /// </summary>
        /// <returns></returns>
        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            // The base result is either null, this extension (when evaluation is deferred) or the
            // looked-up resource.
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

            // StringFormat is string, and works well
            // within Bindings
            if (locizedObject.GetType().Equals(typeof(string)))
            {
                return locizedObject;
            }

            // some other type has been defined in a resource file for 
            // this key.
            throw new NotSupportedException(string.Format("ResourceKey '{0}' returns '{1}' which is not type of System.String", Key, locizedObject.GetType().FullName));
        }

        /// <summary>
        /// Is call the culture is changed.
        /// </summary>
        protected override void LocDictionary_OnCultureChanged()
        {
            object newValue = LocalizeDictionary.GetLocizedObject<object>(this.ResType, this.Key, this.GetForcedCultureOrDefault());
            // Throws InvalidCastException if the resource for the new culture is not a string. A
            // null resource passes through as null.
            var newValueString = (string)newValue;
            base.SetNewValue(newValueString);
        }
    }
}
