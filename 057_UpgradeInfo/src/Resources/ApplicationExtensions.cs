/*
 * Reports design mode when this code's assembly is loaded from outside the folder of the
 * application's assembly.
 */
using System.Windows;

namespace UpgradeInfo.Resources
{
    static class ApplicationExtensions
    {
        internal static bool IsInDesignMode(this Application self)
        {
            if (self == null)
            {
                return false;
            }

            var applicationDirectory = System.IO.Path.GetDirectoryName(self.GetType().Assembly.Location);
            var executingDirectory = System.IO.Path.GetDirectoryName(
                System.Reflection.Assembly.GetExecutingAssembly().Location);

            // Both folders must resolve, and a case-insensitive prefix match of the application
            // folder gives false.
            return executingDirectory != null &&
                   applicationDirectory != null &&
                   !executingDirectory.StartsWith(applicationDirectory, System.StringComparison.OrdinalIgnoreCase);
        }
    }
}
