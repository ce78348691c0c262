/*
 * COM-visible factory for property keys built from a predefined enum value, a custom name or a
 * legacy identifier string, and for key collections.
 */
using System;
using System.Runtime.InteropServices;
using Ellemex.Framework.SmmContracts;

namespace Ellemex.Framework.SmmBasics
{
    [ComVisible(true)]
    [Guid("2B7F5F2D-1A0B-483A-9F51-18030AFC4222")]
    public interface IPropertyKeyFactory
    {
        IPropertyKey CreateFromPredefinedKey(PredefinedPropertyKey propertyKey);

        IPropertyKey CreateFromCustomKey(String name);

        IPropertyKey CreateFromLegacyId(String legacyIdentifier);

        IPropertyKeyCollection CreatePropertyKeyCollection();
    }
}
