/*
 * Tags at most one method or property with predefined metadata property keys, and the tag is
 * inherited by overriding members.
 */
using System;
using System.Collections.Generic;
using Ellemex.Framework.SmmContracts;

namespace Ellemex.Framework.SmmBasics
{
    [AttributeUsage(AttributeTargets.Method | AttributeTargets.Property, AllowMultiple=false, Inherited = true)]
    public sealed class MetadataIdentifierAttribute : BasicMetadataIdentifierAttribute
    {
        private PredefinedPropertyKey[] propertyIdentifiers;

        public MetadataIdentifierAttribute(params PredefinedPropertyKey[] propertyIdentifiers)
        {
            this.propertyIdentifiers = propertyIdentifiers;
        }

        public IEnumerable<PredefinedPropertyKey> PropertyIdentifiers
        {
            get { return propertyIdentifiers; }
        }

        public override IEnumerable<SmmContracts.IPropertyKey> Keys
        {
            get 
            { 
                foreach (var identifier in this.PropertyIdentifiers)
                {
                    // Each predefined key is turned into a property key by the factory again on
                    // every enumeration, in constructor order.
                    yield return PropertyKeyFactory.Create(identifier);
                }
            }
        }
    }
}
