/*
 * Snaps numeric encoder property values to what the property accepts. For List restrictions the
 * helpers walk SupportedValues in the order given and pick the nearer neighbour of the desired
 * value; for Range they clamp to Min and Max and step upward from Min. Other restrictions return
 * the desired value unchanged. SetBestMatchingSupportedValue combines the lookup with
 * SetValueIfSupported.
 */
using System.Linq;
using Ellemex.Recode.CommonContracts.Encoding;

namespace Ellemex.Recode.Encoding
{
  public static class NumericPropertiesHelper
  {
    /// <summary>
    /// A range whose Min equals its Max counts as having no items, and Infinite restrictions also
    /// return false.
    /// </summary>
    public static bool HasSupportedItems<T>(this IEncoderProperty<T> property)
    {
      if (property == null)
        return false;
      
      switch (property.Restriction)
      {
        case PropertyRestriction.List:
          {
            var values = property.SupportedValues;
            return values != null && values.Count() > 0;
          }
        case PropertyRestriction.Range:
          {
            var range = property.SupportedRange;
            if (range != null)
              return !range.Max.Equals(range.Min);
            return false;
          }
      }
      return false;
    }

    public static int GetBestMatchingValue(this IEncoderProperty<int> numProperty, int desiredValue, bool smallerValueOnly = false)
    {
      if (numProperty == null || !numProperty.IsSupported)
        return 0;

      switch (numProperty.Restriction)
      {
        case PropertyRestriction.List:
          {
            int lastProperty = 0;
            foreach (int supportedValue in numProperty.SupportedValues)
            {
              if (supportedValue == desiredValue)
                return desiredValue;
              if (supportedValue > desiredValue)
              {
                // For list 8, 16, 24 and a desired 20, 24-20=4 is not greater than 20-16=4, so 24
                // wins because ties go up; with smallerValueOnly the result is 16.
                return smallerValueOnly || (supportedValue - desiredValue) > (desiredValue - lastProperty) ?
                  lastProperty : supportedValue;
              }
              lastProperty = supportedValue;
            }
            // A desired value above every listed value gives the last one; an empty list gives 0.
            return lastProperty;
          }
        case PropertyRestriction.Range:
          {
            var range = numProperty.SupportedRange;
            if (range == null)
              return desiredValue;

            if (range.Min > desiredValue)
              return range.Min;

            if (range.Max < desiredValue)
              return range.Max;

            if (range.Step == 0)
              return desiredValue;

            // Returned directly because stepping from Min may never land exactly on Max.
            if (desiredValue == range.Max)
              return desiredValue;

            int smaller = 0;
            // With Min 0, Max 100, Step 30 and a desired 50, the loop passes 0 and 30, then at 60
            // compares 10 with 20 and returns 60.
            for (int i = range.Min; i <= range.Max; i += range.Step)
            {
              if (i == desiredValue)
                return desiredValue;
              if (i > desiredValue)
              {
                return !smallerValueOnly && (i - desiredValue <= desiredValue - smaller) ? i : smaller;
              }
              smaller = i;
            }
            return smaller;
          }
      }
      return desiredValue;
    }

    public static double GetBestMatchingValue(this IEncoderProperty<double> numProperty, double desiredValue)
    {
      if (numProperty == null || !numProperty.IsSupported)
        return 0;

      switch (numProperty.Restriction)
      {
        case PropertyRestriction.List:
          {
            double lastProperty = 0;
            foreach (double supportedValue in numProperty.SupportedValues)
            {
              double supportedProp = (double)supportedValue;
              if (supportedProp.Equals(desiredValue))
                return desiredValue;
              if (supportedProp > desiredValue)
              {
                return (supportedProp - desiredValue) > (desiredValue - lastProperty) ?
                  lastProperty : supportedProp;
              }
              lastProperty = supportedProp;
            }
            return lastProperty;
          }
        case PropertyRestriction.Range:
          {
            var range = numProperty.SupportedRange;
            if (range == null)
              return desiredValue;

            if (range.Min > desiredValue)
              return range.Min;

            if (range.Max < desiredValue)
              return range.Max;

            // Any step below 1, fractional steps included, disables snapping, and the clamped
            // value is used as given.
            if (range.Step == 0 || range.Step < 1)
              return desiredValue;

            if (RangeHelpers.EqualsToDouble(desiredValue, range.Max))
              return desiredValue;

            double smaller = 0;
            for (double i = range.Min; i <= range.Max; i += range.Step)
            {
              if (i.Equals(desiredValue))
                return desiredValue;
              if (i > desiredValue)
              {
                // This overload has no smallerValueOnly option; ties go to the higher value.
                return (i - desiredValue <= desiredValue - smaller) ? i : smaller;
              }
              smaller = i;
            }
            return smaller;
          }
      }
      return desiredValue;
    }


    /// <summary>
    /// Lists give their largest value, or 0 if none is positive; ranges give Max; unsupported
    /// properties and other restrictions give desiredValue.
    /// </summary>
    public static int GetMaxValue(this IEncoderProperty<int> numProperty, int desiredValue)
    {
      if (numProperty == null || !numProperty.IsSupported)
        return desiredValue;

      switch (numProperty.Restriction)
      {
        case PropertyRestriction.List:
          {
            int result = 0;
            foreach (int supportedValue in numProperty.SupportedValues)
            {
              if (supportedValue > result)
                result = supportedValue;
            }
            return result;
          }
        case PropertyRestriction.Range:
          {
            var range = numProperty.SupportedRange;
            if (range != null)
              return range.Max;
          }
          break;
      }
      return desiredValue;
    }

    /// <summary>
    /// The result of SetValueIfSupported is discarded, so a refused value leaves the property
    /// unchanged without notice.
    /// </summary>
    public static void SetBestMatchingSupportedValue(this IEncoderProperty<double> numProperty, double desiredValue)
    {
      numProperty.SetValueIfSupported(numProperty.GetBestMatchingValue(desiredValue));
    }

    public static void SetBestMatchingSupportedValue(this IEncoderProperty<int> numProperty, int desiredValue)
    {
      numProperty.SetValueIfSupported(numProperty.GetBestMatchingValue(desiredValue));
    }
  }
}
