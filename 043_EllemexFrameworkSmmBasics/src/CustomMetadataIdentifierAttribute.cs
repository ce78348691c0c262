/*
 * Tags at most one method or property with metadata keys given as custom string identifiers, and
 * the tag is inherited by overriding members.
 */
using System;
using System.Collections.Generic;
using Ellemex.Framework.SmmContracts;

namespace Ellemex.Framework.SmmBasics
{
    [AttributeUsage(AttributeTargets.Method | AttributeTargets.Property, AllowMultiple = false, Inherited = true)]
    public sealed class CustomMetadataIdentifierAttribute : BasicMetadataIdentifierAttribute
    {
        private string[] propertyIdentifiers;

        public CustomMetadataIdentifierAttribute(params string[] propertyIdentifiers)
        {
            this.propertyIdentifiers = propertyIdentifiers;
        }

        public IEnumerable<string> PropertyIdentifiers
        {
            get { return propertyIdentifiers; }
        }

        public override IEnumerable<IPropertyKey> Keys
        {
            get
            {
                foreach (var identifier in this.PropertyIdentifiers)
                {
                    // Keys are built again on every enumeration, one per identifier in constructor
                    // order, so an attribute with no identifiers yields an empty sequence.
                    yield return PropertyKeyFactory.CreateFromCustomKey(identifier);
                }
            }
        }
    }
}
