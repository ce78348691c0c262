/*
 * Maps StringId enum members to localized text in three ways: a description attribute that looks
 * up its text each time it is read, an enum extension that formats an attributed member's text
 * with arguments, and a XAML markup extension that checks a key against StringId before using it
 * as a dynamic resource key. Each of the three uses the enum member's name as the key.
 */
namespace MITETOR.StringResources
{
    using System;
    using System.ComponentModel;
    using System.Linq;
    using System.Reflection;
    using System.Windows.Markup;

    [global::System.AttributeUsage(AttributeTargets.All, Inherited = false, AllowMultiple = false)]
    public sealed class LocalizableDescriptionAttribute : DescriptionAttribute
    {
        readonly StringId id;
        /// <summary>
        /// The base class gets the member name, but the Description override below replaces it with
        /// the localized text.
        /// </summary>
        public LocalizableDescriptionAttribute(StringId id)
            : base(id.ToString())
        {
            this.id = id;
        }

        public override string Description
        {
            get
            {
                // Reads through Strings.LoadString on every access, so a missing entry gives an
                // empty string rather than the member name.
                return Strings.LoadString(id);
            }
        }
    }

    public static class LocalizableEnumExtension
    {
        public static string GetLocalizableDescription(this Enum theEnum, params object[] args)
        {
            FieldInfo fi = theEnum.GetType().GetField(theEnum.ToString());
            LocalizableDescriptionAttribute[] attributes = (LocalizableDescriptionAttribute[])fi.GetCustomAttributes(typeof(LocalizableDescriptionAttribute), false);
            if (attributes.Length > 0)
            {
                // The looked-up text is a format string, so args fill its placeholders; with no
                // args, the text must still be a valid format string.
                return String.Format(attributes[0].Description, args);
            }
            else
            {
                // Members without the attribute fall back to their plain enum name.
                return theEnum.ToString();
            }
        }
    }

    public class StringExtension : System.Windows.DynamicResourceExtension
    {
        public StringExtension() : base() { }
        public StringExtension(object resourceKey) : base(ConvertToString(resourceKey)) { }

        /// <summary>
        /// Hides the base property so keys set through XAML pass the same StringId check as the
        /// constructor argument.
        /// </summary>
        [ConstructorArgument("resourceKey")]
        public new object ResourceKey
        {
            get
            {
                return base.ResourceKey;
            }
            set
            {
                base.ResourceKey = ConvertToString(value);
            }
        }

        private static string ConvertToString(object value)
        {
            // Rejects keys that do not name a StringId member, so a wrong key fails while the XAML
            // loads instead of silently showing no text.
            if (!Enum.IsDefined(typeof(StringId), value))
            {
                throw new System.Collections.Generic.KeyNotFoundException("Undefined string resource: " + value.ToString());
            }

            return value.ToString();
        }
    }
}
