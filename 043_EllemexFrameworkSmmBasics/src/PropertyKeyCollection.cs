/*
 * Holds IPropertyKey values in a list in the order they are added, keeping duplicates, and exposes
 * them only through the non-generic enumerator; the predefined and custom adders build their keys
 * through PropertyKeyFactory.
 */
using System.Collections;
using System.Collections.Generic;
using Ellemex.Framework.SmmContracts;

namespace Ellemex.Framework.SmmBasics
{
    // ==============================================================================
    // implementation of IPropertyKeyCollection
    // ==============================================================================
    class PropertyKeyCollection : IPropertyKeyCollection
    {
        public void AddPropertyKey(IPropertyKey key)
        {
            propertyKeyList.Add(key);
        }

        public void AddPredefinedPropertyKey(PredefinedPropertyKey propertyKey)
        {
            // Adds the factory's shared instance; throws SmmException for None or for an unknown
            // value.
            propertyKeyList.Add(PropertyKeyFactory.Create(propertyKey));
        }

        public void AddCustomPropertyKey(string name)
        {
            // Throws ArgumentException for a name that IsAllowedCustomKey rejects.
            propertyKeyList.Add(PropertyKeyFactory.CreateFromCustomKey(name));
        }

        #region IEnumerable Members
        IEnumerator IEnumerable.GetEnumerator()
        {
            return (IEnumerator)propertyKeyList.GetEnumerator();
        }
        #endregion
        private List<IPropertyKey> propertyKeyList = new List<IPropertyKey>();
    }
}
