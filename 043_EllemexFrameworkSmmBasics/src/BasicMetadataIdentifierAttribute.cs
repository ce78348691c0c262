/*
 * Abstract base for attributes that tag a member with metadata property keys; each subclass
 * decides how its stored identifiers become keys.
 */
using System;
using System.Collections.Generic;
using Ellemex.Framework.SmmContracts;

namespace Ellemex.Framework.SmmBasics
{
    public abstract class BasicMetadataIdentifierAttribute : Attribute
    {
        public MetadataSource Source { get; set; }

        public Type ConverterType { get; set; }

        public abstract IEnumerable<IPropertyKey> Keys { get; }
    }
}
