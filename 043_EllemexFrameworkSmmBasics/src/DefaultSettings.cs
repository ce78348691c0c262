namespace Ellemex.Framework.SmmBasics
{
   using System;
   using System.IO;

   /// <summary>
   /// Default settings that are common for all media managers.
   /// They resemble a configuration.
   /// </summary>
   public static class DefaultSettings
   {
      /// <summary>
      /// Static constructor that defines what is default in this class.
      /// </summary>
      static DefaultSettings()
      {
         // Set before any member is used. Callers may change it, and later reads of
         // BaseDirectoryForSharedData use the new name.
         BaseNameForSharedDataDirectory = "SharedMediaData";
      }

      /// <summary>
      /// Gets the directory where this process should store its shared data.
      /// </summary>
      public static string BaseDirectoryForSharedData
      {
         get
         {
            string lad = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
            string root = Path.Combine(Path.Combine(lad, "Ellemex"), BaseNameForSharedDataDirectory);
            if (!Directory.Exists(root))
            {
               // Checked and created on every read, so the per-user folder under local application
               // data exists whenever the path is returned.
               Directory.CreateDirectory(root);
            }

            return root;
         }
      }

      /// <summary>
      /// Gets or sets the base directory for public data file name.
      /// </summary>
      /// <value>
      /// The base directory for public data.
      /// </value>
      public static string BaseNameForSharedDataDirectory
      {
         get;
         set;
      }
   }
}
