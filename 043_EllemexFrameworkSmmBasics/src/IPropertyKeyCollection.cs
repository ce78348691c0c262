/*
 * COM-visible enumerable collection of property keys, filled from an existing key, a predefined
 * key enum value, or a custom key name.
 */
using System;
using System.Collections;
using System.Runtime.InteropServices;
using Ellemex.Framework.SmmContracts;

namespace Ellemex.Framework.SmmBasics
{
    [ComVisible(true)]
    [Guid("5B03DD70-B56E-4075-A1EB-D5173070646D")]
    public interface IPropertyKeyCollection: IEnumerable
    {
        void AddPropertyKey(IPropertyKey key);

        void AddPredefinedPropertyKey(PredefinedPropertyKey propertyKey);

        void AddCustomPropertyKey(string name);
    }
}
