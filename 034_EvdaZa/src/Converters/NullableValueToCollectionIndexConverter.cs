/*
 * Converts a value to the position of the matching item in a collection passed as the converter
 * parameter, and converts a position back to an item. Matching uses a
 * ValueEqualsParameterToBooleanConverter, either against each item itself or, when ItemMemberName
 * is set, against that public field or property of the item, looked up on CollectionItemType. A
 * null value, a non-enumerable parameter or no match gives DefaultIndex. ConvertBack gives
 * DefaultValue for a non-int or negative index, an index past the end or a non-enumerable
 * parameter.
 */
using System;
using System.Collections;
using System.Globalization;
using System.Reflection;
using System.Windows.Data;

namespace EvdaZa.Converters
{
   public class NullableValueToCollectionIndexConverter : IValueConverter
   {
      /// <summary>
      /// Shared for all comparisons; its bool result decides each match.
      /// </summary>
      private readonly ValueEqualsParameterToBooleanConverter converter = new ValueEqualsParameterToBooleanConverter();

      public NullableValueToCollectionIndexConverter()
      {
         // Object has no public fields or properties, so ItemMemberName only finds a member once
         // this is set to the item type.
         CollectionItemType = typeof(object);
      }

      public int DefaultIndex { get; set; }

      public object DefaultValue { get; set; }

      public string ItemMemberName { get; set; }

      public Type CollectionItemType { get; set; }

      public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
      {
         if (value == null)
            return DefaultIndex;

         IEnumerable candidates = parameter as IEnumerable;
         if (candidates == null)
            return DefaultIndex;

         int index = 0;
         bool equal;
         foreach (object candidate in candidates)
         {
            // Items are counted in enumeration order, so for items [A, B, C] and a value matching
            // B the result is 1.
            if (string.IsNullOrEmpty(ItemMemberName))
            {
               equal = (bool)converter.Convert(value, targetType, candidate, culture);
            }
            else
            {
               // The member is looked up again for each item; a name that is neither a field nor a
               // property counts as no match.
               equal = EqualValueWithItemMemberByReflection(value, targetType, candidate, culture);
            }
            if (equal)
            {
               return index;
            }
            index++;
         }
         return DefaultIndex;
      }

      public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
      {
         int? index = value as int?;
         IEnumerable candidates = parameter as IEnumerable;
         // A boxed int passes the int? test; any other value yields DefaultValue.
         if (index == null || index.Value < 0 || candidates == null)
            return DefaultValue;
         int i = 0;
         foreach (var candidate in candidates)
         {
            if (i == index.Value)
            {
               // Without ItemMemberName the item itself comes back; with it, the value of that
               // member of the item.
               if (string.IsNullOrEmpty(ItemMemberName))
               {
                  return candidate;
               }
               else
               {
                  // first test if there is a field
                  FieldInfo fieldInfo = FindFieldByReflection(CollectionItemType, ItemMemberName);

                  if (fieldInfo == null)
                  {
                     // second test if there is a property
                     PropertyInfo propertyInfo = FindPropertyByReflection(CollectionItemType, ItemMemberName);
                     // A name matching neither a field nor a property gives DefaultValue rather
                     // than the item.
                     return propertyInfo == null ? DefaultValue : propertyInfo.GetValue(candidate, null);
                  }
                  else
                  {
                     return fieldInfo.GetValue(candidate);
                  }
               }
            }

            i++;
         }
         return DefaultValue;
      }

      private static FieldInfo FindFieldByReflection(Type type, string name)
      {
         // Static is included, so a static member of that name also matches, and GetValue then
         // ignores the item.
         return type.GetField(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.Static);
      }

      private static PropertyInfo FindPropertyByReflection(Type type, string name)
      {
         return type.GetProperty(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.Static);
      }

      private bool EqualValueWithItemFieldByReflection(object value, Type targetType, object item, FieldInfo fieldInfo, CultureInfo culture)
      {
         return (bool)converter.Convert(value, targetType, fieldInfo.GetValue(item), culture);
      }

      private bool EqualValueWithItemPropertyByReflection(object value, Type targetType, object item, PropertyInfo propertyInfo, CultureInfo culture)
      {
         return (bool)converter.Convert(value, targetType, propertyInfo.GetValue(item, null), culture);
      }

      private bool EqualValueWithItemMemberByReflection(object value, Type targetType, object item, CultureInfo culture)
      {
         // first test if there is a field
         FieldInfo fieldInfo = FindFieldByReflection(CollectionItemType, ItemMemberName);
         if (fieldInfo != null)
         {
            return EqualValueWithItemFieldByReflection(value, targetType, item, fieldInfo, culture);
         }

         // second test if there is a property
         PropertyInfo propertyInfo = FindPropertyByReflection(CollectionItemType, ItemMemberName);
         return propertyInfo != null && EqualValueWithItemPropertyByReflection(value, targetType, item, propertyInfo, culture);
      }
   }
}
