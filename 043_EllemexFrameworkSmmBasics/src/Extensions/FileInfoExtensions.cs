namespace Ellemex.Framework.SmmBasics.Extensions
{
   using System;
   using System.IO;

   /// <summary>
   /// Extends the <see cref="FileInfo"/> with methods to catch syntax error exceptions in the file path.
   /// </summary>
   public static class FileInfoExtensions
   {
      /// <summary>
      /// Safes the last write time UTC.
      /// </summary>
      /// <param name="fileInfo">The file information.</param>
      /// <returns>The last write time, or <see cref="DateTime.MinValue"/> if it cannot be read.</returns>
      public static DateTime SafeLastWriteTimeUtc(this FileInfo fileInfo)
      {
         // Only ArgumentOutOfRangeException is caught; other exceptions from reading the time
         // still reach the caller.
         try
         {
            // A null fileInfo also yields DateTime.MinValue.
            if (fileInfo != null)
            {
               return fileInfo.LastWriteTimeUtc;
            }
         }
         catch (ArgumentOutOfRangeException)
         {
         }

         // MinValue marks an unknown time, so callers can tell it apart from any real time.
         return DateTime.MinValue;
      }

      /// <summary>
      /// Safes the creation time UTC.
      /// </summary>
      /// <param name="fileInfo">The file information.</param>
      /// <returns>The creation time, or <see cref="DateTime.MinValue"/> if it cannot be read.</returns>
      public static DateTime SafeCreationTimeUtc(this FileInfo fileInfo)
      {
         try
         {
            if (fileInfo != null)
            {
               return fileInfo.CreationTimeUtc;
            }
         }
         catch (ArgumentOutOfRangeException)
         {
         }

         return DateTime.MinValue;
      }

      /// <summary>
      /// Safes the get last write time UTC.
      /// </summary>
      /// <param name="file">The file.</param>
      /// <returns>The last write time, or <see cref="DateTime.MinValue"/> if it cannot be read.</returns>
      public static DateTime SafeGetLastWriteTimeUtc(this string file)
      {
         DateTime result = DateTime.MinValue;
         try
         {
            // A null or malformed path is not caught here and throws to the caller.
            result = File.GetLastWriteTimeUtc(file);
         }
         catch (ArgumentOutOfRangeException)
         {
         }

         return result;
      }

      /// <summary>
      /// Safes the set last write time UTC.
      /// </summary>
      /// <param name="filePath">The file path.</param>
      /// <param name="time">The time.</param>
      public static void SafeSetLastWriteTimeUtc(this string filePath, DateTime time)
      {
         try
         {
            // If the time is out of range, the file keeps its old time and no error is reported.
            File.SetLastWriteTimeUtc(filePath, time);
         }
         catch (ArgumentOutOfRangeException)
         {
            // Do nothing
         }
      }
   }
}
