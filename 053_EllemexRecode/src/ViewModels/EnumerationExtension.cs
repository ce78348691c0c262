/*
 * A XAML markup extension that turns an enum type, or a nullable enum type, into an array of
 * EnumerationMember items. Each item pairs an enum value with its localized description, so it can
 * serve as a list source. The constructor rejects null, and the private EnumType setter rejects
 * non-enum types, so ProvideValue always works with a valid enum.
 */
namespace Ellemex.Recode.ViewModels
{
    using System;
    using System.Linq;
    using System.Windows.Markup;
    using Ellemex.Recode.Helper;

    public class EnumerationExtension : MarkupExtension
    {
        private Type _enumType;

        public EnumerationExtension(Type enumType)
        {
            if (enumType == null)
            {
                throw new ArgumentNullException("enumType");
            }

            this.EnumType = enumType;
        }

        public Type EnumType
        {
            get
            {
                return this._enumType;
            }

            private set
            {
                // Assigning the type already stored returns early and skips the check.
                if (this._enumType == value)
                {
                    return;
                }

                // Nullable<T> is unwrapped only for the check. For example,
                // typeof(Nullable<AspectSelection>) passes because AspectSelection is an enum,
                // while the nullable type itself is what gets stored.
                var enumType = Nullable.GetUnderlyingType(value) ?? value;

                if (!enumType.IsEnum)
                {
                    throw new ArgumentException("Type must be an Enum.");
                }

                this._enumType = value;
            }
        }

        /// <summary>
        /// One list entry: Value holds the boxed enum value and Description holds its display text.
        /// </summary>
        public class EnumerationMember
        {
            /// <summary>
            /// Gets or sets the member description.
            /// </summary>
            /// <value>The description.</value>
            public string Description { get; set; }

            /// <summary>
            /// Gets or sets the enum value.
            /// </summary>
            /// <value>The value.</value>
            public Object Value { get; set; }
        }

        #region Overrides of MarkupExtension

        /// <summary>
        /// A nullable enum type lists the values of its underlying enum.
        /// </summary>
        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            // The stored type may still be nullable, so it is unwrapped again here; the resulting
            // array has no entry for null.
            var enumValues = Enum.GetValues(Nullable.GetUnderlyingType(EnumType) ?? EnumType);

            return (from object enumValue in enumValues
                    select
                        new EnumerationMember
                        {
                            // Description comes from the GetLocalizedDescription extension applied
                            // to each value.
                            Value = enumValue,
                            Description = (enumValue as Enum).GetLocalizedDescription()
                        }).ToArray();
        }

        #endregion
    }
}
