/*
 * Tags at most one method or property with a mix of custom string identifiers and predefined keys,
 * so both kinds can be given in one attribute.
 */
using System;
using System.Collections.Generic;
using Ellemex.Framework.SmmContracts;

namespace Ellemex.Framework.SmmBasics
{
    [AttributeUsage(AttributeTargets.Method | AttributeTargets.Property, AllowMultiple = false, Inherited = true)]
    public sealed class MixedMetadataIdentifierAttribute : BasicMetadataIdentifierAttribute
    {
        private object[] propertyIdentifiers;

        public MixedMetadataIdentifierAttribute(params object[] propertyIdentifiers)
        {
            this.propertyIdentifiers = propertyIdentifiers;
        }

        public IEnumerable<object> PropertyIdentifiers
        {
            get { return propertyIdentifiers; }
        }

        public override IEnumerable<IPropertyKey> Keys
        {
            get
            {
                foreach (var identifier in this.PropertyIdentifiers)
                {
                    // Strings become custom keys and PredefinedPropertyKey values become
                    // predefined keys; any other type, including null, is skipped without an
                    // error.
                    if (identifier is string)
                    {
                        yield return PropertyKeyFactory.CreateFromCustomKey(identifier as string);
                    }
                    else if (identifier is PredefinedPropertyKey)
                    {
                        yield return PropertyKeyFactory.Create((PredefinedPropertyKey)identifier);
                    }
                }
            }
        }
    }
}
