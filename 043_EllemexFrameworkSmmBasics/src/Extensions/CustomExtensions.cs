namespace Ellemex.Framework.SmmBasics.Extensions
{
   using System;
   using System.Reflection;

   /// <summary>
   /// Extension class for all other objects that are attached to the cache.
   /// </summary>
   public static class CustomExtensions
   {
      /// <summary>
      /// Error excetion, that diposable value was not disposed.
      /// </summary>
      /// <param name="value">Value that was not disposed.</param>
      public static void NotDisposedError(this IDisposable value)
      {
         if (value == null)
         {
            throw new ArgumentNullException("value");
         }

         string disposableTypeName = value.GetType().Name;
         Assembly assembly = Assembly.GetEntryAssembly();
         // GetEntryAssembly returns null when the process was not started from a managed
         // executable, hence the guard.
         string location = assembly != null ? assembly.Location : null;
      }
   }
}
