/*
 * Declares a COM-visible typed property store in which every value is written and read through an
 * IPropertyKey, with a Set/Get pair for each supported type: object, string, Int32, bool, double,
 * Int64, DateTime, Dimension and byte[]. Members marked ComVisible(false) are hidden from COM
 * clients. For those members, the Com-prefixed members give COM clients non-generic IEnumerable
 * equivalents: a .NET caller uses SetStringList/GetStringList and PropertyList, while a COM caller
 * uses ComSetStringList/ComGetStringList and ComPropertyList. HasProperty, Remove, IsEmpty and the
 * property lists let callers inspect contents, and Union takes a second container and returns an
 * IPropertyContainer.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace Ellemex.Framework.SmmContracts
{
    /// <summary>
    /// The fixed Guid identifies this interface to COM clients, so changing it or reordering
    /// members changes the contract those clients were built against.
    /// </summary>
    [ComVisible(true)]
    [Guid("46C2A84E-20A1-44cc-A986-65E0D4C9A17C")]
    public interface IPropertyContainer
    {
        void SetObject(IPropertyKey propertyKey, object value);
        void SetString(IPropertyKey propertyKey, string value);
        void SetInt32(IPropertyKey propertyKey, Int32 value);
        void SetBoolean(IPropertyKey propertyKey, bool value);
        void SetDouble(IPropertyKey propertyKey, double value);
        void SetInt64(IPropertyKey propertyKey, Int64 value);
        void SetTimestamp(IPropertyKey propertyKey, DateTime time);
        void SetDimension(IPropertyKey propertyKey, Dimension dimension);
        void SetBytes(IPropertyKey propertyKey, byte[] value);

        object GetGenericObject(IPropertyKey propertyKey);
        object TryGetObject(IPropertyKey propertyKey);
        string GetString(IPropertyKey propertyKey);
        Int32 GetInt32(IPropertyKey propertyKey);
        bool GetBoolean(IPropertyKey propertyKey);
        double GetDouble(IPropertyKey propertyKey);
        Int64 GetInt64(IPropertyKey propertyKey);
        DateTime GetTimestamp(IPropertyKey propertyKey);
        Dimension GetDimension(IPropertyKey propertyKey);
        byte[] GetBytes(IPropertyKey propertyKey);

        bool HasProperty(IPropertyKey propertyKey);
        bool Remove(IPropertyKey propertyKey);
        IPropertyContainer Union(IPropertyContainer second);

        bool IsEmpty { get; }

        /// <summary>
        /// System.Type is hidden from COM here, and no Com-prefixed counterpart is declared, so COM
        /// clients cannot query a property's type through this interface.
        /// </summary>
        [ComVisible(false)]
        Type GetTypeInfo(IPropertyKey propertyKey);

        [ComVisible(false)]
        IEnumerable<IPropertyKey> PropertyList { get; }

        // For .Net client only. COM clients may use ComSetStringList instead.
        [ComVisible(false)]
        void SetStringList(IPropertyKey propertyKey, IEnumerable<string> strings);

        // For .Net client only. COM clients may use ComGetStringList instead.
        [ComVisible(false)]
        IEnumerable<string> GetStringList(IPropertyKey propertyKey);

        // Array of properties. Used by COM clients. 
        // We are retaining this somewhat awkward name for backward COM compatibility purposes
        IEnumerable ComPropertyList { get; }
        void ComSetStringList(IPropertyKey propertyKey, IEnumerable strings);
        IEnumerable ComGetStringList(IPropertyKey propertyKey);

    }
}
