using System.Configuration;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Windows;
using Ellemex.Framework.UXLibrary.Dialogs;
using Ellemex.Framework.Wpf;
using Ellemex.Recode.Properties;
using Ellemex.Recode.Resources;
using Ellemex.Recode.Helper;

namespace Ellemex.Recode
{
    internal static class RecodeSettings
    {
        /// <summary>
        /// This function should take care of all the upgrade issues.
        /// </summary>
        public static void CheckForUpgrade()
        {
            try
            {
                var assembly = Assembly.GetExecutingAssembly();
                var fileInfo = FileVersionInfo.GetVersionInfo(assembly.Location);
                // A differing stored file version means the settings come from another build, so
                // the previous user settings are migrated once.
                if (Settings.Default.CurrentVersion != fileInfo.FileVersion)
                {
                    Settings.Default.Upgrade();
                    // Reload runs before the version is written so the upgraded values are in
                    // memory when Save runs.
                    Settings.Default.Reload();
                    Settings.Default.CurrentVersion = fileInfo.FileVersion;
                    Settings.Default.Save();
                }
            }
            catch (ConfigurationErrorsException exception)
            {
                /* in case of a corrupted user.config file, move it out of the way. then the next start will use default settings. *
                 * we want to keep the corrupted old file for some investigation, rename it to user.config.old.              */
                var filePath = ((ConfigurationErrorsException)exception.InnerException).Filename;
                // A previous backup is deleted first because File.Move fails when the target
                // exists.
                var filePathBack = filePath + ".old";

                if (File.Exists(filePathBack))
                    File.Delete(filePathBack);

                File.Move(filePath, filePathBack);

                Trace.TraceError(exception.Message);
                Trace.TraceInformation(exception.ToString());
                // The exception is rethrown after moving the file, so this start still fails and
                // only the next start uses defaults.
                throw;
            }
        }
    }
}
