/*
 * Gives encoder properties a shared write path: subclasses supply Value, SupportedRange and
 * SupportedValues, and SetValueIfSupported writes Value only after IsSupported and SupportsValue
 * both accept it.
 */
using Ellemex.Framework.Toolkit;
using Ellemex.Recode.CommonContracts.Encoding;
using System;
using System.Collections.Generic;

namespace Ellemex.Recode.Encoding
{
  public abstract class EncoderPropertyBase<T> : IEncoderProperty<T>
  {
    public abstract T Value
    {
      get;
      set;
    }

    public override string ToString()
    {
      return Value.ToString();
    }

    public abstract SupportedValueRange<T> SupportedRange
    {
      get;
    }

    public abstract IEnumerable<T> SupportedValues
    {
      get;
    }

    /// <summary>
    /// Any restriction other than Infinite or List, including Range, is reported as unsupported
    /// here.
    /// </summary>
    public virtual bool SupportsValue(T value)
    {
      switch (Restriction)
      {
        case PropertyRestriction.Infinite:
          return true;
        case PropertyRestriction.List:
          foreach (T listedValue in SupportedValues)
          {
            if (listedValue.Equals(value))
              return true;
          }
          return false;
      }
      return false;
    }

    public virtual bool SetValueIfSupported(T value)
    {
      if (!IsSupported)
      {
        return false;
      }
      // The current value returns true without calling SupportsValue or the setter, so it succeeds
      // even if it is no longer listed.
      if (object.Equals(value, Value))
      {
        return true;
      }

      var result = SupportsValue(value);
      if (result)
        Value = value;
      return result;

    }

    #region IEncoderProperty<T> Members


    /// <summary>
    /// Determine if the property is currently supported,  
    /// </summary>
    public virtual bool IsSupported 
    {
      // Starts false until a subclass sets it, and SetValueIfSupported refuses every write while
      // it stays false.
      get;
      protected set;
    }

    public bool IsReadOnly
    {
      get;
      protected set;
    }

    public virtual PropertyRestriction Restriction
    {
      get;
      protected set;
    }

    #endregion
  }
}
