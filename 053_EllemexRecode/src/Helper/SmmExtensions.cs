using Ellemex.Framework.SmmBasics;
using Ellemex.Framework.SmmContracts;
using System;


namespace Ellemex.Recode.Helper
{
   /// <summary>
   /// Contains extension methods to work with the SMM data.
   /// </summary>
   public static class SmmExtensions
   {
      /// <summary>
      /// Returns the int value for the specified key
      /// </summary>
      public static int GetInt32Value(this IPropertyContainer retrievedMetaData, PredefinedPropertyKey key)
      {
         try
         {
            return retrievedMetaData.GetInt32(PropertyKeyFactory.Create(key));
         }
         catch (Exception)
         {
            return 0;
         }
      }

      /// <summary>
      /// Returns the double value for the specified key
      /// </summary>
      public static double GetDoubleValue(this IPropertyContainer retrievedMetaData, PredefinedPropertyKey key)
      {
         try
         {
            return retrievedMetaData.GetDouble(PropertyKeyFactory.Create(key));
         }
         catch (Exception)
         {
            return 0;
         }
      }

      /// <summary>
      /// Returns the string value for the specified key
      /// </summary>
      public static string GetStringValue(this IPropertyContainer retrievedMetaData, PredefinedPropertyKey key)
      {
         try
         {
            return retrievedMetaData.GetString(PropertyKeyFactory.Create(key));
         }
         catch (Exception)
         {
            return string.Empty;
         }
      }

   }
}
