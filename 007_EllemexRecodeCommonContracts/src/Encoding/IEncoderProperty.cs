using System;
using System.Collections.Generic;

namespace Ellemex.Recode.CommonContracts.Encoding
{
    /// <summary>
    /// Encoder property.
    /// 
    /// Use this interface when stream's data depend on input settings. (e.g. use IsSupported to disable input field)
    /// </summary>
    public interface IEncoderProperty<T>
    {
        /// <summary>
        /// Property value.
        /// </summary>
        T Value { get; set; }

        /// <summary>
        /// Checks is the value supported in principle .
        /// </summary>
        bool SupportsValue(T value);

        /// <summary>
        /// Set property value if it is supported.
        /// </summary>
        /// <param name="value">Value to set.</param>
        /// <returns>True if succeed.</returns>
        bool SetValueIfSupported(T value);

        /// <summary>
        /// Obsolete.
        /// </summary>
        bool IsSupported { get;}

        /// <summary>
        /// Obsolete.
        /// </summary>
        bool IsReadOnly { get;}
        
        /// <summary>
        /// Obsolete.
        /// </summary>
        PropertyRestriction Restriction { get;}

        /// <summary>
        /// Supported range.
        /// </summary>
        SupportedValueRange<T> SupportedRange { get;}

        /// <summary>
        /// Supported values.
        /// </summary>
        IEnumerable<T> SupportedValues { get;}
    }
}
