using System.Runtime.InteropServices;
using System;
using Ellemex.Framework.SmmContracts;

namespace Ellemex.Framework.SmmBasics
{
    // ==============================================================================
    // COM wrapper for IPropertyKeyFactory
    // ==============================================================================
    [Guid("7B307F94-8861-44F3-8512-F5B81B662153")]
    [ComVisible(true)]
    public class PropertyKeyFactoryCom : IPropertyKeyFactory
    {
        public IPropertyKey CreateFromPredefinedKey(PredefinedPropertyKey propertyKey)
        {
            return PropertyKeyFactory.Create(propertyKey);
        }

        public IPropertyKey CreateFromCustomKey(string name)
        {
            return PropertyKeyFactory.CreateFromCustomKey((string) name);
        }

        /// <summary>
        /// No candidate list and ExtractionLevel.Fast are passed, so a legacy id that maps to
        /// several keys gives its fast key.
        /// </summary>
        public IPropertyKey CreateFromLegacyId(string legacyIdentifier)
        {
            return PropertyKeyFactory.CreateFromLegacyId(legacyIdentifier);
        }

        /// <summary>
        /// Each call returns a new, empty collection.
        /// </summary>
        public IPropertyKeyCollection CreatePropertyKeyCollection()
        {
            return new PropertyKeyCollection();
        }
    }
}
